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
