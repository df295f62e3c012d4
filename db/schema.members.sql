-- Members (J3 downloads, J4 uploads, J5 member time stamps): tables and stored procedures; loaded after schema.sql.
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
