-- Access control back end: tables and stored procedures (MariaDB 10.6+).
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

-- ############################################################
-- Members (downloads, uploads, member time stamps): tables and stored procedures.
-- Templates are stored as the hex text the service writes; readers that take raw bytes get UNHEX(...).
-- Every stored or changed row takes the next EventId from Ac_Member_EventId_Seq, so incremental downloads see it.

CREATE SEQUENCE IF NOT EXISTS Ac_Member_EventId_Seq;

-- ============================================================ memberships (access verification) and freezes
CREATE TABLE IF NOT EXISTS Ac_AccessVerificationCustomer (
  AccessVerficationCustomerId BIGINT AUTO_INCREMENT PRIMARY KEY,
  Tenantid INT NOT NULL,
  CompanyId INT,
  MemberID INT NOT NULL,
  MemberName VARCHAR(200),
  ProductId INT,
  ProductName VARCHAR(200),
  ValidFrom DATETIME,
  ValidTo DATETIME,
  ProductType INT,
  Status VARCHAR(50),
  MemberProductInfoId INT NOT NULL,
  CreatedDate DATETIME,
  Updateddate DATETIME,
  TimingFrom1 VARCHAR(20), TimingsTo1 VARCHAR(20),
  TimingFrom2 VARCHAR(20), TimingsTo2 VARCHAR(20),
  TimingFrom3 VARCHAR(20), TimingsTo3 VARCHAR(20),
  TimingFrom4 VARCHAR(20), TimingsTo4 VARCHAR(20),
  TimingFrom5 VARCHAR(20), TimingsTo5 VARCHAR(20),
  UseableDays INT,
  UsedDays INT,
  ReciprocityUsableDays INT,
  ReciprocityUsedDays INT,
  SessionDuration INT,
  NoOfSessions INT,
  ClubId INT,
  ClubName VARCHAR(200),
  ClubImage VARCHAR(500),
  CategoryId INT,
  CategoryName VARCHAR(200),
  CategoryPriority INT,
  SessionOwnerName VARCHAR(200),
  SessionOwnerId INT,
  TZ_ValidFrom DATETIME,
  TZ_ValidTo DATETIME,
  TZ_CreatedDate DATETIME,
  TZ_UpdatedDate DATETIME,
  EventId BIGINT DEFAULT 0,
  Max_Freezing_day INT,
  Min_Freezing_day INT,
  SessionType VARCHAR(50),
  ProductTypeName VARCHAR(100),
  prty_BasePrty1 INT,
  prty_BasePrty2 INT,
  prty_BasePrty3 INT,
  UNIQUE KEY uq_member_product (Tenantid, MemberProductInfoId)
);

CREATE TABLE IF NOT EXISTS Ac_MemberProduct_Freeze (
  prfr_Id BIGINT AUTO_INCREMENT PRIMARY KEY,
  prfr_tenantId INT NOT NULL,
  prfr_CustomerId INT,
  prfr_ProductId INT,
  prfr_MemberProductInfoId INT NOT NULL,
  prfr_FreezFromDate DATETIME,
  prfr_FreezToDate DATETIME,
  prfr_Status VARCHAR(50),
  prfr_UpdatedDate DATETIME,
  EventId BIGINT DEFAULT 0,
  UNIQUE KEY uq_freeze (prfr_tenantId, prfr_MemberProductInfoId, prfr_FreezFromDate)
);

-- ============================================================ door events and palm matches
CREATE TABLE IF NOT EXISTS Ac_MemberTimeStamp (
  MemberTimeStampID BIGINT AUTO_INCREMENT PRIMARY KEY,
  TimeStampTenantid INT NOT NULL,
  MemberTenantId INT,
  MemberID INT NOT NULL,
  AuthMachineType INT,
  ProductType INT,
  ProductID INT,
  AccessStatus TINYINT(1),
  MemberProductInfoid INT,
  AccessVerficationId INT,
  AccessStatusReason VARCHAR(500),
  TimeStamp DATETIME,
  `In` TINYINT(1),
  `Out` TINYINT(1),
  Createddate DATETIME,
  MachineId INT,
  TZ_TimeStamp DATETIME,
  TZ_CreatedDate DATETIME,
  EventId BIGINT DEFAULT 0,
  Sync_Type VARCHAR(20),
  MachineTime DATETIME,
  ServerTime DATETIME,
  TimeType VARCHAR(50),
  MachineTimeVerifiedby BIGINT,
  VerifiedTime DATETIME,
  VerifiedComments VARCHAR(500),
  UNIQUE KEY uq_member_event (TimeStampTenantid, MachineId, MemberID, TimeStamp)
);

CREATE TABLE IF NOT EXISTS Ac_PalmMatchingDetails (
  AutoId BIGINT AUTO_INCREMENT PRIMARY KEY,
  Tenantid INT NOT NULL,
  Memberid INT NOT NULL,
  MemberName VARCHAR(200),
  MatchingMemberid INT NOT NULL,
  MatchingMemberName VARCHAR(200),
  CreatedDate DATETIME,
  RecordType VARCHAR(50),
  UNIQUE KEY uq_palm_match (Tenantid, Memberid, MatchingMemberid)
);

DELIMITER //

-- ============================================================ downloads (p_ names are bound by name)
CREATE OR REPLACE PROCEDURE AC_V2_centralized_MemberEnrollment_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT, IN p_MemberEnrollmentKey VARCHAR(255))
BEGIN
  SELECT m.MemberEnrollmentID, m.Tenantid, m.MemberId, m.MemberName, m.MemberImagePath, m.Meco_Status, m.AuthGroupid,
         UNHEX(m.Template) AS Template, UNHEX(m.Template2) AS Template2, UNHEX(m.Template3) AS Template3,
         m.cardnumber AS StringTemplate2, m.RegistrationToTenantid, m.MemberEnrollmentKey, m.Registrationdatetime, m.AnniversaryDate,
         m.createdby, m.updatedby, m.createddate, m.updateddate, m.MachineId, m.MemberEnrollmentKey_new, m.TZ_RegistrationDateTime,
         m.TZ_CreatedDate, m.TZ_UpdatedDate, m.MemberType, m.BirthDate, m.ClientRepName, m.ClientRepId, m.ReferredByName,
         m.ReferredById, m.OfficeTelNo, m.HomeNo, m.MobileNo, m.SecondMobileNo, m.Email, m.SecondLandLineNo, m.PersonalizedMessage,
         m.MedicalAlert, m.GeneralInfo, m.Gender, m.Sync_Type, m.EventId, m.Balance_Due
  FROM Ac_MemberEnrollment m
  WHERE m.Tenantid = p_Tenantid AND (IFNULL(p_MemberEnrollmentKey, '') = '' OR m.MemberEnrollmentKey = p_MemberEnrollmentKey)
  ORDER BY m.EventId;
END //

CREATE OR REPLACE PROCEDURE Ac_V2_centralized_batchwise_MemberEnrollment_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT,
  IN p_MemberEnrollmentKey VARCHAR(255), IN p_EventID BIGINT)
BEGIN
  SELECT m.*, m.cardnumber AS StringTemplate2
  FROM Ac_MemberEnrollment m
  WHERE m.Tenantid = p_Tenantid AND m.EventId > p_EventID
    AND (IFNULL(p_MemberEnrollmentKey, '') = '' OR m.MemberEnrollmentKey = p_MemberEnrollmentKey)
  ORDER BY m.EventId;
END //

CREATE OR REPLACE PROCEDURE Ac_V2_centralized_TotalCount_MemberEnrollment_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT,
  IN p_MemberEnrollmentKey VARCHAR(255), IN p_EventID BIGINT)
BEGIN
  SELECT COUNT(*) AS TotalCount
  FROM Ac_MemberEnrollment m
  WHERE m.Tenantid = p_Tenantid AND m.EventId > p_EventID
    AND (IFNULL(p_MemberEnrollmentKey, '') = '' OR m.MemberEnrollmentKey = p_MemberEnrollmentKey);
END //

CREATE OR REPLACE PROCEDURE AC_V2_centralized_AccessVerificationCustomer_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT, IN p_MemberEnrollmentKey VARCHAR(255))
BEGIN
  SELECT a.*
  FROM Ac_AccessVerificationCustomer a
  WHERE a.Tenantid = p_Tenantid
    AND (IFNULL(p_MemberEnrollmentKey, '') = '' OR EXISTS (SELECT 1 FROM Ac_MemberEnrollment m
          WHERE m.Tenantid = a.Tenantid AND m.MemberId = a.MemberID AND m.MemberEnrollmentKey = p_MemberEnrollmentKey))
  ORDER BY a.EventId;
END //

CREATE OR REPLACE PROCEDURE AC_V2_centralized_batchwise_AVCustomer_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT,
  IN p_MemberEnrollmentKey VARCHAR(255), IN p_EventID BIGINT)
BEGIN
  SELECT a.*
  FROM Ac_AccessVerificationCustomer a
  WHERE a.Tenantid = p_Tenantid AND a.EventId > p_EventID
    AND (IFNULL(p_MemberEnrollmentKey, '') = '' OR EXISTS (SELECT 1 FROM Ac_MemberEnrollment m
          WHERE m.Tenantid = a.Tenantid AND m.MemberId = a.MemberID AND m.MemberEnrollmentKey = p_MemberEnrollmentKey))
  ORDER BY a.EventId;
END //

CREATE OR REPLACE PROCEDURE AC_V2_centralized_TotalCount_AVCustomer_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT,
  IN p_MemberEnrollmentKey VARCHAR(255), IN p_EventID BIGINT)
BEGIN
  SELECT COUNT(*) AS TotalCount
  FROM Ac_AccessVerificationCustomer a
  WHERE a.Tenantid = p_Tenantid AND a.EventId > p_EventID
    AND (IFNULL(p_MemberEnrollmentKey, '') = '' OR EXISTS (SELECT 1 FROM Ac_MemberEnrollment m
          WHERE m.Tenantid = a.Tenantid AND m.MemberId = a.MemberID AND m.MemberEnrollmentKey = p_MemberEnrollmentKey));
END //

CREATE OR REPLACE PROCEDURE Ac_V2_GetLiveMember_GetAll_Sync(IN p_machineid INT, IN p_eventid BIGINT, IN p_tenantid INT, IN p_MemberEnrollmentKey VARCHAR(255))
BEGIN
  SELECT a.EventId AS EventID, a.MemberID AS Memberid, a.MemberName AS Membername, a.CategoryPriority AS GroupOrder,
         a.ValidFrom, a.ValidTo, a.TimingFrom1, a.TimingsTo1, a.TimingFrom2, a.TimingsTo2, a.TimingFrom3, a.TimingsTo3,
         a.TimingFrom4, a.TimingsTo4, a.TimingFrom5, a.TimingsTo5, a.UseableDays, a.UsedDays, a.SessionType,
         a.Status AS STATUS, UNHEX(m.Template) AS Template, NULL AS StatusId, a.ProductType AS ProductTypeid,
         a.ProductTypeName, a.MemberProductInfoId AS MemberProductinfoid, a.ProductId
  FROM Ac_AccessVerificationCustomer a
  JOIN Ac_MemberEnrollment m ON m.Tenantid = a.Tenantid AND m.MemberId = a.MemberID
  WHERE a.Tenantid = p_tenantid AND a.EventId > p_eventid
    AND (IFNULL(p_MemberEnrollmentKey, '') = '' OR m.MemberEnrollmentKey = p_MemberEnrollmentKey)
  ORDER BY a.EventId;
END //

-- SqlHelper (positional): @Tenantid, @MachineId
CREATE OR REPLACE PROCEDURE Ac_V2_MemberTimeStamp_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT s.*, NULL AS TimeZone
  FROM Ac_MemberTimeStamp s
  WHERE s.TimeStampTenantid = p_Tenantid
  ORDER BY s.EventId;
END //

-- ============================================================ uploads: one JSON array (a DataTable); an empty list is one row of nulls
CREATE OR REPLACE PROCEDURE AC_V2_MEMBERENROLLMENT_MERGE(IN p_Ac_MemberEnrollment_TVP LONGTEXT)
BEGIN
  INSERT INTO Ac_MemberEnrollment (Tenantid, MemberId, MemberName, MemberImagePath, AuthGroupid, Template, Template2, Template3,
    RegistrationToTenantid, MemberEnrollmentKey, Registrationdatetime, AnniversaryDate, createdby, updatedby, createddate, updateddate,
    MachineId, MemberEnrollmentKey_new, MemberType, BirthDate, ClientRepName, ClientRepId, ReferredByName, ReferredById, OfficeTelNo,
    HomeNo, MobileNo, SecondMobileNo, SecondLandLineNo, Email, PersonalizedMessage, MedicalAlert, GeneralInfo, Gender, Balance_Due,
    TZ_RegistrationDateTime, TZ_CreatedDate, TZ_UpdatedDate, Meco_Status, EventId)
  SELECT j.*, NEXT VALUE FOR Ac_Member_EventId_Seq
  FROM JSON_TABLE(p_Ac_MemberEnrollment_TVP, '$[*]' COLUMNS (
    Tenantid INT PATH '$.Tenantid', MemberId INT PATH '$.MemberId', MemberName VARCHAR(200) PATH '$.MemberName',
    MemberImagePath VARCHAR(500) PATH '$.MemberImagePath', AuthGroupid INT PATH '$.AuthGroupid',
    Template LONGTEXT PATH '$.Template', Template2 LONGTEXT PATH '$.Template2', Template3 LONGTEXT PATH '$.Template3',
    RegistrationToTenantid INT PATH '$.RegistrationToTenantid', MemberEnrollmentKey VARCHAR(255) PATH '$.MemberEnrollmentKey',
    Registrationdatetime DATETIME PATH '$.Registrationdatetime', AnniversaryDate DATETIME PATH '$.AnniversaryDate',
    createdby INT PATH '$.createdby', updatedby INT PATH '$.updatedby', createddate DATETIME PATH '$.createddate',
    updateddate DATETIME PATH '$.updateddate', MachineId INT PATH '$.MachineId',
    MemberEnrollmentKey_new VARCHAR(255) PATH '$.MemberEnrollmentKey_new', MemberType VARCHAR(50) PATH '$.MemberType',
    BirthDate DATETIME PATH '$.BirthDate', ClientRepName VARCHAR(200) PATH '$.ClientRepName', ClientRepId INT PATH '$.ClientRepId',
    ReferredByName VARCHAR(200) PATH '$.ReferredByName', ReferredById INT PATH '$.ReferredById',
    OfficeTelNo VARCHAR(50) PATH '$.OfficeTelno', HomeNo VARCHAR(50) PATH '$.HomeNo', MobileNo VARCHAR(50) PATH '$.MobileNo',
    SecondMobileNo VARCHAR(50) PATH '$.SecondMobileNo', SecondLandLineNo VARCHAR(50) PATH '$.SecondLandlineNo',
    Email VARCHAR(200) PATH '$.Email', PersonalizedMessage VARCHAR(1000) PATH '$.PersonalizedMessage',
    MedicalAlert VARCHAR(1000) PATH '$.MedicalAlert', GeneralInfo VARCHAR(1000) PATH '$.GeneralInfo', Gender VARCHAR(20) PATH '$.Gender',
    Balance_Due DOUBLE PATH '$.Balance_Due', TZ_RegistrationDateTime DATETIME PATH '$.TZ_RegistrationDateTime',
    TZ_CreatedDate DATETIME PATH '$.TZ_CreatedDate', TZ_UpdatedDate DATETIME PATH '$.TZ_UpdatedDate',
    Meco_Status VARCHAR(50) PATH '$.Meco_Status')) j
  WHERE j.Tenantid IS NOT NULL AND j.MemberId IS NOT NULL
  ON DUPLICATE KEY UPDATE MemberName = VALUES(MemberName), MemberImagePath = VALUES(MemberImagePath), AuthGroupid = VALUES(AuthGroupid),
    Template = VALUES(Template), Template2 = VALUES(Template2), Template3 = VALUES(Template3),
    RegistrationToTenantid = VALUES(RegistrationToTenantid), MemberEnrollmentKey = VALUES(MemberEnrollmentKey),
    Registrationdatetime = VALUES(Registrationdatetime), AnniversaryDate = VALUES(AnniversaryDate), createdby = VALUES(createdby),
    updatedby = VALUES(updatedby), createddate = VALUES(createddate), updateddate = VALUES(updateddate), MachineId = VALUES(MachineId),
    MemberEnrollmentKey_new = VALUES(MemberEnrollmentKey_new), MemberType = VALUES(MemberType), BirthDate = VALUES(BirthDate),
    ClientRepName = VALUES(ClientRepName), ClientRepId = VALUES(ClientRepId), ReferredByName = VALUES(ReferredByName),
    ReferredById = VALUES(ReferredById), OfficeTelNo = VALUES(OfficeTelNo), HomeNo = VALUES(HomeNo), MobileNo = VALUES(MobileNo),
    SecondMobileNo = VALUES(SecondMobileNo), SecondLandLineNo = VALUES(SecondLandLineNo), Email = VALUES(Email),
    PersonalizedMessage = VALUES(PersonalizedMessage), MedicalAlert = VALUES(MedicalAlert), GeneralInfo = VALUES(GeneralInfo),
    Gender = VALUES(Gender), Balance_Due = VALUES(Balance_Due), TZ_RegistrationDateTime = VALUES(TZ_RegistrationDateTime),
    TZ_CreatedDate = VALUES(TZ_CreatedDate), TZ_UpdatedDate = VALUES(TZ_UpdatedDate), Meco_Status = VALUES(Meco_Status),
    EventId = VALUES(EventId);
  SELECT COUNT(*) FROM JSON_TABLE(p_Ac_MemberEnrollment_TVP, '$[*]' COLUMNS (MemberId INT PATH '$.MemberId')) j WHERE j.MemberId IS NOT NULL;
END //

CREATE OR REPLACE PROCEDURE MemberProduct_Info_update_fromPVM(IN p_Ac_MemberProductInfo_Type LONGTEXT)
BEGIN
  UPDATE Ac_AccessVerificationCustomer a
  JOIN JSON_TABLE(p_Ac_MemberProductInfo_Type, '$[*]' COLUMNS (
    Mepi_tenantId INT PATH '$.Mepi_tenantId', Mepi_MemberProductInfoId INT PATH '$.Mepi_MemberProductInfoId',
    Mepi_ActivationDate DATETIME PATH '$.Mepi_ActivationDate', Mepi_ExpiryDate DATETIME PATH '$.Mepi_ExpiryDate',
    Mepi_Status VARCHAR(50) PATH '$.Mepi_Status', Mepi_UpdatedDate DATETIME PATH '$.Mepi_UpdatedDate')) j
    ON a.Tenantid = j.Mepi_tenantId AND a.MemberProductInfoId = j.Mepi_MemberProductInfoId
  SET a.ValidFrom = j.Mepi_ActivationDate, a.ValidTo = j.Mepi_ExpiryDate, a.Status = j.Mepi_Status,
      a.Updateddate = j.Mepi_UpdatedDate, a.EventId = NEXT VALUE FOR Ac_Member_EventId_Seq;
  SELECT ROW_COUNT();
END //

CREATE OR REPLACE PROCEDURE MemberProduct_Freeze_Update_fromPVM(IN p_Ac_MemberProduct_Freeze_Type LONGTEXT)
BEGIN
  INSERT INTO Ac_MemberProduct_Freeze (prfr_tenantId, prfr_CustomerId, prfr_ProductId, prfr_MemberProductInfoId,
    prfr_FreezFromDate, prfr_FreezToDate, prfr_Status, prfr_UpdatedDate, EventId)
  SELECT j.*, NEXT VALUE FOR Ac_Member_EventId_Seq
  FROM JSON_TABLE(p_Ac_MemberProduct_Freeze_Type, '$[*]' COLUMNS (
    prfr_tenantId INT PATH '$.prfr_tenantId', prfr_CustomerId INT PATH '$.prfr_CustomerId', prfr_ProductId INT PATH '$.prfr_ProductId',
    prfr_MemberProductInfoId INT PATH '$.prfr_MemberProductInfoId', prfr_FreezFromDate DATETIME PATH '$.prfr_FreezFromDate',
    prfr_FreezToDate DATETIME PATH '$.prfr_FreezToDate', prfr_Status VARCHAR(50) PATH '$.prfr_Status',
    prfr_UpdatedDate DATETIME PATH '$.prfr_UpdatedDate')) j
  WHERE j.prfr_tenantId IS NOT NULL AND j.prfr_MemberProductInfoId IS NOT NULL
  ON DUPLICATE KEY UPDATE prfr_CustomerId = VALUES(prfr_CustomerId), prfr_ProductId = VALUES(prfr_ProductId),
    prfr_FreezToDate = VALUES(prfr_FreezToDate), prfr_Status = VALUES(prfr_Status), prfr_UpdatedDate = VALUES(prfr_UpdatedDate),
    EventId = VALUES(EventId);
  SELECT COUNT(*) FROM JSON_TABLE(p_Ac_MemberProduct_Freeze_Type, '$[*]' COLUMNS (k INT PATH '$.prfr_MemberProductInfoId')) j WHERE j.k IS NOT NULL;
END //

-- Ends the freeze running at p_ServerDateTime (the membership loses the freeze days not used) and returns the membership's ValidTo.
CREATE OR REPLACE PROCEDURE Ac_UpdateProductFreezingMembership(IN p_Tenantid INT, IN p_MemberId INT, IN p_MemberProductInfoId INT, IN p_ServerDateTime DATETIME)
BEGIN
  DECLARE v_FreezToDate DATETIME;
  SET v_FreezToDate = (SELECT prfr_FreezToDate FROM Ac_MemberProduct_Freeze
    WHERE prfr_tenantId = p_Tenantid AND prfr_MemberProductInfoId = p_MemberProductInfoId
      AND p_ServerDateTime BETWEEN prfr_FreezFromDate AND prfr_FreezToDate LIMIT 1);
  IF v_FreezToDate IS NOT NULL THEN
    UPDATE Ac_MemberProduct_Freeze SET prfr_FreezToDate = p_ServerDateTime, prfr_UpdatedDate = p_ServerDateTime,
      EventId = NEXT VALUE FOR Ac_Member_EventId_Seq
    WHERE prfr_tenantId = p_Tenantid AND prfr_MemberProductInfoId = p_MemberProductInfoId
      AND p_ServerDateTime BETWEEN prfr_FreezFromDate AND prfr_FreezToDate;
    UPDATE Ac_AccessVerificationCustomer SET ValidTo = ValidTo - INTERVAL DATEDIFF(v_FreezToDate, p_ServerDateTime) DAY,
      Status = 'Active', Updateddate = p_ServerDateTime, EventId = NEXT VALUE FOR Ac_Member_EventId_Seq
    WHERE Tenantid = p_Tenantid AND MemberID = p_MemberId AND MemberProductInfoId = p_MemberProductInfoId;
  END IF;
  SELECT ValidTo FROM Ac_AccessVerificationCustomer
  WHERE Tenantid = p_Tenantid AND MemberID = p_MemberId AND MemberProductInfoId = p_MemberProductInfoId;
END //

-- Activates (or re-dates) a membership that starts in the future.
CREATE OR REPLACE PROCEDURE Ac_UpdateFutureinactiveMembership(IN p_MemberId INT, IN p_MemberProductInfoId INT, IN p_ValidFrom DATETIME, IN p_ValidTo DATETIME)
BEGIN
  UPDATE Ac_AccessVerificationCustomer SET ValidFrom = p_ValidFrom, ValidTo = p_ValidTo, Status = 'Active',
    EventId = NEXT VALUE FOR Ac_Member_EventId_Seq
  WHERE MemberID = p_MemberId AND MemberProductInfoId = p_MemberProductInfoId;
  SELECT ROW_COUNT();
END //

CREATE OR REPLACE PROCEDURE Ac_V2_PalmMatchingDetails_Merge(IN p_Ac_PalmMatchingDetails_TVP LONGTEXT)
BEGIN
  -- CreatedDate arrives as DateTime.ToString() of the service's culture (invariant or en-US).
  INSERT INTO Ac_PalmMatchingDetails (Tenantid, Memberid, MemberName, MatchingMemberid, MatchingMemberName, CreatedDate, RecordType)
  SELECT j.Tenantid, j.Memberid, j.MemberName, j.MatchingMemberid, j.MatchingMemberName,
         IF(j.CreatedDate LIKE '%M', STR_TO_DATE(j.CreatedDate, '%m/%d/%Y %h:%i:%s %p'), STR_TO_DATE(j.CreatedDate, '%m/%d/%Y %H:%i:%s')),
         j.RecordType
  FROM JSON_TABLE(p_Ac_PalmMatchingDetails_TVP, '$[*]' COLUMNS (
    Tenantid INT PATH '$.Tenantid', Memberid INT PATH '$.Memberid', MemberName VARCHAR(200) PATH '$.MemberName',
    MatchingMemberid INT PATH '$.MatchingMemberid', MatchingMemberName VARCHAR(200) PATH '$.MatchingMemberName',
    CreatedDate VARCHAR(50) PATH '$.CreatedDate', RecordType VARCHAR(50) PATH '$.RecordType')) j
  WHERE j.Tenantid IS NOT NULL AND j.Memberid IS NOT NULL AND j.MatchingMemberid IS NOT NULL
  ON DUPLICATE KEY UPDATE MemberName = VALUES(MemberName), MatchingMemberName = VALUES(MatchingMemberName),
    CreatedDate = VALUES(CreatedDate), RecordType = VALUES(RecordType);
  SELECT COUNT(*) FROM JSON_TABLE(p_Ac_PalmMatchingDetails_TVP, '$[*]' COLUMNS (k INT PATH '$.Memberid')) j WHERE j.k IS NOT NULL;
END //

CREATE OR REPLACE PROCEDURE AC_V2_MEMBERTIMESTAMP_MERGE(IN p_Ac_MemberTimeStamp_TVP LONGTEXT)
BEGIN
  INSERT INTO Ac_MemberTimeStamp (TimeStampTenantid, MemberTenantId, MemberID, AuthMachineType, ProductType, ProductID, AccessStatus,
    MemberProductInfoid, AccessVerficationId, AccessStatusReason, TimeStamp, `In`, `Out`, Createddate, MachineId, TZ_TimeStamp,
    TZ_CreatedDate, MachineTime, ServerTime, TimeType, MachineTimeVerifiedby, VerifiedTime, VerifiedComments, EventId)
  SELECT j.*, NEXT VALUE FOR Ac_Member_EventId_Seq
  FROM JSON_TABLE(p_Ac_MemberTimeStamp_TVP, '$[*]' COLUMNS (
    TimeStampTenantid INT PATH '$.TimeStampTenantid', MemberTenantId INT PATH '$.MemberTenantId', MemberID INT PATH '$.MemberID',
    AuthMachineType INT PATH '$.AuthMachineType', ProductType INT PATH '$.ProductType', ProductID INT PATH '$.ProductID',
    AccessStatus INT PATH '$.AccessStatus', MemberProductInfoid INT PATH '$.MemberProductInfoid',
    AccessVerficationId INT PATH '$.AccessVerficationId', AccessStatusReason VARCHAR(500) PATH '$.AccessStatusReason',
    TimeStamp DATETIME PATH '$.TimeStamp', `In` INT PATH '$.In', `Out` INT PATH '$.Out', Createddate DATETIME PATH '$.Createddate',
    MachineId INT PATH '$.MachineId', TZ_TimeStamp DATETIME PATH '$.TZ_TimeStamp', TZ_CreatedDate DATETIME PATH '$.TZ_CreatedDate',
    MachineTime DATETIME PATH '$.MachineTime', ServerTime DATETIME PATH '$.ServerTime', TimeType VARCHAR(50) PATH '$.TimeType',
    MachineTimeVerifiedby BIGINT PATH '$.MachineTimeVerifiedby', VerifiedTime DATETIME PATH '$.VerifiedTime',
    VerifiedComments VARCHAR(500) PATH '$.VerifiedComments')) j
  WHERE j.TimeStampTenantid IS NOT NULL AND j.MemberID IS NOT NULL
  ON DUPLICATE KEY UPDATE MemberTenantId = VALUES(MemberTenantId), AuthMachineType = VALUES(AuthMachineType),
    ProductType = VALUES(ProductType), ProductID = VALUES(ProductID), AccessStatus = VALUES(AccessStatus),
    MemberProductInfoid = VALUES(MemberProductInfoid), AccessVerficationId = VALUES(AccessVerficationId),
    AccessStatusReason = VALUES(AccessStatusReason), `In` = VALUES(`In`), `Out` = VALUES(`Out`), Createddate = VALUES(Createddate),
    TZ_TimeStamp = VALUES(TZ_TimeStamp), TZ_CreatedDate = VALUES(TZ_CreatedDate), MachineTime = VALUES(MachineTime),
    ServerTime = VALUES(ServerTime), TimeType = VALUES(TimeType), MachineTimeVerifiedby = VALUES(MachineTimeVerifiedby),
    VerifiedTime = VALUES(VerifiedTime), VerifiedComments = VALUES(VerifiedComments), EventId = VALUES(EventId);
  SELECT COUNT(*) FROM JSON_TABLE(p_Ac_MemberTimeStamp_TVP, '$[*]' COLUMNS (k INT PATH '$.MemberID')) j WHERE j.k IS NOT NULL;
END //

DELIMITER ;

-- ############################################################
-- Staff: users, user time stamps, user shifts, shift punches, shift master, first-in/last-out attendance.
-- Merges take the JSON array the service serialises from its DataTable (keys as the columns are declared);
-- the one all-null row of an empty list stores nothing. Every merge bumps EventId and SELECTs ROW_COUNT().

CREATE TABLE IF NOT EXISTS Ac_Users (
  Id BIGINT AUTO_INCREMENT PRIMARY KEY,
  CompanyId INT,
  UserId INT NOT NULL,
  TenantId INT NOT NULL,
  FirstName VARCHAR(200),
  LastName VARCHAR(200),
  UserName VARCHAR(200),
  Logon VARCHAR(200),
  EmailId VARCHAR(200),
  Status TINYINT(1),
  AccessTemplateRights INT,
  Notification TINYINT(1),
  Role INT,
  Department VARCHAR(200),
  Designation VARCHAR(200),
  IPSetting VARCHAR(100),
  MobileNo VARCHAR(50),
  MobileCountryCode VARCHAR(20),
  DefaultLanguage VARCHAR(50),
  BirthDate DATETIME,
  PasswordUpdatedDate DATETIME,
  Template LONGBLOB,
  Template2 LONGBLOB,
  Template3 LONGBLOB,
  CardNumber VARCHAR(100),
  EmployeeEnrollmentKey VARCHAR(255),
  TemplateUpdatedBy INT,
  TemplateUpdatedBy2 INT,
  TemplateUpdatedBy3 INT,
  TemplateUpdatedDate DATETIME,
  TemplateUpdatedDate2 DATETIME,
  TemplateUpdatedDate3 DATETIME,
  EmployeeImagePath VARCHAR(500),
  AuthGroupId SMALLINT,
  RegistrationToTenantid INT,
  RegistrationDateTime DATETIME,
  EmployeeEnrollmentKey_new INT,
  Privilege VARCHAR(50),
  MachineId INT,
  CreatedBy INT,
  UpdatedBy INT,
  CreatedDate DATETIME,
  UpdatedDate DATETIME,
  TemplateClearedBy INT,
  TemplateClearedDate DATETIME,
  TZ_TemplateClearedDate DATETIME,
  TZ_RegistrationDateTime DATETIME,
  TZ_CreatedDate DATETIME,
  TZ_UpdatedDate DATETIME,
  EventId BIGINT DEFAULT 0,
  Sync_Type VARCHAR(20),
  UserTenantAccessLink TINYINT(1) DEFAULT 1,
  ShiftId VARCHAR(50),
  ShiftName VARCHAR(100),
  SubShiftID VARCHAR(50),
  SubShiftName VARCHAR(100),
  user_password VARCHAR(200),
  UNIQUE KEY uq_user (TenantId, UserId)
);

CREATE TABLE IF NOT EXISTS Ac_UserTimeStamp (
  UserTimeStampID BIGINT AUTO_INCREMENT PRIMARY KEY,
  TimeStampTenantid INT NOT NULL,
  UserTenantId INT,
  UserId INT NOT NULL,
  AuthMachineType INT,
  AccessStatus TINYINT(1),
  AccessStatusReason VARCHAR(500),
  TimeStamp DATETIME,
  TZ_TimeStamp DATETIME,
  `In` TINYINT(1),
  `Out` TINYINT(1),
  Createddate DATETIME,
  CreatedBy INT,
  TZ_CreatedDate DATETIME,
  MachineId INT,
  EventId BIGINT DEFAULT 0,
  Sync_Type VARCHAR(20),
  MachineTime DATETIME,
  ServerTime DATETIME,
  TimeType VARCHAR(50),
  MachineTimeVerifiedby BIGINT,
  VerifiedTime DATETIME,
  VerifiedComments VARCHAR(500),
  UNIQUE KEY uq_user_timestamp (TimeStampTenantid, MachineId, UserId, TimeStamp)
);

CREATE TABLE IF NOT EXISTS Ac_UserShift (
  userShiftId BIGINT AUTO_INCREMENT PRIMARY KEY,
  shiftId VARCHAR(50),
  shiftName VARCHAR(100),
  userShiftDate DATETIME,
  userID INT,
  type VARCHAR(50),
  comments VARCHAR(500),
  CenterID INT,
  MachineId INT,
  EventId BIGINT DEFAULT 0,
  Sync_Type VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS Ac_UserShiftTimeStamp (
  userShiftTimeStampAutoId BIGINT AUTO_INCREMENT PRIMARY KEY,
  userShiftID BIGINT,
  subShiftID VARCHAR(50),
  subShiftName VARCHAR(100),
  UserShiftTimeStamp DATETIME,
  TZ_UserShiftTimeStamp DATETIME,
  timeInOut VARCHAR(10),
  LateReason VARCHAR(500),
  LateComments VARCHAR(500),
  CenterID INT NOT NULL,
  CenterName VARCHAR(200),
  EventId BIGINT DEFAULT 0,
  MachineId INT,
  ShiftId VARCHAR(50),
  UserShiftDate DATETIME,
  UserId INT NOT NULL,
  EarlyReason VARCHAR(500),
  EarlyComments VARCHAR(500),
  MachineTime DATETIME,
  ServerTime DATETIME,
  TimeType VARCHAR(50),
  MachineTimeVerifiedby BIGINT,
  VerifiedTime DATETIME,
  VerifiedComments VARCHAR(500),
  Sync_Type VARCHAR(20),
  UNIQUE KEY uq_shift_punch (CenterID, MachineId, UserId, UserShiftTimeStamp)
);

CREATE TABLE IF NOT EXISTS Ac_ShiftMaster (
  shiftAutoId INT AUTO_INCREMENT PRIMARY KEY,
  TenantID INT NOT NULL,
  ShiftId VARCHAR(50),
  ShiftName VARCHAR(100),
  SubShiftID VARCHAR(50),
  SubShiftName VARCHAR(100),
  StartTime DATETIME,
  EndTime DATETIME,
  BufferTime VARCHAR(20),
  Status TINYINT(1) DEFAULT 1,
  Sync_Type VARCHAR(20),
  EventId BIGINT DEFAULT 0
);

CREATE TABLE IF NOT EXISTS Ac_StaffAttendanceFirstInLastOut (
  Id BIGINT AUTO_INCREMENT PRIMARY KEY,
  UserId INT NOT NULL,
  AttendanceDate DATE NOT NULL,
  CenterId INT,
  ShiftId VARCHAR(50),
  SubShiftId VARCHAR(50),
  InTime DATETIME,
  OutTime DATETIME,
  AttendanceStatus VARCHAR(50),
  LateReason VARCHAR(500),
  LateComments VARCHAR(500),
  EarlyReason VARCHAR(500),
  EarlyComments VARCHAR(500),
  MachineTime DATETIME,
  ServerTime DATETIME,
  TimeType VARCHAR(50),
  MachineTimeVerifiedby BIGINT,
  VerifiedTime DATETIME,
  VerifiedComments VARCHAR(500),
  KEY ix_attendance (UserId, AttendanceDate)
);

DELIMITER //

-- ============================================================ downloads
CREATE OR REPLACE PROCEDURE AC_V2_centralized_USERS_GETALL_SYNC(IN p_Tenantid INT, IN p_MachineId INT, IN p_StaffEnrollmentKey VARCHAR(255))
BEGIN
  SELECT u.*, u.CardNumber AS StringTemplate2
  FROM Ac_Users u
  WHERE u.TenantId = p_Tenantid AND (IFNULL(p_StaffEnrollmentKey, '') = '' OR u.EmployeeEnrollmentKey = p_StaffEnrollmentKey);
END //

CREATE OR REPLACE PROCEDURE Ac_V2_UserTimeStamp_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT * FROM Ac_UserTimeStamp WHERE TimeStampTenantid = p_Tenantid ORDER BY TimeStamp;
END //

CREATE OR REPLACE PROCEDURE Ac_V2_UserShift_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT * FROM Ac_UserShift WHERE CenterID = p_Tenantid ORDER BY userShiftDate;
END //

CREATE OR REPLACE PROCEDURE Ac_V2_UserShiftTimeStamp_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT * FROM Ac_UserShiftTimeStamp WHERE CenterID = p_Tenantid ORDER BY UserShiftTimeStamp;
END //

CREATE OR REPLACE PROCEDURE AC_V2_ShiftMaster_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT * FROM Ac_ShiftMaster WHERE TenantID = p_Tenantid ORDER BY ShiftId, SubShiftID;
END //

CREATE OR REPLACE PROCEDURE Proc_Ac_StaffAttendanceFirstInLastOut_GET(IN p_UserId INT, IN p_AttendanceDate VARCHAR(30),
  IN p_ShiftId VARCHAR(50), IN p_SubShiftId VARCHAR(50), IN p_CenterId INT)
BEGIN
  SELECT LateReason FROM Ac_StaffAttendanceFirstInLastOut
  WHERE UserId = p_UserId AND AttendanceDate = DATE(p_AttendanceDate) AND CenterId <=> p_CenterId
    AND ShiftId <=> p_ShiftId AND SubShiftId <=> p_SubShiftId;
END //

-- ============================================================ uploads
CREATE OR REPLACE PROCEDURE Ac_V2_Users_Merge(IN p_Ac_Users_TVP LONGTEXT)
BEGIN
  DECLARE v_event BIGINT;
  SELECT IFNULL(MAX(EventId), 0) + 1 INTO v_event FROM Ac_Users;
  INSERT INTO Ac_Users (CompanyId, UserId, TenantId, FirstName, LastName, UserName, Logon, EmailId, Status, AccessTemplateRights,
    Notification, Role, Department, Designation, IPSetting, MobileNo, MobileCountryCode, DefaultLanguage, BirthDate, PasswordUpdatedDate,
    Template, Template2, Template3, EmployeeEnrollmentKey, TemplateUpdatedBy, TemplateUpdatedBy2, TemplateUpdatedBy3,
    TemplateUpdatedDate, TemplateUpdatedDate2, TemplateUpdatedDate3, EmployeeImagePath, AuthGroupId, RegistrationToTenantid,
    RegistrationDateTime, EmployeeEnrollmentKey_new, Privilege, MachineId, CreatedBy, UpdatedBy, CreatedDate, UpdatedDate,
    TemplateClearedBy, TemplateClearedDate, TZ_TemplateClearedDate, TZ_RegistrationDateTime, TZ_CreatedDate, TZ_UpdatedDate, EventId)
  SELECT j.CompanyId, j.UserId, j.TenantId, j.FirstName, j.LastName, j.UserName, j.Logon, j.EmailId, j.Status, j.AccessTemplateRights,
    j.Notification, j.Role, j.Department, j.Designation, j.IPSetting, j.MobileNo, j.MobileCountryCode, j.DefaultLanguage, j.BirthDate, j.PasswordUpdatedDate,
    j.Template, j.Template2, j.Template3, j.EmployeeEnrollmentKey, j.TemplateUpdatedBy, j.TemplateUpdatedBy2, j.TemplateUpdatedBy3,
    j.TemplateUpdatedDate, j.TemplateUpdatedDate2, j.TemplateUpdatedDate3,
    j.EmployeeImagePath, j.AuthGroupId, j.RegistrationToTenantid,
    j.RegistrationDateTime, j.EmployeeEnrollmentKey_new, j.Privilege, j.MachineId, j.CreatedBy, j.UpdatedBy, j.CreatedDate, j.UpdatedDate,
    j.TemplateClearedBy, j.TemplateClearedDate, j.TZ_TemplateClearedDate, j.TZ_RegistrationDateTime, j.TZ_CreatedDate, j.TZ_UpdatedDate, v_event
  FROM JSON_TABLE(p_Ac_Users_TVP, '$[*]' COLUMNS (
    CompanyId INT PATH '$.CompanyId', UserId INT PATH '$.UserId', TenantId INT PATH '$.TenantId',
    FirstName VARCHAR(200) PATH '$.FirstName', LastName VARCHAR(200) PATH '$.LastName', UserName VARCHAR(200) PATH '$.UserName',
    Logon VARCHAR(200) PATH '$.Logon', EmailId VARCHAR(200) PATH '$.EmailId', Status TINYINT PATH '$.Status',
    AccessTemplateRights INT PATH '$.AccessTemplateRights', Notification TINYINT PATH '$.Notification', Role INT PATH '$.Role',
    Department VARCHAR(200) PATH '$.Department', Designation VARCHAR(200) PATH '$.Designation', IPSetting VARCHAR(100) PATH '$.IPSetting',
    MobileNo VARCHAR(50) PATH '$.MobileNo', MobileCountryCode VARCHAR(20) PATH '$.MobileCountryCode', DefaultLanguage VARCHAR(50) PATH '$.DefaultLanguage',
    BirthDate DATETIME PATH '$.BirthDate', PasswordUpdatedDate DATETIME PATH '$.PasswordUpdatedDate',
    Template LONGTEXT PATH '$.Template', Template2 LONGTEXT PATH '$.Template2', Template3 LONGTEXT PATH '$.Template3',
    EmployeeEnrollmentKey VARCHAR(255) PATH '$.EmployeeEnrollmentKey', TemplateUpdatedBy INT PATH '$.TemplateUpdatedBy',
    TemplateUpdatedBy2 INT PATH '$.TemplateUpdatedBy2', TemplateUpdatedBy3 INT PATH '$.TemplateUpdatedBy3',
    TemplateUpdatedDate DATETIME PATH '$.TemplateUpdatedDate', TemplateUpdatedDate2 DATETIME PATH '$.TemplateUpdatedDate2',
    TemplateUpdatedDate3 DATETIME PATH '$.TemplateUpdatedDate3', EmployeeImagePath VARCHAR(500) PATH '$.EmployeeImagePath',
    AuthGroupId SMALLINT PATH '$.AuthGroupId', RegistrationToTenantid INT PATH '$.RegistrationToTenantid',
    RegistrationDateTime DATETIME PATH '$.RegistrationDateTime', EmployeeEnrollmentKey_new INT PATH '$.EmployeeEnrollmentKey_new',
    Privilege VARCHAR(50) PATH '$.Privilege', MachineId INT PATH '$.MachineId', CreatedBy INT PATH '$.CreatedBy', UpdatedBy INT PATH '$.UpdatedBy',
    CreatedDate DATETIME PATH '$.CreatedDate', UpdatedDate DATETIME PATH '$.UpdatedDate', TemplateClearedBy INT PATH '$.TemplateClearedBy',
    TemplateClearedDate DATETIME PATH '$.TemplateClearedDate', TZ_TemplateClearedDate DATETIME PATH '$.TZ_TemplateClearedDate',
    TZ_RegistrationDateTime DATETIME PATH '$.TZ_RegistrationDateTime', TZ_CreatedDate DATETIME PATH '$.TZ_CreatedDate',
    TZ_UpdatedDate DATETIME PATH '$.TZ_UpdatedDate')) j
  WHERE j.UserId IS NOT NULL AND j.TenantId IS NOT NULL
  ON DUPLICATE KEY UPDATE CompanyId = VALUES(CompanyId), FirstName = VALUES(FirstName), LastName = VALUES(LastName),
    UserName = VALUES(UserName), Logon = VALUES(Logon), EmailId = VALUES(EmailId), Status = VALUES(Status),
    AccessTemplateRights = VALUES(AccessTemplateRights), Notification = VALUES(Notification), Role = VALUES(Role),
    Department = VALUES(Department), Designation = VALUES(Designation), IPSetting = VALUES(IPSetting), MobileNo = VALUES(MobileNo),
    MobileCountryCode = VALUES(MobileCountryCode), DefaultLanguage = VALUES(DefaultLanguage), BirthDate = VALUES(BirthDate),
    PasswordUpdatedDate = VALUES(PasswordUpdatedDate), Template = VALUES(Template), Template2 = VALUES(Template2),
    Template3 = VALUES(Template3), EmployeeEnrollmentKey = VALUES(EmployeeEnrollmentKey), TemplateUpdatedBy = VALUES(TemplateUpdatedBy),
    TemplateUpdatedBy2 = VALUES(TemplateUpdatedBy2), TemplateUpdatedBy3 = VALUES(TemplateUpdatedBy3),
    TemplateUpdatedDate = VALUES(TemplateUpdatedDate), TemplateUpdatedDate2 = VALUES(TemplateUpdatedDate2),
    TemplateUpdatedDate3 = VALUES(TemplateUpdatedDate3), EmployeeImagePath = VALUES(EmployeeImagePath), AuthGroupId = VALUES(AuthGroupId),
    RegistrationToTenantid = VALUES(RegistrationToTenantid), RegistrationDateTime = VALUES(RegistrationDateTime),
    EmployeeEnrollmentKey_new = VALUES(EmployeeEnrollmentKey_new), Privilege = VALUES(Privilege), MachineId = VALUES(MachineId),
    CreatedBy = VALUES(CreatedBy), UpdatedBy = VALUES(UpdatedBy), CreatedDate = VALUES(CreatedDate), UpdatedDate = VALUES(UpdatedDate),
    TemplateClearedBy = VALUES(TemplateClearedBy), TemplateClearedDate = VALUES(TemplateClearedDate),
    TZ_TemplateClearedDate = VALUES(TZ_TemplateClearedDate), TZ_RegistrationDateTime = VALUES(TZ_RegistrationDateTime),
    TZ_CreatedDate = VALUES(TZ_CreatedDate), TZ_UpdatedDate = VALUES(TZ_UpdatedDate), EventId = VALUES(EventId);
  SELECT ROW_COUNT();
END //

CREATE OR REPLACE PROCEDURE AC_V2_USERTIMESTAMP_MERGE(IN p_Ac_UserTimeStamp_TVP LONGTEXT)
BEGIN
  DECLARE v_event BIGINT;
  SELECT IFNULL(MAX(EventId), 0) + 1 INTO v_event FROM Ac_UserTimeStamp;
  INSERT INTO Ac_UserTimeStamp (TimeStampTenantid, UserTenantId, UserId, AuthMachineType, AccessStatus, AccessStatusReason, TimeStamp,
    TZ_TimeStamp, `In`, `Out`, Createddate, CreatedBy, TZ_CreatedDate, MachineId, EventId, MachineTime, ServerTime, TimeType,
    MachineTimeVerifiedby, VerifiedTime, VerifiedComments)
  SELECT j.TimeStampTenantid, j.UserTenantId, j.UserID, j.AuthMachineType, j.AccessStatus, j.AccessStatusReason, j.TimeStamp,
    j.TZ_TimeStamp, j.`In`, j.`Out`, j.Createddate, j.CreatedBy, j.TZ_CreatedDate, j.MachineId, v_event, j.MachineTime, j.ServerTime, j.TimeType,
    j.MachineTimeVerifiedby, j.VerifiedTime, j.VerifiedComments
  FROM JSON_TABLE(p_Ac_UserTimeStamp_TVP, '$[*]' COLUMNS (
    TimeStampTenantid INT PATH '$.TimeStampTenantid', UserTenantId INT PATH '$.UserTenantId', UserID INT PATH '$.UserID',
    AuthMachineType INT PATH '$.AuthMachineType', AccessStatus TINYINT PATH '$.AccessStatus',
    AccessStatusReason VARCHAR(500) PATH '$.AccessStatusReason', TimeStamp DATETIME PATH '$.TimeStamp',
    TZ_TimeStamp DATETIME PATH '$.TZ_TimeStamp', `In` TINYINT PATH '$.In', `Out` TINYINT PATH '$.Out',
    Createddate DATETIME PATH '$.Createddate', CreatedBy INT PATH '$.CreatedBy', TZ_CreatedDate DATETIME PATH '$.TZ_CreatedDate',
    MachineId INT PATH '$.MachineId', MachineTime DATETIME PATH '$.MachineTime', ServerTime DATETIME PATH '$.ServerTime',
    TimeType VARCHAR(50) PATH '$.TimeType', MachineTimeVerifiedby BIGINT PATH '$.MachineTimeVerifiedby',
    VerifiedTime DATETIME PATH '$.VerifiedTime', VerifiedComments VARCHAR(500) PATH '$.VerifiedComments')) j
  WHERE j.UserID IS NOT NULL AND j.TimeStampTenantid IS NOT NULL
  ON DUPLICATE KEY UPDATE UserTenantId = VALUES(UserTenantId), AuthMachineType = VALUES(AuthMachineType),
    AccessStatus = VALUES(AccessStatus), AccessStatusReason = VALUES(AccessStatusReason), TZ_TimeStamp = VALUES(TZ_TimeStamp),
    `In` = VALUES(`In`), `Out` = VALUES(`Out`), Createddate = VALUES(Createddate), CreatedBy = VALUES(CreatedBy),
    TZ_CreatedDate = VALUES(TZ_CreatedDate), EventId = VALUES(EventId), MachineTime = VALUES(MachineTime),
    ServerTime = VALUES(ServerTime), TimeType = VALUES(TimeType), MachineTimeVerifiedby = VALUES(MachineTimeVerifiedby),
    VerifiedTime = VALUES(VerifiedTime), VerifiedComments = VALUES(VerifiedComments);
  SELECT ROW_COUNT();
END //

-- userShiftId 0 (a shift made on the machine) gets a new id; a known id updates that shift
CREATE OR REPLACE PROCEDURE Ac_V2_UserShift_Merge(IN p_Ac_UserShift_TVP LONGTEXT)
BEGIN
  DECLARE v_event BIGINT;
  SELECT IFNULL(MAX(EventId), 0) + 1 INTO v_event FROM Ac_UserShift;
  INSERT INTO Ac_UserShift (userShiftId, shiftId, shiftName, userShiftDate, userID, type, comments, CenterID, MachineId, EventId)
  SELECT NULLIF(j.userShiftId, 0), j.shiftId, j.shiftName, j.userShiftDate, j.userID, j.type, j.comments, j.CenterID, j.MachineId, v_event
  FROM JSON_TABLE(p_Ac_UserShift_TVP, '$[*]' COLUMNS (
    userShiftId BIGINT PATH '$.userShiftId', shiftId VARCHAR(50) PATH '$.shiftId', shiftName VARCHAR(100) PATH '$.shiftName',
    userShiftDate DATETIME PATH '$.userShiftDate', userID INT PATH '$.userID', type VARCHAR(50) PATH '$.type',
    comments VARCHAR(500) PATH '$.comments', CenterID INT PATH '$.CenterID', MachineId INT PATH '$.MachineId')) j
  WHERE j.userShiftId IS NOT NULL
  ON DUPLICATE KEY UPDATE shiftId = VALUES(shiftId), shiftName = VALUES(shiftName), userShiftDate = VALUES(userShiftDate),
    userID = VALUES(userID), type = VALUES(type), comments = VALUES(comments), CenterID = VALUES(CenterID),
    MachineId = VALUES(MachineId), EventId = VALUES(EventId);
  SELECT ROW_COUNT();
END //

CREATE OR REPLACE PROCEDURE Ac_V2_UserShiftTimeStamp_Merge(IN p_Ac_UserShiftTimeStamp_TVP LONGTEXT)
BEGIN
  DECLARE v_event BIGINT;
  SELECT IFNULL(MAX(EventId), 0) + 1 INTO v_event FROM Ac_UserShiftTimeStamp;
  INSERT INTO Ac_UserShiftTimeStamp (userShiftID, subShiftID, subShiftName, UserShiftTimeStamp, TZ_UserShiftTimeStamp, timeInOut,
    LateReason, LateComments, CenterID, CenterName, EventId, MachineId, ShiftId, UserShiftDate, UserId, EarlyReason, EarlyComments,
    MachineTime, ServerTime, TimeType, MachineTimeVerifiedby, VerifiedTime, VerifiedComments)
  SELECT j.userShiftID, j.subShiftID, j.subShiftName, j.UserShiftTimeStamp, j.TZ_UserShiftTimeStamp, j.timeInOut,
    j.LateReason, j.LateComments, j.CenterID, j.CenterName, v_event, j.MachineId, j.ShiftId, j.UserShiftDate, j.UserId, j.EarlyReason, j.EarlyComments,
    j.MachineTime, j.ServerTime, j.TimeType, j.MachineTimeVerifiedby, j.VerifiedTime, j.VerifiedComments
  FROM JSON_TABLE(p_Ac_UserShiftTimeStamp_TVP, '$[*]' COLUMNS (
    userShiftID BIGINT PATH '$.userShiftID', subShiftID VARCHAR(50) PATH '$.subShiftID', subShiftName VARCHAR(100) PATH '$.subShiftName',
    UserShiftTimeStamp DATETIME PATH '$.UserShiftTimeStamp', TZ_UserShiftTimeStamp DATETIME PATH '$.TZ_UserShiftTimeStamp',
    timeInOut VARCHAR(10) PATH '$.timeInOut', LateReason VARCHAR(500) PATH '$.LateReason', LateComments VARCHAR(500) PATH '$.LateComments',
    CenterID INT PATH '$.CenterID', CenterName VARCHAR(200) PATH '$.CenterName', MachineId INT PATH '$.MachineId',
    ShiftId VARCHAR(50) PATH '$.ShiftId', UserShiftDate DATETIME PATH '$.UserShiftDate', UserId INT PATH '$.UserId',
    EarlyReason VARCHAR(500) PATH '$.EarlyReason', EarlyComments VARCHAR(500) PATH '$.EarlyComments',
    MachineTime DATETIME PATH '$.MachineTime', ServerTime DATETIME PATH '$.ServerTime', TimeType VARCHAR(50) PATH '$.TimeType',
    MachineTimeVerifiedby BIGINT PATH '$.MachineTimeVerifiedby', VerifiedTime DATETIME PATH '$.VerifiedTime',
    VerifiedComments VARCHAR(500) PATH '$.VerifiedComments')) j
  WHERE j.UserId IS NOT NULL AND j.CenterID IS NOT NULL
  ON DUPLICATE KEY UPDATE userShiftID = VALUES(userShiftID), subShiftID = VALUES(subShiftID), subShiftName = VALUES(subShiftName),
    TZ_UserShiftTimeStamp = VALUES(TZ_UserShiftTimeStamp), timeInOut = VALUES(timeInOut), LateReason = VALUES(LateReason),
    LateComments = VALUES(LateComments), CenterName = VALUES(CenterName), EventId = VALUES(EventId), ShiftId = VALUES(ShiftId),
    UserShiftDate = VALUES(UserShiftDate), EarlyReason = VALUES(EarlyReason), EarlyComments = VALUES(EarlyComments),
    MachineTime = VALUES(MachineTime), ServerTime = VALUES(ServerTime), TimeType = VALUES(TimeType),
    MachineTimeVerifiedby = VALUES(MachineTimeVerifiedby), VerifiedTime = VALUES(VerifiedTime), VerifiedComments = VALUES(VerifiedComments);
  SELECT ROW_COUNT();
END //

-- first punch of the day: dates come as "dd-MMM-yyyy hh:mm tt", "" = no time
CREATE OR REPLACE PROCEDURE proc_Ac_StaffAttendanceFirstInLastOut_Insert(IN p_UserId INT, IN p_AttendanceDate VARCHAR(30),
  IN p_CenterId INT, IN p_ShiftId VARCHAR(50), IN p_SubShiftId VARCHAR(50), IN p_InTime VARCHAR(30), IN p_OutTime VARCHAR(30),
  IN p_AttendanceStatus VARCHAR(50), IN p_LateReason VARCHAR(500), IN p_LateComments VARCHAR(500), IN p_EarlyReason VARCHAR(500),
  IN p_EarlyComments VARCHAR(500), IN p_MachineTime VARCHAR(30), IN p_ServerTime VARCHAR(30), IN p_TimeType VARCHAR(50),
  IN p_MachineTimeVerifiedby BIGINT, IN p_VerifiedTime VARCHAR(30), IN p_VerifiedComments VARCHAR(500))
BEGIN
  INSERT INTO Ac_StaffAttendanceFirstInLastOut (UserId, AttendanceDate, CenterId, ShiftId, SubShiftId, InTime, OutTime, AttendanceStatus,
    LateReason, LateComments, EarlyReason, EarlyComments, MachineTime, ServerTime, TimeType, MachineTimeVerifiedby, VerifiedTime, VerifiedComments)
  VALUES (p_UserId, DATE(STR_TO_DATE(p_AttendanceDate, '%d-%b-%Y %h:%i %p')), p_CenterId, p_ShiftId, p_SubShiftId,
    STR_TO_DATE(NULLIF(p_InTime, ''), '%d-%b-%Y %h:%i %p'), STR_TO_DATE(NULLIF(p_OutTime, ''), '%d-%b-%Y %h:%i %p'), p_AttendanceStatus,
    p_LateReason, p_LateComments, p_EarlyReason, p_EarlyComments, STR_TO_DATE(NULLIF(p_MachineTime, ''), '%d-%b-%Y %h:%i %p'),
    STR_TO_DATE(NULLIF(p_ServerTime, ''), '%d-%b-%Y %h:%i %p'), p_TimeType, p_MachineTimeVerifiedby,
    STR_TO_DATE(NULLIF(p_VerifiedTime, ''), '%d-%b-%Y %h:%i %p'), p_VerifiedComments);
  SELECT ROW_COUNT();
END //

-- later punches ("yyyy-MM-dd HH:mm:ss"; @OutTime and @inTime carry the same punch): "in" keeps the first in, "out" the last out
CREATE OR REPLACE PROCEDURE proc_Ac_StaffAttendanceFirstInLastOut_Update(IN p_UserId INT, IN p_AttendanceDate VARCHAR(30),
  IN p_CenterId INT, IN p_ShiftId VARCHAR(50), IN p_SubShiftId VARCHAR(50), IN p_OutTime DATETIME, IN p_AttendanceStatus VARCHAR(50),
  IN p_EarlyReason VARCHAR(500), IN p_EarlyComments VARCHAR(500), IN p_inTime DATETIME, IN p_LateReason VARCHAR(500),
  IN p_LateComments VARCHAR(500), IN p_InOut VARCHAR(10))
BEGIN
  IF LOWER(p_InOut) = 'out' THEN
    UPDATE Ac_StaffAttendanceFirstInLastOut
    SET OutTime = IFNULL(GREATEST(OutTime, p_OutTime), p_OutTime), AttendanceStatus = p_AttendanceStatus,
        EarlyReason = p_EarlyReason, EarlyComments = p_EarlyComments
    WHERE UserId = p_UserId AND AttendanceDate = DATE(p_AttendanceDate) AND CenterId <=> p_CenterId
      AND ShiftId <=> p_ShiftId AND SubShiftId <=> p_SubShiftId;
  ELSE
    UPDATE Ac_StaffAttendanceFirstInLastOut
    SET InTime = IFNULL(LEAST(InTime, p_inTime), p_inTime)
    WHERE UserId = p_UserId AND AttendanceDate = DATE(p_AttendanceDate) AND CenterId <=> p_CenterId
      AND ShiftId <=> p_ShiftId AND SubShiftId <=> p_SubShiftId;
  END IF;
  SELECT ROW_COUNT();
END //

DELIMITER ;

-- ############################################################
-- Master data (countries, states, cities, reciprocity tenant groups) and schedules (appointments, classes, their staff and member bookings, purposes, rooms, schedule users, base memberships).

-- ============================================================ master data
CREATE TABLE IF NOT EXISTS Ac_CountryMaster (
  Coma_Id INT PRIMARY KEY,
  Coma_Name VARCHAR(200),
  Coma_Nationality VARCHAR(200),
  Coma_Status TINYINT(1) DEFAULT 1,
  Coma_StdCode VARCHAR(20),
  Coma_CreatedDate DATETIME,
  Coma_UpdatedDate DATETIME,
  Sync_Type VARCHAR(20),
  EventId BIGINT DEFAULT 0
);

CREATE TABLE IF NOT EXISTS Ac_StateMaster (
  Stma_StateCode INT PRIMARY KEY,
  Stma_CountryCode INT,
  Stma_StateName VARCHAR(200),
  Stma_CreatedDate DATETIME,
  Stma_UpdatedDate DATETIME,
  Sync_Type VARCHAR(20),
  EventId BIGINT DEFAULT 0
);

CREATE TABLE IF NOT EXISTS Ac_CityMaster (
  Cima_CityCode INT PRIMARY KEY,
  Cima_StateCode INT,
  Cima_CountryCode INT,
  Cima_CityName VARCHAR(200),
  Cima_City_StdCode VARCHAR(20),
  Cima_CreatedDate DATETIME,
  Cima_UpdatedDate DATETIME,
  Sync_Type VARCHAR(20),
  EventId BIGINT DEFAULT 0
);

-- Where a tenant (club) is.
ALTER TABLE Tenant ADD COLUMN IF NOT EXISTS tent_countryid INT, ADD COLUMN IF NOT EXISTS tent_stateid INT, ADD COLUMN IF NOT EXISTS tent_cityid INT;

-- Groups of tenants whose members may use each other's clubs, and the tenants in each group.
CREATE TABLE IF NOT EXISTS Ac_ReciprocityTenantGroup (
  ReciprocityId INT AUTO_INCREMENT PRIMARY KEY,
  GroupName VARCHAR(200),
  CompanyId INT,
  Status TINYINT(1) DEFAULT 1,
  SupportiveProductType VARCHAR(100),
  CreatedBy INT,
  CreatedDate DATETIME,
  UpdatedBy INT,
  UpdatedDate DATETIME,
  TZ_CreatedDate DATETIME,
  TZ_UpdatedDate DATETIME,
  Sync_Type VARCHAR(20),
  EventId BIGINT DEFAULT 0
);

CREATE TABLE IF NOT EXISTS Ac_ReciprocityTenantGroup_Tenant (
  ReciprocityId INT NOT NULL,
  TenantId INT NOT NULL,
  PRIMARY KEY (ReciprocityId, TenantId)
);

-- ============================================================ schedules
-- One row per appointment or class occurrence (XREF_ScheduleId); ScheduleId is its series.
CREATE TABLE IF NOT EXISTS Ac_Schedule (
  XREF_ScheduleId BIGINT AUTO_INCREMENT PRIMARY KEY,
  ScheduleId BIGINT,
  ClientXref_ScheduleId BIGINT,
  HostUserId INT,
  PurposeId INT,
  PurposeName VARCHAR(200),
  StartDate DATETIME,
  EndDate DATETIME,
  IsSchedule TINYINT(1),
  IsAllDay TINYINT(1),
  guid VARCHAR(100),
  Title VARCHAR(200),
  CancellationReason VARCHAR(500),
  Comments VARCHAR(1000),
  CompanyId INT,
  IsMember TINYINT(1),
  TenantId INT,
  TenantName VARCHAR(200),
  ParentId BIGINT,
  TrackMode VARCHAR(50),
  MachineId VARCHAR(50),
  Roomid INT,
  RoomName VARCHAR(200),
  CreatedBy INT,
  CreatedDate DATETIME,
  UpdatedBy INT,
  UpdatedDate DATETIME,
  MachineTime DATETIME,
  ServerTime DATETIME,
  TimeType VARCHAR(50),
  MachineTimeVerifiedby INT,
  VerifiedTime DATETIME,
  VerifiedComments VARCHAR(500),
  ClassSubtype VARCHAR(100),
  ClassSubId INT,
  Description VARCHAR(1000),
  vGuid VARCHAR(100),
  MAXCapacity SMALLINT,
  MAXWaitList SMALLINT,
  RecordType VARCHAR(50),
  IsRecurring TINYINT(1) DEFAULT 0,
  SessionNature VARCHAR(50),
  ClassStatus VARCHAR(50),
  Sync_Type VARCHAR(20),
  EventId BIGINT DEFAULT 0,
  KEY ix_schedule_tenant (TenantId)
);

-- Staff (host) booked on a schedule.
CREATE TABLE IF NOT EXISTS Ac_ScheduleXref_Users (
  ScheduleXref_UserId BIGINT AUTO_INCREMENT PRIMARY KEY,
  Xref_ScheduleId BIGINT NOT NULL,
  ScheduleId BIGINT,
  UserId BIGINT NOT NULL,
  StartDate DATETIME,
  EndDate DATETIME,
  PurposeId INT,
  PurposeName VARCHAR(200),
  TenantId INT,
  TenantName VARCHAR(200),
  IsSchedule TINYINT(1),
  StatusId TINYINT,
  UpdatedBy INT,
  UpdatedDate DATETIME,
  Reason VARCHAR(500),
  MachineId VARCHAR(50),
  MachineTime DATETIME,
  ServerTime DATETIME,
  TimeType VARCHAR(50),
  MachineTimeVerifiedby INT,
  VerifiedTime DATETIME,
  VerifiedComments VARCHAR(500),
  vGuid VARCHAR(100),
  ClientXref_ScheduleId BIGINT,
  Sync_Type VARCHAR(20),
  EventId BIGINT DEFAULT 0,
  UNIQUE KEY uq_schedule_user (Xref_ScheduleId, UserId),
  KEY ix_schedule_user_tenant (TenantId)
);

-- Members booked on a schedule, with the membership usage at booking time.
CREATE TABLE IF NOT EXISTS Ac_ScheduleXref_Members (
  ScheduleXref_MemberId BIGINT AUTO_INCREMENT PRIMARY KEY,
  Xref_ScheduleId BIGINT NOT NULL,
  ScheduleId BIGINT,
  MemberId INT NOT NULL,
  StartDate DATETIME,
  EndDate DATETIME,
  PurposeId INT,
  PurposeName VARCHAR(200),
  TenantId INT,
  TenantName VARCHAR(200),
  StatusId TINYINT,
  UpdatedBy INT,
  UpdatedDate DATETIME,
  Reason VARCHAR(500),
  TrackMode VARCHAR(50),
  MachineId VARCHAR(50),
  MemberProductInfoId INT,
  UnChargeablenoShow SMALLINT,
  Used TINYINT(1),
  TotalUsed SMALLINT,
  TotalBooked SMALLINT,
  TotalNoShow SMALLINT,
  IsLatest TINYINT(1),
  MachineTime DATETIME,
  ServerTime DATETIME,
  TimeType VARCHAR(50),
  MachineTimeVerifiedby INT,
  VerifiedTime DATETIME,
  VerifiedComments VARCHAR(500),
  vGuid VARCHAR(100),
  ClientXref_ScheduleId BIGINT,
  Sync_Type VARCHAR(20),
  EventId BIGINT DEFAULT 0,
  UNIQUE KEY uq_schedule_member (Xref_ScheduleId, MemberId),
  KEY ix_schedule_member_tenant (TenantId)
);

CREATE TABLE IF NOT EXISTS Ac_Schedule_Purpose (
  PurposeId INT PRIMARY KEY,
  TenantId INT,
  CompanyId INT,
  PurposeName VARCHAR(200),
  PurposeDescription VARCHAR(500),
  DarkColor VARCHAR(20),
  LightColor VARCHAR(20),
  PurposeStatus TINYINT(1) DEFAULT 1,
  CreatedBy INT,
  CreatedDate DATETIME,
  UpdatedBy INT,
  UpdatedDate DATETIME,
  Sync_Type VARCHAR(20),
  EventId BIGINT DEFAULT 0
);

CREATE TABLE IF NOT EXISTS Ac_Schedule_Room (
  Id INT PRIMARY KEY,
  TenantId INT,
  RoomName VARCHAR(200),
  RoomValue VARCHAR(200),
  CreatedBy INT,
  CreatedDate DATETIME,
  UpdatedBy INT,
  UpdatedDate DATETIME,
  Sync_Type VARCHAR(20),
  EventId BIGINT DEFAULT 0
);

-- Staff of a tenant who may take appointments.
CREATE TABLE IF NOT EXISTS Ac_Schedule_Users (
  TenantId INT NOT NULL,
  UserId INT NOT NULL,
  UserName VARCHAR(200),
  User_Department VARCHAR(200),
  User_Designation VARCHAR(200),
  User_Status TINYINT(1) DEFAULT 1,
  Can_Take_Appointment TINYINT(1) DEFAULT 1,
  User_EmployeeEnrollmentKey VARCHAR(255),
  User_EmployeeEnrollmentKey_new VARCHAR(255),
  Sync_Type VARCHAR(20),
  EventId BIGINT DEFAULT 0,
  PRIMARY KEY (TenantId, UserId)
);

-- A member's product with sessions (base membership), usable for schedules of its tenant within its validity.
CREATE TABLE IF NOT EXISTS Ac_Schedule_BaseMembership (
  MemberProductInfoId INT PRIMARY KEY,
  TenantId INT NOT NULL,
  MemberId INT NOT NULL,
  ValidFrom DATE,
  ValidTo DATE,
  UnChargeablenoShow SMALLINT DEFAULT 0,
  Used TINYINT(1) DEFAULT 0,
  TotalUsed SMALLINT DEFAULT 0,
  TotalBooked SMALLINT DEFAULT 0,
  TotalNoShow SMALLINT DEFAULT 0,
  KEY ix_basemembership_member (TenantId, MemberId)
);

DELIMITER //

-- ============================================================ procedures: master data downloads
CREATE OR REPLACE PROCEDURE AC_V2_CountryMaster_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT Coma_Id, Coma_Name, Coma_Nationality, Coma_Status, Coma_StdCode, Coma_CreatedDate,
         Coma_UpdatedDate AS Coma_updatedDate, Sync_Type, EventId
  FROM Ac_CountryMaster;
END //

CREATE OR REPLACE PROCEDURE AC_V2_StateMaster_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT Stma_CountryCode, Stma_CreatedDate, Stma_StateCode, Stma_StateName, Stma_UpdatedDate, Sync_Type, EventId
  FROM Ac_StateMaster;
END //

CREATE OR REPLACE PROCEDURE AC_V2_CityMaster_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT Cima_City_StdCode, Cima_CityCode, Cima_CityName, Cima_CountryCode, Cima_CreatedDate, Cima_StateCode,
         Cima_UpdatedDate, Sync_Type, EventId
  FROM Ac_CityMaster;
END //

-- The tenants of every group the calling tenant belongs to.
CREATE OR REPLACE PROCEDURE AC_V2_ReciprocityTenantGroup_GetByTenantId(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT g.CompanyId, g.CreatedBy, g.CreatedDate, g.EventId, g.GroupName, g.ReciprocityId, g.Status, g.Sync_Type,
         t.tent_id AS TenantId, t.tent_name AS TenantName, t.tent_countryid AS CountryId, t.tent_stateid AS StateId,
         t.tent_cityid AS CityId, g.TZ_CreatedDate, g.TZ_UpdatedDate, g.UpdatedBy, g.UpdatedDate, g.SupportiveProductType
  FROM Ac_ReciprocityTenantGroup_Tenant me
  JOIN Ac_ReciprocityTenantGroup g ON g.ReciprocityId = me.ReciprocityId
  JOIN Ac_ReciprocityTenantGroup_Tenant gt ON gt.ReciprocityId = g.ReciprocityId
  JOIN Tenant t ON t.tent_id = gt.TenantId
  WHERE me.TenantId = p_Tenantid
  ORDER BY g.ReciprocityId, t.tent_id;
END //

-- ============================================================ procedures: schedule downloads
CREATE OR REPLACE PROCEDURE AC_V2_Schedule_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT XREF_ScheduleId, ScheduleId, HostUserId, PurposeId, PurposeName, StartDate, EndDate, IsSchedule, CreatedDate,
         UpdatedDate, CreatedBy, UpdatedBy, IsAllDay, Comments, CompanyId, IsMember, TenantId, TenantName, ParentId, guid,
         Title, CancellationReason, Roomid, RoomName, EventId, Sync_Type, MachineTime, ServerTime, TimeType,
         MachineTimeVerifiedby, VerifiedTime, VerifiedComments, RecordType, ClassStatus
  FROM Ac_Schedule
  WHERE TenantId = p_Tenantid
  ORDER BY XREF_ScheduleId;
END //

CREATE OR REPLACE PROCEDURE AC_V2_ScheduleXref_Members_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT x.ScheduleXref_MemberId, x.Xref_ScheduleId, x.ScheduleId, x.MemberId, x.StartDate, x.EndDate, x.PurposeId,
         x.PurposeName, x.TenantId, x.TenantName, x.StatusId, x.UpdatedBy, x.UpdatedDate, x.Reason, x.MemberProductInfoId,
         x.UnChargeablenoShow, x.Used, x.TotalUsed, x.TotalBooked, x.TotalNoShow, x.IsLatest, x.Sync_Type, x.MachineTime,
         x.ServerTime, x.TimeType, x.MachineTimeVerifiedby, x.VerifiedTime, x.VerifiedComments, s.RecordType, s.ClassStatus
  FROM Ac_ScheduleXref_Members x LEFT JOIN Ac_Schedule s ON s.XREF_ScheduleId = x.Xref_ScheduleId
  WHERE x.TenantId = p_Tenantid
  ORDER BY x.ScheduleXref_MemberId;
END //

CREATE OR REPLACE PROCEDURE AC_V2_ScheduleXref_Users_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT x.ScheduleXref_UserId, x.Xref_ScheduleId, x.ScheduleId, x.UserId, x.StartDate, x.EndDate, x.PurposeId,
         x.PurposeName, x.TenantId, x.TenantName, x.StatusId, x.UpdatedBy, x.UpdatedDate, x.Reason, x.Sync_Type,
         x.MachineTime, x.ServerTime, x.TimeType, x.MachineTimeVerifiedby, x.VerifiedTime, x.VerifiedComments,
         s.RecordType, s.ClassStatus
  FROM Ac_ScheduleXref_Users x LEFT JOIN Ac_Schedule s ON s.XREF_ScheduleId = x.Xref_ScheduleId
  WHERE x.TenantId = p_Tenantid
  ORDER BY x.ScheduleXref_UserId;
END //

CREATE OR REPLACE PROCEDURE AC_V2_Schedule_Purpose_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT CompanyId, CreatedBy, CreatedDate, DarkColor, EventId, LightColor, PurposeDescription, PurposeId, PurposeName,
         PurposeStatus, Sync_Type, UpdatedBy, UpdatedDate
  FROM Ac_Schedule_Purpose
  WHERE TenantId = p_Tenantid
  ORDER BY PurposeId;
END //

CREATE OR REPLACE PROCEDURE AC_V2_Schedule_Room_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT CreatedBy, CreatedDate, EventId, Id, RoomName, RoomValue, Sync_Type, TenantId, UpdatedBy, UpdatedDate
  FROM Ac_Schedule_Room
  WHERE TenantId = p_Tenantid
  ORDER BY Id;
END //

CREATE OR REPLACE PROCEDURE AC_V2_centralized_Schedule_Users_GetAll_Sync(IN p_Tenantid INT, IN p_MachineId INT)
BEGIN
  SELECT Can_Take_Appointment, EventId, Sync_Type, User_Department, User_Designation, User_Status, UserId, UserName,
         User_EmployeeEnrollmentKey, User_EmployeeEnrollmentKey_new
  FROM Ac_Schedule_Users
  WHERE TenantId = p_Tenantid
  ORDER BY UserId;
END //

-- ============================================================ procedures: ScheduleBLL (VelneVik ScheduleDAL), values bound by position
CREATE OR REPLACE PROCEDURE Schedule_Insert(IN p_ScheduleId BIGINT, IN p_HostUserId INT, IN p_PurposeId INT,
  IN p_PurposeName VARCHAR(200), IN p_StartDate DATETIME, IN p_EndDate DATETIME, IN p_IsSchedule TINYINT, IN p_Comments VARCHAR(1000),
  IN p_CompanyId INT, IN p_IsMember TINYINT, IN p_TenantId INT, IN p_TenantName VARCHAR(200), IN p_TrackMode VARCHAR(50),
  IN p_MachineId VARCHAR(50), IN p_RoomId INT, IN p_RoomName VARCHAR(200), IN p_CreatedBy INT, IN p_CreatedDate DATETIME,
  IN p_UpdatedBy INT, IN p_UpdatedDate DATETIME, IN p_MachineTime DATETIME, IN p_ServerTime DATETIME, IN p_TimeType VARCHAR(50),
  IN p_MachineTimeVerifiedBy INT, IN p_VerifiedTime DATETIME, IN p_VerifiedComments VARCHAR(500), IN p_ClassSubtype VARCHAR(100),
  IN p_ClassSubId INT, IN p_Description VARCHAR(1000), IN p_vGuid VARCHAR(100), IN p_MAXCapacity SMALLINT, IN p_MAXWaitList SMALLINT,
  IN p_RecordType VARCHAR(50), IN p_IsRecurring TINYINT, IN p_SessionNature VARCHAR(50), IN p_ClassStatus VARCHAR(50))
BEGIN
  INSERT INTO Ac_Schedule (ScheduleId, HostUserId, PurposeId, PurposeName, StartDate, EndDate, IsSchedule, Comments, CompanyId,
    IsMember, TenantId, TenantName, TrackMode, MachineId, Roomid, RoomName, CreatedBy, CreatedDate, UpdatedBy, UpdatedDate,
    MachineTime, ServerTime, TimeType, MachineTimeVerifiedby, VerifiedTime, VerifiedComments, ClassSubtype, ClassSubId,
    Description, vGuid, MAXCapacity, MAXWaitList, RecordType, IsRecurring, SessionNature, ClassStatus)
  VALUES (IF(p_ScheduleId > 0, p_ScheduleId, NULL), p_HostUserId, p_PurposeId, p_PurposeName, p_StartDate, p_EndDate, p_IsSchedule,
    p_Comments, p_CompanyId, p_IsMember, p_TenantId, p_TenantName, p_TrackMode, p_MachineId, p_RoomId, p_RoomName, p_CreatedBy,
    p_CreatedDate, p_UpdatedBy, p_UpdatedDate, p_MachineTime, p_ServerTime, p_TimeType, p_MachineTimeVerifiedBy, p_VerifiedTime,
    p_VerifiedComments, p_ClassSubtype, p_ClassSubId, p_Description, p_vGuid, p_MAXCapacity, p_MAXWaitList, p_RecordType,
    p_IsRecurring, p_SessionNature, p_ClassStatus);
  -- a new appointment is its own series
  UPDATE Ac_Schedule SET ScheduleId = XREF_ScheduleId WHERE XREF_ScheduleId = LAST_INSERT_ID() AND ScheduleId IS NULL;
  SELECT ScheduleId, XREF_ScheduleId FROM Ac_Schedule WHERE XREF_ScheduleId = LAST_INSERT_ID();
END //

CREATE OR REPLACE PROCEDURE Schedule_Update(IN p_XREF_ScheduleId BIGINT, IN p_ScheduleId BIGINT, IN p_HostUserId INT,
  IN p_PurposeId INT, IN p_PurposeName VARCHAR(200), IN p_StartDate DATETIME, IN p_EndDate DATETIME, IN p_IsSchedule TINYINT,
  IN p_IsAllDay TINYINT, IN p_guid VARCHAR(100), IN p_Title VARCHAR(200), IN p_CancellationReason VARCHAR(500),
  IN p_Comments VARCHAR(1000), IN p_CompanyId INT, IN p_IsMember TINYINT, IN p_TenantId INT, IN p_TenantName VARCHAR(200),
  IN p_TrackMode VARCHAR(50), IN p_MachineId VARCHAR(50), IN p_RoomId INT, IN p_RoomName VARCHAR(200), IN p_UpdatedBy INT,
  IN p_UpdatedDate DATETIME, IN p_MachineTime DATETIME, IN p_ServerTime DATETIME, IN p_TimeType VARCHAR(50),
  IN p_MachineTimeVerifiedBy INT, IN p_VerifiedTime DATETIME, IN p_VerifiedComments VARCHAR(500), IN p_ClassSubtype VARCHAR(100),
  IN p_ClassSubId INT, IN p_Description VARCHAR(1000), IN p_vGuid VARCHAR(100), IN p_MAXCapacity SMALLINT, IN p_MAXWaitList SMALLINT,
  IN p_RecordType VARCHAR(50), IN p_IsRecurring TINYINT, IN p_SessionNature VARCHAR(50), IN p_ClassStatus VARCHAR(50))
BEGIN
  UPDATE Ac_Schedule SET ScheduleId = p_ScheduleId, HostUserId = p_HostUserId, PurposeId = p_PurposeId, PurposeName = p_PurposeName,
    StartDate = p_StartDate, EndDate = p_EndDate, IsSchedule = p_IsSchedule, IsAllDay = p_IsAllDay, guid = p_guid, Title = p_Title,
    CancellationReason = p_CancellationReason, Comments = p_Comments, CompanyId = p_CompanyId, IsMember = p_IsMember,
    TenantId = p_TenantId, TenantName = p_TenantName, TrackMode = p_TrackMode, MachineId = p_MachineId, Roomid = p_RoomId,
    RoomName = p_RoomName, UpdatedBy = p_UpdatedBy, UpdatedDate = p_UpdatedDate, MachineTime = p_MachineTime,
    ServerTime = p_ServerTime, TimeType = p_TimeType, MachineTimeVerifiedby = p_MachineTimeVerifiedBy, VerifiedTime = p_VerifiedTime,
    VerifiedComments = p_VerifiedComments, ClassSubtype = p_ClassSubtype, ClassSubId = p_ClassSubId, Description = p_Description,
    vGuid = p_vGuid, MAXCapacity = p_MAXCapacity, MAXWaitList = p_MAXWaitList, RecordType = p_RecordType,
    IsRecurring = p_IsRecurring, SessionNature = p_SessionNature, ClassStatus = p_ClassStatus
  WHERE XREF_ScheduleId = p_XREF_ScheduleId;
END //

CREATE OR REPLACE PROCEDURE ScheduleXref_Users_Insert(IN p_Xref_ScheduleId BIGINT, IN p_ScheduleId BIGINT, IN p_UserId BIGINT,
  IN p_StatusId TINYINT, IN p_PurposeId INT, IN p_PurposeName VARCHAR(200), IN p_TenantId INT, IN p_TenantName VARCHAR(200),
  IN p_StartDate DATETIME, IN p_EndDate DATETIME, IN p_UpdatedBy INT, IN p_UpdatedDate DATETIME, IN p_MachineTime DATETIME,
  IN p_ServerTime DATETIME, IN p_TimeType VARCHAR(50), IN p_MachineTimeVerifiedBy INT, IN p_VerifiedTime DATETIME,
  IN p_VerifiedComments VARCHAR(500), IN p_vGuid VARCHAR(100))
BEGIN
  INSERT INTO Ac_ScheduleXref_Users (Xref_ScheduleId, ScheduleId, UserId, StatusId, PurposeId, PurposeName, TenantId, TenantName,
    StartDate, EndDate, UpdatedBy, UpdatedDate, MachineTime, ServerTime, TimeType, MachineTimeVerifiedby, VerifiedTime,
    VerifiedComments, vGuid)
  VALUES (p_Xref_ScheduleId, p_ScheduleId, p_UserId, p_StatusId, p_PurposeId, p_PurposeName, p_TenantId, p_TenantName,
    p_StartDate, p_EndDate, p_UpdatedBy, p_UpdatedDate, p_MachineTime, p_ServerTime, p_TimeType, p_MachineTimeVerifiedBy,
    p_VerifiedTime, p_VerifiedComments, p_vGuid);
END //

CREATE OR REPLACE PROCEDURE ScheduleXref_Users_Update(IN p_Xref_ScheduleId BIGINT, IN p_ScheduleId BIGINT, IN p_UserId BIGINT,
  IN p_StatusId TINYINT, IN p_PurposeId INT, IN p_PurposeName VARCHAR(200), IN p_TenantId INT, IN p_TenantName VARCHAR(200),
  IN p_StartDate DATETIME, IN p_EndDate DATETIME, IN p_UpdatedBy INT, IN p_UpdatedDate DATETIME, IN p_MachineTime DATETIME,
  IN p_ServerTime DATETIME, IN p_TimeType VARCHAR(50), IN p_MachineTimeVerifiedBy INT, IN p_VerifiedTime DATETIME,
  IN p_VerifiedComments VARCHAR(500), IN p_vGuid VARCHAR(100))
BEGIN
  UPDATE Ac_ScheduleXref_Users SET ScheduleId = p_ScheduleId, StatusId = p_StatusId, PurposeId = p_PurposeId,
    PurposeName = p_PurposeName, TenantId = p_TenantId, TenantName = p_TenantName, StartDate = p_StartDate, EndDate = p_EndDate,
    UpdatedBy = p_UpdatedBy, UpdatedDate = p_UpdatedDate, MachineTime = p_MachineTime, ServerTime = p_ServerTime,
    TimeType = p_TimeType, MachineTimeVerifiedby = p_MachineTimeVerifiedBy, VerifiedTime = p_VerifiedTime,
    VerifiedComments = p_VerifiedComments, vGuid = p_vGuid
  WHERE Xref_ScheduleId = p_Xref_ScheduleId AND UserId = p_UserId;
END //

CREATE OR REPLACE PROCEDURE ScheduleXref_Members_Insert(IN p_Xref_ScheduleId BIGINT, IN p_ScheduleId BIGINT, IN p_MemberId INT,
  IN p_StatusId TINYINT, IN p_PurposeId INT, IN p_PurposeName VARCHAR(200), IN p_TenantId INT, IN p_TenantName VARCHAR(200),
  IN p_TrackMode VARCHAR(50), IN p_MachineId VARCHAR(50), IN p_StartDate DATETIME, IN p_EndDate DATETIME, IN p_UpdatedBy INT,
  IN p_UpdatedDate DATETIME, IN p_Reason VARCHAR(500), IN p_MachineTime DATETIME, IN p_ServerTime DATETIME, IN p_TimeType VARCHAR(50),
  IN p_MachineTimeVerifiedBy INT, IN p_VerifiedTime DATETIME, IN p_VerifiedComments VARCHAR(500), IN p_vGuid VARCHAR(100),
  IN p_MemberProductInfoId INT, IN p_UnChargeablenoShow SMALLINT, IN p_Used TINYINT, IN p_TotalUsed SMALLINT,
  IN p_TotalBooked SMALLINT, IN p_TotalNoShow SMALLINT, IN p_IsLatest TINYINT)
BEGIN
  INSERT INTO Ac_ScheduleXref_Members (Xref_ScheduleId, ScheduleId, MemberId, StatusId, PurposeId, PurposeName, TenantId,
    TenantName, TrackMode, MachineId, StartDate, EndDate, UpdatedBy, UpdatedDate, Reason, MachineTime, ServerTime, TimeType,
    MachineTimeVerifiedby, VerifiedTime, VerifiedComments, vGuid, MemberProductInfoId, UnChargeablenoShow, Used, TotalUsed,
    TotalBooked, TotalNoShow, IsLatest)
  VALUES (p_Xref_ScheduleId, p_ScheduleId, p_MemberId, p_StatusId, p_PurposeId, p_PurposeName, p_TenantId, p_TenantName,
    p_TrackMode, p_MachineId, p_StartDate, p_EndDate, p_UpdatedBy, p_UpdatedDate, p_Reason, p_MachineTime, p_ServerTime,
    p_TimeType, p_MachineTimeVerifiedBy, p_VerifiedTime, p_VerifiedComments, p_vGuid, p_MemberProductInfoId,
    p_UnChargeablenoShow, p_Used, p_TotalUsed, p_TotalBooked, p_TotalNoShow, p_IsLatest);
END //

CREATE OR REPLACE PROCEDURE ScheduleXref_Members_Update(IN p_Xref_ScheduleId BIGINT, IN p_ScheduleId BIGINT, IN p_MemberId INT,
  IN p_StatusId TINYINT, IN p_PurposeId INT, IN p_PurposeName VARCHAR(200), IN p_TenantId INT, IN p_TenantName VARCHAR(200),
  IN p_TrackMode VARCHAR(50), IN p_MachineId VARCHAR(50), IN p_StartDate DATETIME, IN p_EndDate DATETIME, IN p_UpdatedBy INT,
  IN p_UpdatedDate DATETIME, IN p_Reason VARCHAR(500), IN p_MachineTime DATETIME, IN p_ServerTime DATETIME, IN p_TimeType VARCHAR(50),
  IN p_MachineTimeVerifiedBy INT, IN p_VerifiedTime DATETIME, IN p_VerifiedComments VARCHAR(500), IN p_vGuid VARCHAR(100),
  IN p_MemberProductInfoId INT, IN p_UnChargeablenoShow SMALLINT, IN p_Used TINYINT, IN p_TotalUsed SMALLINT,
  IN p_TotalBooked SMALLINT, IN p_TotalNoShow SMALLINT, IN p_IsLatest TINYINT)
BEGIN
  UPDATE Ac_ScheduleXref_Members SET ScheduleId = p_ScheduleId, StatusId = p_StatusId, PurposeId = p_PurposeId,
    PurposeName = p_PurposeName, TenantId = p_TenantId, TenantName = p_TenantName, TrackMode = p_TrackMode, MachineId = p_MachineId,
    StartDate = p_StartDate, EndDate = p_EndDate, UpdatedBy = p_UpdatedBy, UpdatedDate = p_UpdatedDate, Reason = p_Reason,
    MachineTime = p_MachineTime, ServerTime = p_ServerTime, TimeType = p_TimeType, MachineTimeVerifiedby = p_MachineTimeVerifiedBy,
    VerifiedTime = p_VerifiedTime, VerifiedComments = p_VerifiedComments, vGuid = p_vGuid,
    MemberProductInfoId = p_MemberProductInfoId, UnChargeablenoShow = p_UnChargeablenoShow, Used = p_Used,
    TotalUsed = p_TotalUsed, TotalBooked = p_TotalBooked, TotalNoShow = p_TotalNoShow, IsLatest = p_IsLatest
  WHERE Xref_ScheduleId = p_Xref_ScheduleId AND MemberId = p_MemberId;
END //

CREATE OR REPLACE PROCEDURE Schedule_GetByXREF_ScheduleId(IN p_XREF_ScheduleId BIGINT)
BEGIN
  SELECT s.ScheduleId, s.XREF_ScheduleId, s.HostUserId, s.PurposeId, s.PurposeName, s.StartDate, s.EndDate,
         t.tent_timezone AS TimeZone, s.IsMember, s.TenantId, s.TenantName, s.vGuid, s.MAXCapacity, s.MAXWaitList,
         s.RecordType, s.SessionNature, s.ClassStatus
  FROM Ac_Schedule s LEFT JOIN Tenant t ON t.tent_id = s.TenantId
  WHERE s.XREF_ScheduleId = p_XREF_ScheduleId;
  SELECT Xref_ScheduleId, ScheduleId, UserId, StatusId FROM Ac_ScheduleXref_Users
  WHERE Xref_ScheduleId = p_XREF_ScheduleId ORDER BY ScheduleXref_UserId;
  SELECT Xref_ScheduleId, ScheduleId, MemberId, StatusId FROM Ac_ScheduleXref_Members
  WHERE Xref_ScheduleId = p_XREF_ScheduleId ORDER BY ScheduleXref_MemberId;
END //

-- The member's base membership usable for the schedule: same tenant, valid on the schedule's date. No row: none usable.
CREATE OR REPLACE PROCEDURE Proc_Schedule_BaseMembership(IN p_Xref_ScheduleId BIGINT, IN p_MemberId INT)
BEGIN
  SELECT b.MemberProductInfoId, b.UnChargeablenoShow, b.Used, b.TotalUsed, b.TotalNoShow, b.TotalBooked
  FROM Ac_Schedule s
  JOIN Ac_Schedule_BaseMembership b ON b.TenantId = s.TenantId AND b.MemberId = p_MemberId
   AND DATE(s.StartDate) BETWEEN b.ValidFrom AND b.ValidTo
  WHERE s.XREF_ScheduleId = p_Xref_ScheduleId
  ORDER BY b.ValidTo
  LIMIT 1;
END //

CREATE OR REPLACE PROCEDURE Schedule_MemberAppointmentStatus_Update(IN p_MemberId INT, IN p_XREF_ScheduleId BIGINT,
  IN p_OldStatusId TINYINT, IN p_NewStatusId TINYINT, IN p_Reason VARCHAR(500), IN p_IsCharged TINYINT, IN p_TenantId INT,
  IN p_LoggedInUser INT, IN p_LoggedInUserName VARCHAR(200), IN p_TrackMode VARCHAR(50), IN p_MachineId VARCHAR(50),
  IN p_MachineTime DATETIME, IN p_ServerTime DATETIME, IN p_TimeType VARCHAR(50), IN p_MachineTimeVerifiedBy INT,
  IN p_VerifiedTime DATETIME, IN p_VerifiedComments VARCHAR(500))
BEGIN
  UPDATE Ac_ScheduleXref_Members SET StatusId = p_NewStatusId, Reason = p_Reason, UpdatedBy = p_LoggedInUser
  WHERE Xref_ScheduleId = p_XREF_ScheduleId AND MemberId = p_MemberId;
  SELECT ROW_COUNT();
END //

CREATE OR REPLACE PROCEDURE Class_Status_Update(IN p_MemberId INT, IN p_XREF_ScheduleId BIGINT, IN p_OldStatusId TINYINT,
  IN p_NewStatusId TINYINT, IN p_Reason VARCHAR(500), IN p_IsCharged TINYINT, IN p_TenantId INT, IN p_LoggedInUser INT,
  IN p_LoggedInUserName VARCHAR(200), IN p_TrackMode VARCHAR(50), IN p_MachineId VARCHAR(50))
BEGIN
  UPDATE Ac_ScheduleXref_Members SET StatusId = p_NewStatusId, Reason = p_Reason, UpdatedBy = p_LoggedInUser
  WHERE Xref_ScheduleId = p_XREF_ScheduleId AND MemberId = p_MemberId;
  SELECT ROW_COUNT();
END //

-- ============================================================ procedures: JSON uploads (AccessControlSQL), one array argument
-- Bookings of existing schedules; a row is (Xref_ScheduleId, MemberId). Null rows (empty list) store nothing.
CREATE OR REPLACE PROCEDURE Ac_V2_SchedulXref_Members_Merge(IN p_json LONGTEXT)
BEGIN
  DECLARE v_count INT;
  SELECT COUNT(*) INTO v_count FROM JSON_TABLE(p_json, '$[*]' COLUMNS (MemberId INT PATH '$.MemberId')) j
  WHERE j.MemberId IS NOT NULL;
  INSERT INTO Ac_ScheduleXref_Members (Xref_ScheduleId, ScheduleId, MemberId, StartDate, EndDate, PurposeId, PurposeName, TenantId,
    TenantName, StatusId, UpdatedBy, UpdatedDate, Reason, MemberProductInfoId, UnChargeablenoShow, Used, TotalUsed, TotalBooked,
    TotalNoShow, IsLatest)
  SELECT j.Xref_ScheduleId, j.ScheduleId, j.MemberId, j.StartDate, j.EndDate, j.PurposeId, j.PurposeName, j.TenantID, j.TenantName,
    j.StatusId, j.UpdatedBy, j.UpdatedDate, j.Reason, j.MemberProductInfoId, j.UnChargeableNoShow, j.Used, j.TotalUsed,
    j.TotalBooked, j.TotalNoShow, j.IsLatest
  FROM JSON_TABLE(p_json, '$[*]' COLUMNS (
    Xref_ScheduleId BIGINT PATH '$.Xref_ScheduleId', ScheduleId BIGINT PATH '$.ScheduleId', MemberId INT PATH '$.MemberId',
    StartDate DATETIME PATH '$.StartDate', EndDate DATETIME PATH '$.EndDate', PurposeId INT PATH '$.PurposeId',
    PurposeName VARCHAR(200) PATH '$.PurposeName', TenantID INT PATH '$.TenantID', TenantName VARCHAR(200) PATH '$.TenantName',
    StatusId TINYINT PATH '$.StatusId', UpdatedBy INT PATH '$.UpdatedBy', UpdatedDate DATETIME PATH '$.UpdatedDate',
    Reason VARCHAR(500) PATH '$.Reason', MemberProductInfoId INT PATH '$.MemberProductInfoId',
    UnChargeableNoShow SMALLINT PATH '$.UnChargeableNoShow', Used TINYINT PATH '$.Used', TotalUsed SMALLINT PATH '$.TotalUsed',
    TotalBooked SMALLINT PATH '$.TotalBooked', TotalNoShow SMALLINT PATH '$.TotalNoShow', IsLatest TINYINT PATH '$.IsLatest')) j
  WHERE j.Xref_ScheduleId IS NOT NULL AND j.MemberId IS NOT NULL
  ON DUPLICATE KEY UPDATE ScheduleId = VALUES(ScheduleId), StartDate = VALUES(StartDate), EndDate = VALUES(EndDate),
    PurposeId = VALUES(PurposeId), PurposeName = VALUES(PurposeName), TenantId = VALUES(TenantId), TenantName = VALUES(TenantName),
    StatusId = VALUES(StatusId), UpdatedBy = VALUES(UpdatedBy), UpdatedDate = VALUES(UpdatedDate), Reason = VALUES(Reason),
    MemberProductInfoId = VALUES(MemberProductInfoId), UnChargeablenoShow = VALUES(UnChargeablenoShow), Used = VALUES(Used),
    TotalUsed = VALUES(TotalUsed), TotalBooked = VALUES(TotalBooked), TotalNoShow = VALUES(TotalNoShow), IsLatest = VALUES(IsLatest);
  SELECT v_count;
END //

-- Staff bookings of existing schedules; a row is (Xref_ScheduleId, UserId).
CREATE OR REPLACE PROCEDURE Ac_V2_ScheduleXref_Users_Merge(IN p_json LONGTEXT)
BEGIN
  DECLARE v_count INT;
  SELECT COUNT(*) INTO v_count FROM JSON_TABLE(p_json, '$[*]' COLUMNS (UserId BIGINT PATH '$.UserId')) j
  WHERE j.UserId IS NOT NULL;
  INSERT INTO Ac_ScheduleXref_Users (Xref_ScheduleId, ScheduleId, UserId, StartDate, EndDate, PurposeId, PurposeName, TenantId,
    TenantName, IsSchedule, StatusId, UpdatedBy, UpdatedDate, Reason)
  SELECT j.Xref_ScheduleId, j.ScheduleId, j.UserId, j.StartDate, j.EndDate, j.PurposeId, j.PurposeName, j.TenantID, j.TenantName,
    j.IsSchedule, j.StatusID, j.UpdatedBy, j.UpdatedDate, j.Reason
  FROM JSON_TABLE(p_json, '$[*]' COLUMNS (
    Xref_ScheduleId BIGINT PATH '$.Xref_ScheduleId', ScheduleId BIGINT PATH '$.ScheduleId', UserId BIGINT PATH '$.UserId',
    StartDate DATETIME PATH '$.StartDate', EndDate DATETIME PATH '$.EndDate', PurposeId INT PATH '$.PurposeId',
    PurposeName VARCHAR(200) PATH '$.PurposeName', TenantID INT PATH '$.TenantID', TenantName VARCHAR(200) PATH '$.TenantName',
    IsSchedule TINYINT PATH '$.IsSchedule', StatusID TINYINT PATH '$.StatusID', UpdatedBy INT PATH '$.UpdatedBy',
    UpdatedDate DATETIME PATH '$.UpdatedDate', Reason VARCHAR(500) PATH '$.Reason')) j
  WHERE j.Xref_ScheduleId IS NOT NULL AND j.UserId IS NOT NULL
  ON DUPLICATE KEY UPDATE ScheduleId = VALUES(ScheduleId), StartDate = VALUES(StartDate), EndDate = VALUES(EndDate),
    PurposeId = VALUES(PurposeId), PurposeName = VALUES(PurposeName), TenantId = VALUES(TenantId), TenantName = VALUES(TenantName),
    IsSchedule = VALUES(IsSchedule), StatusId = VALUES(StatusId), UpdatedBy = VALUES(UpdatedBy), UpdatedDate = VALUES(UpdatedDate),
    Reason = VALUES(Reason);
  SELECT v_count;
END //

-- Schedules made on a machine while offline: XREF_ScheduleId 0 is a new one (kept with the machine's ClientXref_ScheduleId), else an update.
CREATE OR REPLACE PROCEDURE Ac_V2_Schedule_Offline_Merge(IN p_json LONGTEXT)
BEGIN
  DECLARE v_count INT;
  DECLARE v_tenant INT;
  SELECT COUNT(*), MAX(j.TenantId) INTO v_count, v_tenant FROM JSON_TABLE(p_json, '$[*]' COLUMNS (TenantId INT PATH '$.TenantId')) j
  WHERE j.TenantId IS NOT NULL;
  INSERT INTO Ac_Schedule (XREF_ScheduleId, ScheduleId, ClientXref_ScheduleId, HostUserId, PurposeId, PurposeName, StartDate,
    EndDate, IsSchedule, CreatedDate, UpdatedDate, CreatedBy, UpdatedBy, IsAllDay, Comments, CompanyId, IsMember, TenantId,
    TenantName, ParentId, guid, Title, CancellationReason, Roomid, RoomName, EventId, TrackMode, MachineTime, ServerTime, TimeType,
    MachineTimeVerifiedby, VerifiedTime, VerifiedComments, ClassSubtype, ClassSubId, Description, vGuid, MAXCapacity, MAXWaitList,
    RecordType, IsRecurring, SessionNature, ClassStatus, MachineId)
  SELECT IF(j.XREF_ScheduleId > 0, j.XREF_ScheduleId, NULL), IF(j.ScheduleId > 0, j.ScheduleId, NULL), j.ClientXref_ScheduleId,
    j.HostUserId, j.PurposeId, j.PurposeName, j.StartDate, j.EndDate, j.IsSchedule, j.CreatedDate, j.UpdatedDate, j.CreatedBy,
    j.UpdatedBy, j.IsAllDay, j.Comments, j.CompanyId, j.IsMember, j.TenantId, j.TenantName, j.ParentId, j.guid, j.Title,
    j.CancellationReason, j.Roomid, j.RoomName, j.EVENTID, j.TrackMode, j.MachineTime, j.ServerTime, j.TimeType,
    j.MachineTimeVerifiedby, j.VerifiedTime, j.VerifiedComments, j.ClassSubtype, j.ClassSubId, j.Description, j.vGuid,
    j.MAXCapacity, j.MAXWaitList, j.RecordType, j.IsRecurring, j.SessionNature, j.ClassStatus, j.MachineId
  FROM JSON_TABLE(p_json, '$[*]' COLUMNS (
    ClientXref_ScheduleId BIGINT PATH '$.ClientXref_ScheduleId', XREF_ScheduleId BIGINT PATH '$.XREF_ScheduleId',
    ScheduleId BIGINT PATH '$.ScheduleId', HostUserId INT PATH '$.HostUserId', PurposeId INT PATH '$.PurposeId',
    PurposeName VARCHAR(200) PATH '$.PurposeName', StartDate DATETIME PATH '$.StartDate', EndDate DATETIME PATH '$.EndDate',
    IsSchedule TINYINT PATH '$.IsSchedule', CreatedDate DATETIME PATH '$.CreatedDate', UpdatedDate DATETIME PATH '$.UpdatedDate',
    CreatedBy INT PATH '$.CreatedBy', UpdatedBy INT PATH '$.UpdatedBy', IsAllDay TINYINT PATH '$.IsAllDay',
    Comments VARCHAR(1000) PATH '$.Comments', CompanyId INT PATH '$.CompanyId', IsMember TINYINT PATH '$.IsMember',
    TenantId INT PATH '$.TenantId', TenantName VARCHAR(200) PATH '$.TenantName', ParentId BIGINT PATH '$.ParentId',
    guid VARCHAR(100) PATH '$.guid', Title VARCHAR(200) PATH '$.Title', CancellationReason VARCHAR(500) PATH '$.CancellationReason',
    Roomid INT PATH '$.Roomid', RoomName VARCHAR(200) PATH '$.RoomName', EVENTID BIGINT PATH '$.EVENTID',
    TrackMode VARCHAR(50) PATH '$.TrackMode', MachineTime DATETIME PATH '$.MachineTime', ServerTime DATETIME PATH '$.ServerTime',
    TimeType VARCHAR(50) PATH '$.TimeType', MachineTimeVerifiedby INT PATH '$.MachineTimeVerifiedby',
    VerifiedTime DATETIME PATH '$.VerifiedTime', VerifiedComments VARCHAR(500) PATH '$.VerifiedComments',
    ClassSubtype VARCHAR(100) PATH '$.ClassSubtype', ClassSubId INT PATH '$.ClassSubId', Description VARCHAR(1000) PATH '$.Description',
    vGuid VARCHAR(100) PATH '$.vGuid', MAXCapacity SMALLINT PATH '$.MAXCapacity', MAXWaitList SMALLINT PATH '$.MAXWaitList',
    RecordType VARCHAR(50) PATH '$.RecordType', IsRecurring TINYINT PATH '$.IsRecurring', SessionNature VARCHAR(50) PATH '$.SessionNature',
    ClassStatus VARCHAR(50) PATH '$.ClassStatus', MachineId VARCHAR(50) PATH '$.MachineId')) j
  WHERE j.TenantId IS NOT NULL
  ON DUPLICATE KEY UPDATE HostUserId = VALUES(HostUserId), PurposeId = VALUES(PurposeId), PurposeName = VALUES(PurposeName),
    StartDate = VALUES(StartDate), EndDate = VALUES(EndDate), IsSchedule = VALUES(IsSchedule), UpdatedDate = VALUES(UpdatedDate),
    UpdatedBy = VALUES(UpdatedBy), IsAllDay = VALUES(IsAllDay), Comments = VALUES(Comments), IsMember = VALUES(IsMember),
    Title = VALUES(Title), CancellationReason = VALUES(CancellationReason), Roomid = VALUES(Roomid), RoomName = VALUES(RoomName),
    EventId = VALUES(EventId), TrackMode = VALUES(TrackMode), MachineTime = VALUES(MachineTime), ServerTime = VALUES(ServerTime),
    TimeType = VALUES(TimeType), MachineTimeVerifiedby = VALUES(MachineTimeVerifiedby), VerifiedTime = VALUES(VerifiedTime),
    VerifiedComments = VALUES(VerifiedComments), ClassStatus = VALUES(ClassStatus);
  -- new ones are their own series
  UPDATE Ac_Schedule SET ScheduleId = XREF_ScheduleId WHERE TenantId = v_tenant AND ScheduleId IS NULL;
  SELECT v_count;
END //

-- Member bookings made offline; Xref_ScheduleId 0 means the schedule made offline with the same ClientXref_ScheduleId on that machine.
CREATE OR REPLACE PROCEDURE Ac_V2_SchedulXref_Members_Offline_Merge(IN p_json LONGTEXT)
BEGIN
  DECLARE v_count INT;
  SELECT COUNT(*) INTO v_count FROM JSON_TABLE(p_json, '$[*]' COLUMNS (MemberId INT PATH '$.MemberId')) j
  WHERE j.MemberId IS NOT NULL;
  INSERT INTO Ac_ScheduleXref_Members (Xref_ScheduleId, ScheduleId, MemberId, StartDate, EndDate, PurposeId, PurposeName, TenantId,
    TenantName, StatusId, UpdatedBy, UpdatedDate, Reason, MachineId, MemberProductInfoId, UnChargeablenoShow, Used, TotalUsed,
    TotalBooked, TotalNoShow, IsLatest, MachineTime, ServerTime, TimeType, MachineTimeVerifiedby, VerifiedTime, VerifiedComments,
    ClientXref_ScheduleId)
  SELECT s.XREF_ScheduleId, s.ScheduleId, j.MemberId, j.StartDate, j.EndDate, j.PurposeId, j.PurposeName, j.TenantID, j.TenantName,
    j.StatusID, j.UpdatedBy, j.UpdatedDate, j.Reason, j.MachineId, j.MemberProductInfoId, j.UnChargeablenoShow, j.Used, j.TotalUsed,
    j.TotalBooked, j.TotalNoShow, j.IsLatest, j.MachineTime, j.ServerTime, j.TimeType, j.MachineTimeVerifiedby, j.VerifiedTime,
    j.VerifiedComments, j.ClientXref_ScheduleId
  FROM JSON_TABLE(p_json, '$[*]' COLUMNS (
    Xref_ScheduleId BIGINT PATH '$.Xref_ScheduleId', MemberId INT PATH '$.MemberId', StartDate DATETIME PATH '$.StartDate',
    EndDate DATETIME PATH '$.EndDate', PurposeId INT PATH '$.PurposeId', PurposeName VARCHAR(200) PATH '$.PurposeName',
    TenantID INT PATH '$.TenantID', TenantName VARCHAR(200) PATH '$.TenantName', StatusID TINYINT PATH '$.StatusID',
    UpdatedBy INT PATH '$.UpdatedBy', UpdatedDate DATETIME PATH '$.UpdatedDate', Reason VARCHAR(500) PATH '$.Reason',
    MachineId VARCHAR(50) PATH '$.MachineId', MemberProductInfoId INT PATH '$.MemberProductInfoId',
    UnChargeablenoShow SMALLINT PATH '$.UnChargeablenoShow', Used TINYINT PATH '$.Used', TotalUsed SMALLINT PATH '$.TotalUsed',
    TotalBooked SMALLINT PATH '$.TotalBooked', TotalNoShow SMALLINT PATH '$.TotalNoShow', IsLatest TINYINT PATH '$.IsLatest',
    MachineTime DATETIME PATH '$.MachineTime', ServerTime DATETIME PATH '$.ServerTime', TimeType VARCHAR(50) PATH '$.TimeType',
    MachineTimeVerifiedby INT PATH '$.MachineTimeVerifiedby', VerifiedTime DATETIME PATH '$.VerifiedTime',
    VerifiedComments VARCHAR(500) PATH '$.VerifiedComments', ClientXref_ScheduleId BIGINT PATH '$.ClientXref_ScheduleId')) j
  JOIN Ac_Schedule s ON s.XREF_ScheduleId = IF(j.Xref_ScheduleId > 0, j.Xref_ScheduleId,
    (SELECT MAX(c.XREF_ScheduleId) FROM Ac_Schedule c WHERE c.TenantId = j.TenantID AND c.MachineId <=> j.MachineId
     AND c.ClientXref_ScheduleId = j.ClientXref_ScheduleId))
  WHERE j.MemberId IS NOT NULL
  ON DUPLICATE KEY UPDATE StartDate = VALUES(StartDate), EndDate = VALUES(EndDate), StatusId = VALUES(StatusId),
    UpdatedBy = VALUES(UpdatedBy), UpdatedDate = VALUES(UpdatedDate), Reason = VALUES(Reason), MachineId = VALUES(MachineId),
    MemberProductInfoId = VALUES(MemberProductInfoId), UnChargeablenoShow = VALUES(UnChargeablenoShow), Used = VALUES(Used),
    TotalUsed = VALUES(TotalUsed), TotalBooked = VALUES(TotalBooked), TotalNoShow = VALUES(TotalNoShow), IsLatest = VALUES(IsLatest),
    MachineTime = VALUES(MachineTime), ServerTime = VALUES(ServerTime), TimeType = VALUES(TimeType),
    MachineTimeVerifiedby = VALUES(MachineTimeVerifiedby), VerifiedTime = VALUES(VerifiedTime), VerifiedComments = VALUES(VerifiedComments);
  SELECT v_count;
END //

-- Staff bookings made offline; linked to their schedule as the member bookings are.
CREATE OR REPLACE PROCEDURE Ac_V2_ScheduleXref_Users_Offline_Merge(IN p_json LONGTEXT)
BEGIN
  DECLARE v_count INT;
  SELECT COUNT(*) INTO v_count FROM JSON_TABLE(p_json, '$[*]' COLUMNS (UserId BIGINT PATH '$.UserId')) j
  WHERE j.UserId IS NOT NULL;
  INSERT INTO Ac_ScheduleXref_Users (Xref_ScheduleId, ScheduleId, UserId, StartDate, EndDate, PurposeId, PurposeName, TenantId,
    TenantName, StatusId, UpdatedBy, UpdatedDate, Reason, MachineId, MachineTime, ServerTime, TimeType, MachineTimeVerifiedby,
    VerifiedTime, VerifiedComments, vGuid, ClientXref_ScheduleId)
  SELECT s.XREF_ScheduleId, s.ScheduleId, j.UserId, j.StartDate, j.EndDate, j.PurposeId, j.PurposeName, j.TenantID, j.TenantName,
    j.StatusId, j.UpdatedBy, j.UpdatedDate, j.Reason, j.MachineId, j.MachineTime, j.ServerTime, j.TimeType, j.MachineTimeVerifiedby,
    j.VerifiedTime, j.VerifiedComments, j.vGuid, j.ClientXref_ScheduleId
  FROM JSON_TABLE(p_json, '$[*]' COLUMNS (
    Xref_ScheduleId BIGINT PATH '$.Xref_ScheduleId', UserId BIGINT PATH '$.UserId', StartDate DATETIME PATH '$.StartDate',
    EndDate DATETIME PATH '$.EndDate', PurposeId INT PATH '$.PurposeId', PurposeName VARCHAR(200) PATH '$.PurposeName',
    TenantID INT PATH '$.TenantID', TenantName VARCHAR(200) PATH '$.TenantName', StatusId TINYINT PATH '$.StatusId',
    UpdatedBy INT PATH '$.UpdatedBy', UpdatedDate DATETIME PATH '$.UpdatedDate', Reason VARCHAR(500) PATH '$.Reason',
    MachineId VARCHAR(50) PATH '$.MachineId', MachineTime DATETIME PATH '$.MachineTime', ServerTime DATETIME PATH '$.ServerTime',
    TimeType VARCHAR(50) PATH '$.TimeType', MachineTimeVerifiedby INT PATH '$.MachineTimeVerifiedby',
    VerifiedTime DATETIME PATH '$.VerifiedTime', VerifiedComments VARCHAR(500) PATH '$.VerifiedComments',
    vGuid VARCHAR(100) PATH '$.vGuid', ClientXref_ScheduleId BIGINT PATH '$.ClientXref_ScheduleId')) j
  JOIN Ac_Schedule s ON s.XREF_ScheduleId = IF(j.Xref_ScheduleId > 0, j.Xref_ScheduleId,
    (SELECT MAX(c.XREF_ScheduleId) FROM Ac_Schedule c WHERE c.TenantId = j.TenantID AND c.MachineId <=> j.MachineId
     AND c.ClientXref_ScheduleId = j.ClientXref_ScheduleId))
  WHERE j.UserId IS NOT NULL
  ON DUPLICATE KEY UPDATE StartDate = VALUES(StartDate), EndDate = VALUES(EndDate), StatusId = VALUES(StatusId),
    UpdatedBy = VALUES(UpdatedBy), UpdatedDate = VALUES(UpdatedDate), Reason = VALUES(Reason), MachineId = VALUES(MachineId),
    MachineTime = VALUES(MachineTime), ServerTime = VALUES(ServerTime), TimeType = VALUES(TimeType),
    MachineTimeVerifiedby = VALUES(MachineTimeVerifiedby), VerifiedTime = VALUES(VerifiedTime), VerifiedComments = VALUES(VerifiedComments);
  SELECT v_count;
END //

DELIMITER ;

-- ############################################################
-- Machine reports (config, sync log), device error log, notifications (SMS, follow-up, mails) and support: tables and procedures (MariaDB 10.6+).

-- ============================================================ tables
CREATE TABLE IF NOT EXISTS Ac_Sync (
  Sync_Id BIGINT AUTO_INCREMENT PRIMARY KEY,
  Sync_For_Date DATETIME,
  Sync_On_Date DATETIME DEFAULT CURRENT_TIMESTAMP,
  TenantId INT,
  MachineId INT,
  EventId BIGINT,
  TableName VARCHAR(100),
  MachineTime DATETIME,
  ServerTime DATETIME
);

CREATE TABLE IF NOT EXISTS Ac_ErrorLog (
  erlo_AutoId BIGINT AUTO_INCREMENT PRIMARY KEY,
  erlo_Id INT,
  erlo_ErrorMessage LONGTEXT,
  erlo_MachineId VARCHAR(50),
  erlo_CreatedDate DATETIME,
  erlo_tenantId INT,
  erlo_SoftwareVersion VARCHAR(50),
  erlo_ExceptionCategory VARCHAR(200),
  TZ_erlo_CreatedDate DATETIME,
  UNIQUE KEY uq_errorlog (erlo_tenantId, erlo_MachineId, erlo_Id)
);

-- Recipient of the palm-match and staff late/early mails.
ALTER TABLE Tenant ADD COLUMN IF NOT EXISTS tent_email VARCHAR(200);

-- Mail settings (PRM_Text: mailfrom, fromid, mailpassword, mailsmtpserver, mailportno, isssl) per tenant and group ('MailParam').
CREATE TABLE IF NOT EXISTS GlobalParameter (
  prm_tenantid INT NOT NULL,
  prm_group VARCHAR(50) NOT NULL,
  PRM_Text VARCHAR(100) NOT NULL,
  prm_value VARCHAR(500),
  PRIMARY KEY (prm_tenantid, prm_group, PRM_Text)
);

-- ClassName selects the class of GripSMS.dll (namespace RaltaLin.SMS), e.g. HttpSMS.
CREATE TABLE IF NOT EXISTS SMSProvider_Settings (
  tenantid INT PRIMARY KEY,
  smsproviderid INT,
  username VARCHAR(100),
  password VARCHAR(100),
  providerIPAddress VARCHAR(500),
  senderid VARCHAR(50),
  cdmaheader VARCHAR(100),
  AdditionalURL VARCHAR(500),
  ParameterOrder VARCHAR(200),
  bulkcount INT,
  ClassName VARCHAR(100)
);

-- What a denied access tells the member: SMS text, follow-up, e-mail, and the hour limits after the event.
CREATE TABLE IF NOT EXISTS Ac_AccessDeniedSetting (
  TenantId INT PRIMARY KEY,
  SMSText VARCHAR(1000),
  FollowupUserId INT,
  FollowupType VARCHAR(100),
  Callresponse VARCHAR(100),
  CallComment VARCHAR(1000),
  callconvertibility VARCHAR(50),
  followupstatus VARCHAR(50),
  EmailSubject VARCHAR(500),
  EmailTemplateText TEXT,
  SmsAfterHours INT NOT NULL,
  EmailAfterHours INT NOT NULL,
  FollowupAfterHours INT NOT NULL
);

CREATE TABLE IF NOT EXISTS gym_followup (
  followupid BIGINT AUTO_INCREMENT PRIMARY KEY,
  memberid INT,
  membertype VARCHAR(50),
  exportedfrom VARCHAR(50),
  followuptype VARCHAR(100),
  followupstatus VARCHAR(50),
  callresponse VARCHAR(100),
  callcomments VARCHAR(1000),
  callconvertibility VARCHAR(50),
  followupdate DATETIME,
  nextfollowupdate DATETIME,
  recordstatus VARCHAR(50),
  createddate DATETIME,
  createdby INT,
  tenantid INT,
  expecteddate DATETIME,
  expectedamt DECIMAL(12,2),
  Clubid INT
);

DELIMITER //

-- ============================================================ machine reports
CREATE OR REPLACE PROCEDURE Ac_V2_AuthMachineTenantConfig_Update(IN p_tenantid INT, IN p_MachineKey VARCHAR(100),
  IN p_IPAddress VARCHAR(50), IN p_SoftwareVersion VARCHAR(50), IN p_ScreenOptions VARCHAR(500), IN p_Localization VARCHAR(100),
  IN p_Appointment_Attendance VARCHAR(50), IN p_SecurityLevel VARCHAR(50), IN p_VerificationMode VARCHAR(50), IN p_DBVersion VARCHAR(50))
BEGIN
  UPDATE Ac_AuthMachineTenantConfig
     SET IPAddress = p_IPAddress, SoftwareVersion = p_SoftwareVersion, ScreenOptions = p_ScreenOptions, Localization = p_Localization,
         Appointment_Attendance = p_Appointment_Attendance, SecurityLevel = p_SecurityLevel, VerificationMode = p_VerificationMode,
         DBVersion = p_DBVersion, UpdatedDate = NOW()
   WHERE TenantId = p_tenantid AND MachineKey = p_MachineKey;
  SELECT ROW_COUNT();
END //

CREATE OR REPLACE PROCEDURE Ac_V2_Sync_Insert(IN p_Sync_For_Date DATETIME, IN p_TenantId INT, IN p_MachineId INT, IN p_EventId BIGINT,
  IN p_TableName VARCHAR(100), IN p_MachineTime DATETIME, IN p_ServerTime DATETIME)
BEGIN
  INSERT INTO Ac_Sync (Sync_For_Date, TenantId, MachineId, EventId, TableName, MachineTime, ServerTime)
  VALUES (p_Sync_For_Date, p_TenantId, p_MachineId, p_EventId, p_TableName, p_MachineTime, p_ServerTime);
  SELECT LAST_INSERT_ID();
END //

-- query1 creates the temporary table temp_data (all longtext), query2 inserts the rows into it.
CREATE OR REPLACE PROCEDURE Ac_V2_ErrorLog_Merge(IN p_query1 LONGTEXT, IN p_query2 LONGTEXT)
BEGIN
  DROP TEMPORARY TABLE IF EXISTS temp_data;
  SET @q = p_query1;
  PREPARE s FROM @q;
  EXECUTE s;
  DEALLOCATE PREPARE s;
  SET @q = p_query2;
  PREPARE s FROM @q;
  EXECUTE s;
  DEALLOCATE PREPARE s;
  INSERT INTO Ac_ErrorLog (erlo_Id, erlo_ErrorMessage, erlo_MachineId, erlo_CreatedDate, erlo_tenantId, erlo_SoftwareVersion,
                           erlo_ExceptionCategory, TZ_erlo_CreatedDate)
  SELECT erlo_Id, erlo_ErrorMessage, erlo_MachineId, erlo_CreatedDate, erlo_tenantId, erlo_SoftwareVersion, erlo_ExceptionCategory,
         TZ_erlo_CreatedDate
    FROM temp_data WHERE erlo_tenantId IS NOT NULL
  ON DUPLICATE KEY UPDATE erlo_ErrorMessage = VALUES(erlo_ErrorMessage), erlo_CreatedDate = VALUES(erlo_CreatedDate),
         erlo_SoftwareVersion = VALUES(erlo_SoftwareVersion), erlo_ExceptionCategory = VALUES(erlo_ExceptionCategory),
         TZ_erlo_CreatedDate = VALUES(TZ_erlo_CreatedDate);
  SELECT ROW_COUNT();
END //

-- ============================================================ notifications
-- Result sets: SMS (member's mobile and text), follow-up, e-mail (member's address and template), tenant time zone and hour limits.
CREATE OR REPLACE PROCEDURE proc_getAccessDeniedSetting(IN p_MemberID VARCHAR(50), IN p_TenantID VARCHAR(50))
BEGIN
  SELECT m.MobileNo, s.SMSText, s.TenantId AS tenantid
    FROM Ac_AccessDeniedSetting s JOIN Ac_MemberEnrollment m ON m.Tenantid = s.TenantId AND m.MemberId = p_MemberID
   WHERE s.TenantId = p_TenantID AND IFNULL(s.SMSText, '') <> '' AND IFNULL(m.MobileNo, '') <> '';
  SELECT FollowupUserId AS UserId, FollowupType, Callresponse, CallComment, callconvertibility, followupstatus
    FROM Ac_AccessDeniedSetting WHERE TenantId = p_TenantID AND IFNULL(FollowupType, '') <> '';
  SELECT m.Email AS meco_EmailAddress, s.EmailSubject AS emtp_Subject, s.EmailTemplateText AS emtp_Template_Text
    FROM Ac_AccessDeniedSetting s JOIN Ac_MemberEnrollment m ON m.Tenantid = s.TenantId AND m.MemberId = p_MemberID
   WHERE s.TenantId = p_TenantID AND IFNULL(s.EmailSubject, '') <> '' AND IFNULL(m.Email, '') <> '';
  SELECT t.tent_timezone, s.SmsAfterHours AS `Do not send sms after`, s.EmailAfterHours AS `Do not send email after`,
         s.FollowupAfterHours AS `Do not create followup after`
    FROM Ac_AccessDeniedSetting s JOIN Tenant t ON t.tent_id = s.TenantId
   WHERE s.TenantId = p_TenantID;
END //

CREATE OR REPLACE PROCEDURE proc_SMSProvider_Settings_getallfortenant(IN p_tenantid INT)
BEGIN
  SELECT username, password, smsproviderid, providerIPAddress, senderid, cdmaheader, AdditionalURL, ParameterOrder, bulkcount, ClassName
    FROM SMSProvider_Settings WHERE tenantid = p_tenantid;
END //

CREATE OR REPLACE PROCEDURE proc_getglobalparameter(IN p_ParamGroup VARCHAR(50), IN p_tenantid INT)
BEGIN
  SELECT PRM_Text, prm_value FROM GlobalParameter WHERE prm_group = p_ParamGroup AND prm_tenantid = p_tenantid;
END //

-- The dates come as DateTime.ToString() of the host (invariant culture: MM/dd/yyyy HH:mm:ss).
CREATE OR REPLACE PROCEDURE proc_insert_gym_followup_forcomments(IN p_memberid INT, IN p_membertype VARCHAR(50), IN p_exportedfrom VARCHAR(50),
  IN p_followuptype VARCHAR(100), IN p_followupstatus VARCHAR(50), IN p_callresponse VARCHAR(100), IN p_callcomments VARCHAR(1000),
  IN p_callconvertibility VARCHAR(50), IN p_followupdate VARCHAR(50), IN p_nextfollowupdate VARCHAR(50), IN p_recordstatus VARCHAR(50),
  IN p_createddate VARCHAR(50), IN p_createdby INT, IN p_tenantid INT, IN p_expecteddate VARCHAR(50), IN p_expectedamt DECIMAL(12,2),
  IN p_Clubid INT)
BEGIN
  INSERT INTO gym_followup (memberid, membertype, exportedfrom, followuptype, followupstatus, callresponse, callcomments, callconvertibility,
                            followupdate, nextfollowupdate, recordstatus, createddate, createdby, tenantid, expecteddate, expectedamt, Clubid)
  VALUES (p_memberid, p_membertype, p_exportedfrom, p_followuptype, p_followupstatus, p_callresponse, p_callcomments, p_callconvertibility,
          STR_TO_DATE(p_followupdate, '%m/%d/%Y %H:%i:%s'), STR_TO_DATE(p_nextfollowupdate, '%m/%d/%Y %H:%i:%s'), p_recordstatus,
          STR_TO_DATE(p_createddate, '%m/%d/%Y %H:%i:%s'), p_createdby, p_tenantid, STR_TO_DATE(p_expecteddate, '%m/%d/%Y %H:%i:%s'),
          p_expectedamt, p_Clubid);
END //

CREATE OR REPLACE PROCEDURE getemailforpalmmatchingdetails(IN p_TenantId INT)
BEGIN
  SELECT tent_email FROM Tenant WHERE tent_id = p_TenantId;
END //

CREATE OR REPLACE PROCEDURE getEmailAddressForStaffAttendance(IN p_Tenantid INT)
BEGIN
  SELECT tent_email FROM Tenant WHERE tent_id = p_Tenantid;
END //

-- p_userid: comma list of the user ids of the late/early punches (staff in Ac_Users).
CREATE OR REPLACE PROCEDURE proc_getUserNameforStaffAttendanceEmail(IN p_userid VARCHAR(4000), IN p_Tenantid INT)
BEGIN
  SELECT u.UserId, u.UserName, t.tent_name
    FROM Ac_Users u JOIN Tenant t ON t.tent_id = u.TenantId
   WHERE u.TenantId = p_Tenantid AND FIND_IN_SET(u.UserId, p_userid);
END //

DELIMITER ;
