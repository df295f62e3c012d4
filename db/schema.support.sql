-- Machine reports (config, sync log), device error log, notifications (SMS, follow-up, mails) and support: tables and procedures (MariaDB 10.6+).
-- Loaded by db/start-mariadb.sh after db/schema.sql; safe to load again (keeps rows).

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

-- p_userid: comma list of the user ids of the late/early punches (staff in Ac_Users of db/schema.staff.sql).
CREATE OR REPLACE PROCEDURE proc_getUserNameforStaffAttendanceEmail(IN p_userid VARCHAR(4000), IN p_Tenantid INT)
BEGIN
  SELECT u.UserId, u.UserName, t.tent_name
    FROM Ac_Users u JOIN Tenant t ON t.tent_id = u.TenantId
   WHERE u.TenantId = p_Tenantid AND FIND_IN_SET(u.UserId, p_userid);
END //

DELIMITER ;
