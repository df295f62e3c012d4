-- Access control back end: tables and stored procedures (MariaDB 10.6+), plainest working form.
-- Loaded by db/start-mariadb.sh into the database `accesscontrol`; safe to load again (keeps rows).

-- ============================================================ tenants and machines
CREATE TABLE IF NOT EXISTS Tenant (
  tent_id INT PRIMARY KEY,
  tent_name VARCHAR(200),
  tent_companyid INT,
  tent_timezone VARCHAR(100),
  tent_timezonevalue VARCHAR(50),
  tent_location VARCHAR(200),
  tent_imagepath VARCHAR(500),
  tent_groupid INT
);

CREATE TABLE IF NOT EXISTS Ac_AuthMachineTenantConfig (
  MachineId INT AUTO_INCREMENT PRIMARY KEY,
  TenantId INT NOT NULL,
  CompanyId INT,
  MachineKey VARCHAR(100) NOT NULL,
  FriendlyName VARCHAR(200),
  Description VARCHAR(500),
  ModelId INT,
  ModelName VARCHAR(100),
  SupportiveProductType VARCHAR(100),
  Status TINYINT(1) DEFAULT 1,
  Used TINYINT(1) DEFAULT 0,
  FirstStartDate DATETIME,
  LastUsedDate DATETIME,
  MACAddress VARCHAR(50),
  IPAddress VARCHAR(50),
  SoftwareVersion VARCHAR(50),
  DBVersion VARCHAR(50),
  CreatedBy INT,
  UpdatedBy INT,
  CreatedDate DATETIME,
  UpdatedDate DATETIME,
  VerificationMode VARCHAR(50),
  ClubId INT,
  ShowContainer TINYINT(1) DEFAULT 0,
  SecurityLevel VARCHAR(50),
  ScreenOptions VARCHAR(500),
  Localization VARCHAR(100),
  Sync_Type VARCHAR(20),
  AuthGroupId INT,
  AuthGroupName VARCHAR(100),
  PortAddress VARCHAR(50),
  Appointment_Attendance VARCHAR(50),
  DefaultProductType INT,
  MultipleMembershipPopup TINYINT(1) DEFAULT 0,
  RegistrationSecurityLevel VARCHAR(50),
  EditableShiftTiming TINYINT(1) DEFAULT 0,
  HostUrl VARCHAR(500),
  ReaderType VARCHAR(50),
  UsersPushedEventId BIGINT DEFAULT 0,
  UNIQUE KEY uq_machine_key (TenantId, MachineKey)
);
ALTER TABLE Ac_AuthMachineTenantConfig ADD COLUMN IF NOT EXISTS UsersPushedEventId BIGINT DEFAULT 0;

-- ============================================================ members
CREATE TABLE IF NOT EXISTS Ac_MemberEnrollment (
  MemberEnrollmentID BIGINT AUTO_INCREMENT PRIMARY KEY,
  Tenantid INT NOT NULL,
  MemberId INT NOT NULL,
  MemberName VARCHAR(200),
  MemberImagePath VARCHAR(500),
  Meco_Status VARCHAR(50),
  AuthGroupid INT,
  Template LONGBLOB,
  Template2 LONGBLOB,
  Template3 LONGBLOB,
  cardnumber VARCHAR(100),
  RegistrationToTenantid INT,
  MemberEnrollmentKey VARCHAR(255),
  MemberEnrollmentKey_new VARCHAR(255),
  Registrationdatetime DATETIME,
  AnniversaryDate DATETIME,
  createdby INT,
  updatedby INT,
  createddate DATETIME,
  updateddate DATETIME,
  MachineId INT,
  TZ_RegistrationDateTime DATETIME,
  TZ_CreatedDate DATETIME,
  TZ_UpdatedDate DATETIME,
  MemberType VARCHAR(50),
  BirthDate DATETIME,
  ClientRepName VARCHAR(200),
  ClientRepId INT,
  ReferredByName VARCHAR(200),
  ReferredById INT,
  OfficeTelNo VARCHAR(50),
  HomeNo VARCHAR(50),
  MobileNo VARCHAR(50),
  SecondMobileNo VARCHAR(50),
  SecondLandLineNo VARCHAR(50),
  Email VARCHAR(200),
  PersonalizedMessage VARCHAR(1000),
  MedicalAlert VARCHAR(1000),
  GeneralInfo VARCHAR(1000),
  Gender VARCHAR(20),
  Sync_Type VARCHAR(20),
  EventId BIGINT DEFAULT 0,
  Balance_Due DOUBLE DEFAULT 0,
  UNIQUE KEY uq_member (Tenantid, MemberId)
);

-- ============================================================ procedures: tenants and machines
DELIMITER //

CREATE OR REPLACE PROCEDURE Ac_V2_ValidateMachineConfig(IN p_TenantId INT, IN p_MachineKey VARCHAR(100))
BEGIN
  SELECT m.FriendlyName, m.Description, m.AuthGroupName, m.CompanyId, m.MachineId, m.ModelId, m.ModelName,
         m.SupportiveProductType, m.Status, m.MACAddress, m.IPAddress, m.Used, t.tent_name AS TenantName,
         m.VerificationMode, m.ShowContainer, m.SecurityLevel, m.SoftwareVersion, m.DBVersion,
         t.tent_timezone AS TimeZoneName, t.tent_timezonevalue AS TimeZoneValue
  FROM Ac_AuthMachineTenantConfig m JOIN Tenant t ON t.tent_id = m.TenantId
  WHERE m.TenantId = p_TenantId AND m.MachineKey = p_MachineKey;
END //

CREATE OR REPLACE PROCEDURE AC_V2_AuthMachineTenantConfig_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT m.*, t.tent_name AS TenantName, t.tent_timezone, t.tent_timezone AS TimeZone,
         t.tent_timezonevalue AS TimeZoneValue, t.tent_imagepath AS TenantImagePath
  FROM Ac_AuthMachineTenantConfig m JOIN Tenant t ON t.tent_id = m.TenantId
  WHERE m.TenantId = p_Tenantid AND m.MachineId = p_MachineId;
END //

-- machines of the same tenant or of a tenant in the same tenant group; the raising machine only when asked
CREATE OR REPLACE PROCEDURE Ac_V2_AuthMachineTenantConfig_GetRelatedMachines(IN p_TenantId INT, IN p_MachineId INT, IN p_SendToEventRaisor TINYINT)
BEGIN
  SELECT m.TenantId AS Tenantid, m.MachineId
  FROM Ac_AuthMachineTenantConfig m
  JOIN Tenant t ON t.tent_id = m.TenantId
  JOIN Tenant r ON r.tent_id = p_TenantId
  WHERE (m.TenantId = p_TenantId OR (r.tent_groupid IS NOT NULL AND r.tent_groupid <> 0 AND t.tent_groupid = r.tent_groupid))
    AND (p_SendToEventRaisor = 1 OR NOT (m.TenantId = p_TenantId AND m.MachineId = p_MachineId));
END //

-- machines whose tenant's staff (Ac_Users) changed since their users were last pushed; marks them pushed
CREATE OR REPLACE PROCEDURE Ac_V2_AuthMachineTenantConfig_GetRelatedMachines_ByUser()
BEGIN
  CREATE OR REPLACE TEMPORARY TABLE tmp_user_machines AS
    SELECT m.TenantId AS Tenantid, m.MachineId, MAX(u.EventId) AS LastEventId
    FROM Ac_AuthMachineTenantConfig m JOIN Ac_Users u ON u.TenantId = m.TenantId AND u.EventId > m.UsersPushedEventId
    GROUP BY m.TenantId, m.MachineId;
  UPDATE Ac_AuthMachineTenantConfig m JOIN tmp_user_machines t ON t.MachineId = m.MachineId SET m.UsersPushedEventId = t.LastEventId;
  SELECT Tenantid, MachineId FROM tmp_user_machines;
  DROP TEMPORARY TABLE tmp_user_machines;
END //

-- ============================================================ procedures: member search
CREATE OR REPLACE PROCEDURE Proc_QuickSearch_Filter(IN p_TenantId INT, IN p_UserId INT, IN p_ColumnName VARCHAR(100),
  IN p_ColumnValue VARCHAR(255), IN p_SortColumn VARCHAR(100), IN p_SortOrder VARCHAR(10), IN p_StartRowIndex INT, IN p_MaximumRows INT)
BEGIN
  DECLARE v_start INT DEFAULT IFNULL(p_StartRowIndex, 0);
  DECLARE v_rows INT DEFAULT IFNULL(p_MaximumRows, 100000);
  DECLARE v_like VARCHAR(300) DEFAULT CONCAT('%', IFNULL(p_ColumnValue, ''), '%');
  SELECT m.MemberId AS memberid, m.MemberName AS membername, m.MemberType AS clienttype, m.ClientRepName AS clientrep,
         t.tent_name AS centername, DATE_FORMAT(m.BirthDate, '%d-%b-%Y') AS birthdate,
         IF(DATE_FORMAT(m.BirthDate, '%m%d') = DATE_FORMAT(CURDATE(), '%m%d'), '1', '0') AS ShowBirthdayIcon,
         m.Tenantid AS centerid, m.OfficeTelNo AS meco_officeTelNO, m.HomeNo AS Meco_homeno, m.MobileNo AS meco_mobileno,
         m.SecondMobileNo AS meco_secondmobileno, m.Email AS Meco_EmailAddress, m.MemberImagePath, m.Gender AS meco_Gender,
         t.tent_location AS TenantLocation, TIMESTAMPDIFF(YEAR, m.BirthDate, CURDATE()) AS Age,
         m.MemberEnrollmentKey AS meco_enrollmentkey, m.MemberEnrollmentKey_new AS meco_enrollmentkey_New
  FROM Ac_MemberEnrollment m LEFT JOIN Tenant t ON t.tent_id = m.Tenantid
  WHERE m.Tenantid = p_TenantId
    AND (IFNULL(p_ColumnValue, '') = '' OR CASE LOWER(IFNULL(p_ColumnName, ''))
          WHEN 'memberid' THEN m.MemberId = p_ColumnValue
          WHEN 'membername' THEN m.MemberName LIKE v_like
          WHEN 'name' THEN m.MemberName LIKE v_like
          WHEN 'mobileno' THEN m.MobileNo LIKE v_like OR m.SecondMobileNo LIKE v_like
          WHEN 'meco_mobileno' THEN m.MobileNo LIKE v_like OR m.SecondMobileNo LIKE v_like
          WHEN 'email' THEN m.Email LIKE v_like
          WHEN 'enrollmentkey' THEN m.MemberEnrollmentKey = p_ColumnValue
          ELSE m.MemberName LIKE v_like OR m.MobileNo LIKE v_like OR m.Email LIKE v_like END)
  ORDER BY m.MemberName
  LIMIT v_start, v_rows;
END //

DELIMITER ;
