-- Staff (J6): users, user time stamps, user shifts, shift punches, shift master, first-in/last-out attendance.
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
    -- the service sends TemplateUpdatedDate2/3 as DateTime.ToString() (invariant culture: MM/dd/yyyy HH:mm:ss)
    j.TemplateUpdatedDate,
    IF(j.TemplateUpdatedDate2 LIKE '%/%', STR_TO_DATE(j.TemplateUpdatedDate2, '%m/%d/%Y %H:%i:%s'), j.TemplateUpdatedDate2),
    IF(j.TemplateUpdatedDate3 LIKE '%/%', STR_TO_DATE(j.TemplateUpdatedDate3, '%m/%d/%Y %H:%i:%s'), j.TemplateUpdatedDate3),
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
    TemplateUpdatedDate DATETIME PATH '$.TemplateUpdatedDate', TemplateUpdatedDate2 VARCHAR(40) PATH '$.TemplateUpdatedDate2',
    TemplateUpdatedDate3 VARCHAR(40) PATH '$.TemplateUpdatedDate3', EmployeeImagePath VARCHAR(500) PATH '$.EmployeeImagePath',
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
