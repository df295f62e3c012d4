// Stored procedures reached through ScheduleDAL. SqlHelper binds the values BY POSITION, so declare the parameters in exactly this order and count:
// Schedule_Insert(ScheduleId, HostUserId, PurposeId, PurposeName, StartDate, EndDate, IsSchedule, Comments, CompanyId, IsMember, TenantId, TenantName, TrackMode, MachineId, RoomId, RoomName, CreatedBy, CreatedDate, UpdatedBy, UpdatedDate, MachineTime, ServerTime, TimeType, MachineTimeVerifiedBy, VerifiedTime, VerifiedComments, ClassSubtype, ClassSubId, Description, vGuid, MAXCapacity, MAXWaitList, RecordType, IsRecurring, SessionNature, ClassStatus) -> one row: ScheduleId BIGINT, XREF_ScheduleId BIGINT
// Schedule_Update(XREF_ScheduleId, ScheduleId, HostUserId, PurposeId, PurposeName, StartDate, EndDate, IsSchedule, IsAllDay, guid, Title, CancellationReason, Comments, CompanyId, IsMember, TenantId, TenantName, TrackMode, MachineId, RoomId, RoomName, UpdatedBy, UpdatedDate, MachineTime, ServerTime, TimeType, MachineTimeVerifiedBy, VerifiedTime, VerifiedComments, ClassSubtype, ClassSubId, Description, vGuid, MAXCapacity, MAXWaitList, RecordType, IsRecurring, SessionNature, ClassStatus) -> no result set, or one non-NULL integer
// ScheduleXref_Users_Insert(Xref_ScheduleId, ScheduleId, UserId, StatusId, PurposeId, PurposeName, TenantId, TenantName, StartDate, EndDate, UpdatedBy, UpdatedDate, MachineTime, ServerTime, TimeType, MachineTimeVerifiedBy, VerifiedTime, VerifiedComments, vGuid) -> nothing read
// ScheduleXref_Users_Update(same 19 parameters as ScheduleXref_Users_Insert; row = Xref_ScheduleId + UserId) -> nothing read
// ScheduleXref_Members_Insert(Xref_ScheduleId, ScheduleId, MemberId, StatusId, PurposeId, PurposeName, TenantId, TenantName, TrackMode, MachineId, StartDate, EndDate, UpdatedBy, UpdatedDate, Reason, MachineTime, ServerTime, TimeType, MachineTimeVerifiedBy, VerifiedTime, VerifiedComments, vGuid, MemberProductInfoId, UnChargeablenoShow, Used, TotalUsed, TotalBooked, TotalNoShow, IsLatest) -> affected rows of its last statement (member_join_class needs > 0)
// ScheduleXref_Members_Update(same 29 parameters as ScheduleXref_Members_Insert; row = Xref_ScheduleId + MemberId) -> nothing read
// Schedule_GetByXREF_ScheduleId(XREF_ScheduleId) -> set 1: ScheduleId, XREF_ScheduleId, HostUserId, PurposeId, PurposeName, StartDate, EndDate, TimeZone (tenant IANA id), IsMember, TenantId, TenantName, vGuid, MAXCapacity, MAXWaitList, RecordType, SessionNature, ClassStatus; set 2 (users): Xref_ScheduleId, ScheduleId, UserId, StatusId; set 3 (members): Xref_ScheduleId, ScheduleId, MemberId, StatusId
// Proc_Schedule_BaseMembership(Xref_ScheduleId, MemberId) -> first row: MemberProductInfoId, UnChargeablenoShow, Used, TotalUsed, TotalNoShow, TotalBooked; no row = no valid membership
// Schedule_MemberAppointmentStatus_Update(MemberId, XREF_ScheduleId, OldStatusId, NewStatusId, Reason, IsCharged, TenantId, LoggedInUser, LoggedInUserName, TrackMode, MachineId, MachineTime, ServerTime, TimeType, MachineTimeVerifiedBy, VerifiedTime, VerifiedComments) -> one row, first cell BIGINT (> 0 = updated)
// Class_Status_Update(MemberId, XREF_ScheduleId, OldStatusId, NewStatusId, Reason, IsCharged, TenantId, LoggedInUser, LoggedInUserName, TrackMode, MachineId) -> one non-NULL integer (> 0 = updated)
using System;
using System.Collections;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using AldeRix.VelneVik;
using AldeRix.FFBusinessEntity;
using AldeRix.FFBusinessLogic.Helper;

namespace AldeRix.FFBusinessLogic
{
    /// <summary>
    /// Byte-backed so its values match the byte StatusId fields. member_join_class takes the status
    /// as an int, so 1 there means Booked and 2 means Attended.
    /// </summary>
    public enum ScheduleStatus : byte
    {
        Booked = 1,
        Attended = 2
    }

    /// <summary>
    /// Business wrapper over a schedule. The inherited properties are both the input of
    /// Schedule_Insert and Schedule_Update and the place their results land, and tran is read by
    /// every database call. Several methods write instance state that later calls read.
    /// member_join_class sets XREF_ScheduleId, LoggedInUser, LoggedInUserName, TrackMode and
    /// TenantId, and Schedule_MemberAppointmentStatus_Update can replace tran and TenantId. One
    /// instance therefore carries those values from call to call.
    /// </summary>
    public class ScheduleBLL : Schedule
    {
        #region Properties

        /// <summary>
        /// When null, the reads pick the DAL overloads that take no transaction argument; the
        /// writes pass it on whatever its value.
        /// </summary>
        public MySqlTransaction tran { get; set; }
        public bool isapirequest { get; set; }
        /// <summary>
        /// Nullable, and sent as is to both status procedures; member_join_class sets it from its
        /// loggedinuserid argument.
        /// </summary>
        public int? LoggedInUser { get; set; }
        public string LoggedInUserName { get; set; }

        #endregion

        #region Schedule

        /// <summary>
        /// Reads the schedule named by this instance's XREF_ScheduleId from three result sets: the
        /// header row, then user links, then member links. It returns a new Schedule rather than
        /// filling this object. When the first set is empty it returns null and never reads the
        /// user and member sets. Columns outside the header set, such as Title or RoomId, stay at
        /// their defaults.
        /// </summary>
        public Schedule Schedule_GetByXREF_ScheduleId()
        {
            MySqlParameter[] param = new MySqlParameter[1];
            param[0] = new MySqlParameter("@XREF_ScheduleId", XREF_ScheduleId);

            Schedule schedule = null;
            List<ScheduleXRef_Users> users = new List<ScheduleXRef_Users>();
            List<ScheduleXRef_Members> members = new List<ScheduleXRef_Members>();
            using (MySqlDataReader reader = tran == null ? ScheduleDAL.Schedule_GetByXREF_ScheduleId(param) : ScheduleDAL.Schedule_GetByXREF_ScheduleId(param, tran))
            {
                // Only the first header row is used; the NextResult calls below move past any
                // further rows of that set.
                if (reader.Read())
                {
                    // Read before the dates because both of them need it. A null or blank zone
                    // makes TimeZoneConverter use the server's local zone, and an id the host does
                    // not know makes FindSystemTimeZoneById throw.
                    string timeZone = Assign_String(reader["TimeZone"]);
                    schedule = new Schedule();
                    schedule.ScheduleId = Assign_NullableLong(reader["ScheduleId"]);
                    // Converted without a null check, so a NULL key column throws
                    // InvalidCastException instead of giving null.
                    schedule.XREF_ScheduleId = Convert.ToInt64(reader["XREF_ScheduleId"]);
                    schedule.HostUserId = Assign_NullableInt(reader["HostUserId"]);
                    schedule.PurposeId = Assign_NullableInt(reader["PurposeId"]);
                    schedule.PurposeName = Assign_String(reader["PurposeName"]);
                    // The stored wall-clock time gets the tenant zone's offset for that moment.
                    // For example, 09:00 in a zone at +05:30 becomes 09:00 +05:30, and Get_DbDate
                    // later writes back 09:00.
                    schedule.StartDate = Assign_DateTimeOffset(reader["StartDate"], timeZone);
                    schedule.EndDate = Assign_DateTimeOffset(reader["EndDate"], timeZone);
                    schedule.IsMember = Assign_NullableBool(reader["IsMember"]);
                    schedule.TenantId = Assign_NullableInt(reader["TenantId"]);
                    schedule.TenantName = Assign_String(reader["TenantName"]);
                    schedule.vGuid = Assign_String(reader["vGuid"]);
                    // Unlike the other fields, these two never come back null; an empty column
                    // gives 0.
                    schedule.MAXCapacity = JSONConversion.assignShort(reader["MAXCapacity"]);
                    schedule.MAXWaitList = JSONConversion.assignShort(reader["MAXWaitList"]);
                    schedule.RecordType = Assign_String(reader["RecordType"]);
                    schedule.SessionNature = Assign_String(reader["SessionNature"]);
                    schedule.ClassStatus = Assign_String(reader["ClassStatus"]);

                    // A missing second or third result set leaves that list empty rather than
                    // failing.
                    if (reader.NextResult())
                    {
                        while (reader.Read())
                        {
                            // Only these four columns are read per user row. StatusId goes through
                            // Convert.ToByte, which throws OverflowException for values outside 0
                            // to 255.
                            users.Add(new ScheduleXRef_Users
                            {
                                Xref_ScheduleId = Convert.ToInt64(reader["Xref_ScheduleId"]),
                                ScheduleId = Assign_NullableLong(reader["ScheduleId"]),
                                UserId = Convert.ToInt64(reader["UserId"]),
                                StatusId = Convert.ToByte(reader["StatusId"])
                            });
                        }
                    }
                    if (reader.NextResult())
                    {
                        while (reader.Read())
                        {
                            members.Add(new ScheduleXRef_Members
                            {
                                Xref_ScheduleId = Convert.ToInt64(reader["Xref_ScheduleId"]),
                                ScheduleId = Assign_NullableLong(reader["ScheduleId"]),
                                MemberId = Convert.ToInt32(reader["MemberId"]),
                                StatusId = Convert.ToByte(reader["StatusId"])
                            });
                        }
                    }
                }
                reader.Close();
            }
            // The arrays are attached only to a found schedule, so a non-null result always has
            // both arrays, possibly empty.
            if (schedule != null)
            {
                schedule.ScheduleUsers = users.ToArray();
                schedule.ScheduleMembers = members.ToArray();
            }
            return schedule;
        }

        /// <summary>
        /// Inserts the header from this instance's properties inside tran. It then copies
        /// ScheduleId and XREF_ScheduleId from the returned row back onto the instance and returns
        /// the XREF id. If no row comes back, both keep their earlier values, so a fresh instance
        /// returns 0.
        /// </summary>
        public long Schedule_Insert()
        {
            MySqlParameter[] param = new MySqlParameter[36];
            // ScheduleId leads the list and is sent even when null. IsAllDay, guid, Title and
            // CancellationReason have no slot here, so only Schedule_Update writes them.
            param[0] = new MySqlParameter("@ScheduleId", ScheduleId);
            param[1] = new MySqlParameter("@HostUserId", HostUserId);
            param[2] = new MySqlParameter("@PurposeId", PurposeId);
            param[3] = new MySqlParameter("@PurposeName", PurposeName);
            param[4] = new MySqlParameter("@StartDate", Get_DbDate(StartDate));
            param[5] = new MySqlParameter("@EndDate", Get_DbDate(EndDate));
            param[6] = new MySqlParameter("@IsSchedule", IsSchedule);
            param[7] = new MySqlParameter("@Comments", Comments);
            param[8] = new MySqlParameter("@CompanyId", CompanyId);
            param[9] = new MySqlParameter("@IsMember", IsMember);
            param[10] = new MySqlParameter("@TenantId", TenantId);
            param[11] = new MySqlParameter("@TenantName", TenantName);
            param[12] = new MySqlParameter("@TrackMode", TrackMode);
            param[13] = new MySqlParameter("@MachineId", MachineId);
            param[14] = new MySqlParameter("@RoomId", RoomId);
            param[15] = new MySqlParameter("@RoomName", RoomName);
            param[16] = new MySqlParameter("@CreatedBy", CreatedBy);
            // CreatedBy and CreatedDate appear only in the insert list; Schedule_Update has no
            // slots for them.
            param[17] = new MySqlParameter("@CreatedDate", Get_DbDate(CreatedDate));
            param[18] = new MySqlParameter("@UpdatedBy", UpdatedBy);
            param[19] = new MySqlParameter("@UpdatedDate", Get_DbDate(UpdatedDate));
            param[20] = new MySqlParameter("@MachineTime", Get_DbDate(MachineTime));
            param[21] = new MySqlParameter("@ServerTime", Get_DbDate(ServerTime));
            param[22] = new MySqlParameter("@TimeType", TimeType);
            param[23] = new MySqlParameter("@MachineTimeVerifiedBy", MachineTimeVerifiedBy);
            // VerifiedTime is a DateTime? and is passed boxed rather than through Get_DbDate. A
            // missing value therefore reaches the parameter as a null reference, not DBNull.Value.
            param[24] = new MySqlParameter("@VerifiedTime", VerifiedTime);
            param[25] = new MySqlParameter("@VerifiedComments", VerifiedComments);
            param[26] = new MySqlParameter("@ClassSubtype", ClassSubtype);
            param[27] = new MySqlParameter("@ClassSubId", ClassSubId);
            param[28] = new MySqlParameter("@Description", Description);
            param[29] = new MySqlParameter("@vGuid", vGuid);
            param[30] = new MySqlParameter("@MAXCapacity", MAXCapacity);
            param[31] = new MySqlParameter("@MAXWaitList", MAXWaitList);
            param[32] = new MySqlParameter("@RecordType", RecordType);
            param[33] = new MySqlParameter("@IsRecurring", IsRecurring);
            param[34] = new MySqlParameter("@SessionNature", SessionNature);
            param[35] = new MySqlParameter("@ClassStatus", ClassStatus);

            using (MySqlDataReader reader = ScheduleDAL.Schedule_Insert(tran, param))
            {
                // Only the first row is read. ScheduleId may come back NULL, but XREF_ScheduleId
                // may not.
                if (reader.Read())
                {
                    ScheduleId = Assign_NullableLong(reader["ScheduleId"]);
                    XREF_ScheduleId = Convert.ToInt64(reader["XREF_ScheduleId"]);
                }
                reader.Close();
            }
            return XREF_ScheduleId;
        }

        /// <summary>
        /// Sends all 39 fields inside tran, with XREF_ScheduleId first, and returns what
        /// ScheduleDAL.Schedule_Update reports. The call changes nothing on the instance.
        /// </summary>
        public long Schedule_Update()
        {
            MySqlParameter[] param = new MySqlParameter[39];
            param[0] = new MySqlParameter("@XREF_ScheduleId", XREF_ScheduleId);
            param[1] = new MySqlParameter("@ScheduleId", ScheduleId);
            param[2] = new MySqlParameter("@HostUserId", HostUserId);
            param[3] = new MySqlParameter("@PurposeId", PurposeId);
            param[4] = new MySqlParameter("@PurposeName", PurposeName);
            param[5] = new MySqlParameter("@StartDate", Get_DbDate(StartDate));
            param[6] = new MySqlParameter("@EndDate", Get_DbDate(EndDate));
            param[7] = new MySqlParameter("@IsSchedule", IsSchedule);
            param[8] = new MySqlParameter("@IsAllDay", IsAllDay);
            param[9] = new MySqlParameter("@guid", guid);
            param[10] = new MySqlParameter("@Title", Title);
            param[11] = new MySqlParameter("@CancellationReason", CancellationReason);
            param[12] = new MySqlParameter("@Comments", Comments);
            param[13] = new MySqlParameter("@CompanyId", CompanyId);
            param[14] = new MySqlParameter("@IsMember", IsMember);
            param[15] = new MySqlParameter("@TenantId", TenantId);
            param[16] = new MySqlParameter("@TenantName", TenantName);
            param[17] = new MySqlParameter("@TrackMode", TrackMode);
            param[18] = new MySqlParameter("@MachineId", MachineId);
            param[19] = new MySqlParameter("@RoomId", RoomId);
            param[20] = new MySqlParameter("@RoomName", RoomName);
            param[21] = new MySqlParameter("@UpdatedBy", UpdatedBy);
            param[22] = new MySqlParameter("@UpdatedDate", Get_DbDate(UpdatedDate));
            param[23] = new MySqlParameter("@MachineTime", Get_DbDate(MachineTime));
            param[24] = new MySqlParameter("@ServerTime", Get_DbDate(ServerTime));
            param[25] = new MySqlParameter("@TimeType", TimeType);
            param[26] = new MySqlParameter("@MachineTimeVerifiedBy", MachineTimeVerifiedBy);
            param[27] = new MySqlParameter("@VerifiedTime", VerifiedTime);
            param[28] = new MySqlParameter("@VerifiedComments", VerifiedComments);
            param[29] = new MySqlParameter("@ClassSubtype", ClassSubtype);
            param[30] = new MySqlParameter("@ClassSubId", ClassSubId);
            param[31] = new MySqlParameter("@Description", Description);
            param[32] = new MySqlParameter("@vGuid", vGuid);
            param[33] = new MySqlParameter("@MAXCapacity", MAXCapacity);
            param[34] = new MySqlParameter("@MAXWaitList", MAXWaitList);
            param[35] = new MySqlParameter("@RecordType", RecordType);
            param[36] = new MySqlParameter("@IsRecurring", IsRecurring);
            param[37] = new MySqlParameter("@SessionNature", SessionNature);
            param[38] = new MySqlParameter("@ClassStatus", ClassStatus);

            return ScheduleDAL.Schedule_Update(tran, param);
        }

        #endregion

        #region Schedule Users / Members

        /// <summary>
        /// Makes one insert call per user in array order, all on tran, and ignores their results. A
        /// null array returns at once and an empty one makes no calls. If one call throws, the loop
        /// stops and the rows already sent are left to the caller's handling of tran.
        /// </summary>
        public void ScheduleXRef_Users_Insert()
        {
            if (ScheduleUsers == null)
            {
                return;
            }
            foreach (ScheduleXRef_Users user in ScheduleUsers)
            {
                ScheduleDAL.Schedule_Users_Insert(tran, Get_ScheduleXRef_Users_Param(user));
            }
        }

        /// <summary>
        /// Reuses the insert's parameter builder, so the update procedure must take the same 19
        /// slots in the same order.
        /// </summary>
        public void ScheduleXRef_Users_Update()
        {
            if (ScheduleUsers == null)
            {
                return;
            }
            foreach (ScheduleXRef_Users user in ScheduleUsers)
            {
                ScheduleDAL.Schedule_Users_Update(tran, Get_ScheduleXRef_Users_Param(user));
            }
        }

        /// <summary>
        /// Each member's procedure result is discarded here, unlike member_join_class, which treats
        /// 0 or less as a failure. Every element must already carry its own Xref_ScheduleId, since
        /// nothing copies this instance's id into it.
        /// </summary>
        public void ScheduleXRef_Members_Insert()
        {
            if (ScheduleMembers == null)
            {
                return;
            }
            foreach (ScheduleXRef_Members member in ScheduleMembers)
            {
                ScheduleDAL.Schedule_Members_Insert(tran, Get_ScheduleXRef_Members_Param(member));
            }
        }

        /// <summary>
        /// Uses the same 29-slot builder as the insert. A null array returns at once, and results
        /// are not read.
        /// </summary>
        public void ScheduleXRef_Members_Update()
        {
            if (ScheduleMembers == null)
            {
                return;
            }
            foreach (ScheduleXRef_Members member in ScheduleMembers)
            {
                ScheduleDAL.Schedule_Members_Update(tran, Get_ScheduleXRef_Members_Param(member));
            }
        }

        /// <summary>
        /// Reads the member's membership usage for this schedule (XREF_ScheduleId) into htSessionInfo.
        /// Returns false, with a message, when the member has no valid membership for the session.
        /// </summary>
        public bool IsSessionAvailable(int MemberId, ref Hashtable htSessionInfo, ref string Message)
        {
            // The ref lets a null table be replaced by a new one that the caller then sees. An
            // existing table keeps its other keys and has these six overwritten.
            if (htSessionInfo == null)
            {
                htSessionInfo = new Hashtable();
            }
            bool isAvailable = false;
            // The schedule comes from this instance's XREF_ScheduleId, not from an argument, so it
            // must be set first, as member_join_class does.
            using (MySqlDataReader reader = tran == null ? ScheduleDAL.Schedule_BaseMembership_GetAll(XREF_ScheduleId, MemberId) : ScheduleDAL.Schedule_BaseMembership_GetAll(XREF_ScheduleId, MemberId, tran))
            {
                if (reader.Read())
                {
                    // The key is spelled MemberProductinfoId, unlike the column. Hashtable
                    // compares these string keys case-sensitively, so readers must use this exact
                    // spelling, as member_join_class does. A NULL product id throws
                    // InvalidCastException.
                    htSessionInfo["MemberProductinfoId"] = Convert.ToInt32(reader["MemberProductInfoId"]);
                    // These counters are stored as boxed shorts, so readers must unbox them with
                    // (short); unboxing to int would throw InvalidCastException.
                    htSessionInfo["UnChargeablenoShow"] = JSONConversion.assignShort(reader["UnChargeablenoShow"]);
                    // A NULL Used column counts as false. A numeric value goes through
                    // Convert.ToBoolean, so 1 gives true and 0 gives false.
                    htSessionInfo["Used"] = reader["Used"] != DBNull.Value && Convert.ToBoolean(reader["Used"]);
                    htSessionInfo["TotalUsed"] = JSONConversion.assignShort(reader["TotalUsed"]);
                    htSessionInfo["TotalNoShow"] = JSONConversion.assignShort(reader["TotalNoShow"]);
                    htSessionInfo["TotalBooked"] = JSONConversion.assignShort(reader["TotalBooked"]);
                    isAvailable = true;
                }
                reader.Close();
            }
            // Message is written only on failure; on success the caller's earlier text is left as
            // it was.
            if (!isAvailable)
            {
                Message = "No valid membership available for this session";
            }
            return isAvailable;
        }

        #endregion

        #region Member Status

        /// <summary>
        /// Changes a member's appointment status. A non-empty transobj carries { MySqlTransaction, TenantId } to use instead of tran / TenantId.
        /// </summary>
        public long Schedule_MemberAppointmentStatus_Update(int MemberId, long Xref_ScheduleId, byte OldStatusId, byte NewStatusId, string Reason, bool IsCharged, ref string Message, params object[] transobj)
        {
            // Fewer than two extra arguments leave tran and TenantId untouched. With two, the
            // first is cast to MySqlTransaction, so a value of another type throws
            // InvalidCastException. Both replacements stay on the instance for later calls.
            if (transobj != null && transobj.Length > 1)
            {
                tran = (MySqlTransaction)transobj[0];
                TenantId = Convert.ToInt32(transobj[1]);
            }

            MySqlParameter[] param = new MySqlParameter[17];
            // The first six slots come from the arguments. The rest come from instance properties
            // such as TenantId, LoggedInUser and the machine and time fields, which the caller
            // sets beforehand.
            param[0] = new MySqlParameter("@MemberId", MemberId);
            param[1] = new MySqlParameter("@XREF_ScheduleId", Xref_ScheduleId);
            param[2] = new MySqlParameter("@OldStatusId", OldStatusId);
            param[3] = new MySqlParameter("@NewStatusId", NewStatusId);
            param[4] = new MySqlParameter("@Reason", Reason);
            param[5] = new MySqlParameter("@IsCharged", IsCharged);
            param[6] = new MySqlParameter("@TenantId", TenantId);
            param[7] = new MySqlParameter("@LoggedInUser", LoggedInUser);
            param[8] = new MySqlParameter("@LoggedInUserName", LoggedInUserName);
            param[9] = new MySqlParameter("@TrackMode", TrackMode);
            param[10] = new MySqlParameter("@MachineId", MachineId);
            param[11] = new MySqlParameter("@MachineTime", Get_DbDate(MachineTime));
            param[12] = new MySqlParameter("@ServerTime", Get_DbDate(ServerTime));
            param[13] = new MySqlParameter("@TimeType", TimeType);
            param[14] = new MySqlParameter("@MachineTimeVerifiedBy", MachineTimeVerifiedBy);
            param[15] = new MySqlParameter("@VerifiedTime", VerifiedTime);
            param[16] = new MySqlParameter("@VerifiedComments", VerifiedComments);

            // Any result of 0 or below sets Message, not just 0, and the value is still returned
            // to the caller.
            long result = ScheduleDAL.Schedule_MemberAppointmentStatus_Update(tran, param);
            if (result <= 0)
            {
                Message = "Appointment status could not be updated";
            }
            return result;
        }

        /// <summary>
        /// Sends the first eleven of the appointment update's fields to the class status procedure,
        /// leaving out the time and verification fields. It takes no transobj, so it always runs
        /// with the instance's current tran and TenantId.
        /// </summary>
        public long Class_MemberAppointmentStatus_Update(int MemberId, long Xref_ScheduleId, byte OldStatusId, byte NewStatusId, string Reason, bool IsCharged, ref string Message)
        {
            MySqlParameter[] param = new MySqlParameter[11];
            param[0] = new MySqlParameter("@MemberId", MemberId);
            param[1] = new MySqlParameter("@XREF_ScheduleId", Xref_ScheduleId);
            param[2] = new MySqlParameter("@OldStatusId", OldStatusId);
            param[3] = new MySqlParameter("@NewStatusId", NewStatusId);
            param[4] = new MySqlParameter("@Reason", Reason);
            param[5] = new MySqlParameter("@IsCharged", IsCharged);
            param[6] = new MySqlParameter("@TenantId", TenantId);
            param[7] = new MySqlParameter("@LoggedInUser", LoggedInUser);
            param[8] = new MySqlParameter("@LoggedInUserName", LoggedInUserName);
            param[9] = new MySqlParameter("@TrackMode", TrackMode);
            param[10] = new MySqlParameter("@MachineId", MachineId);

            long result = ScheduleDAL.Class_Status_Update(tran, param);
            if (result <= 0)
            {
                Message = "Class status could not be updated";
            }
            return result;
        }

        /// <summary>
        /// Adds a member to a class (XREF_ScheduleId = scheduleid) with the given status, using the member's valid membership.
        /// </summary>
        public long member_join_class(long scheduleid, long memberid, string trackmode, int loggedinuserid, string loggedinusername, DateTimeOffset currentdatetime, int classmemberstatusid, ref string Message)
        {
            // Stores the ids and user details on the instance, loads the class, copies its tenant
            // and checks the member's membership. It then builds one member link row and inserts
            // it through tran. These assignments come first because Schedule_GetByXREF_ScheduleId
            // and IsSessionAvailable read XREF_ScheduleId and tran from the instance. It returns 0
            // with Message set when the class or the membership is missing; otherwise it returns
            // the insert's result.
            XREF_ScheduleId = scheduleid;
            LoggedInUser = loggedinuserid;
            LoggedInUserName = loggedinusername;
            TrackMode = trackmode;

            Schedule schedule = Schedule_GetByXREF_ScheduleId();
            if (schedule == null)
            {
                Message = "Class not found";
                return 0;
            }
            // Copied onto the instance so that later calls on the same object, such as the status
            // updates, send this class's tenant.
            TenantId = schedule.TenantId;

            Hashtable htSessionInfo = new Hashtable();
            // memberid is a long but the member id fields are int, so Convert.ToInt32 throws
            // OverflowException above int.MaxValue.
            if (!IsSessionAvailable(Convert.ToInt32(memberid), ref htSessionInfo, ref Message))
            {
                return 0;
            }

            // Most fields come from the loaded class, and StatusId uses Convert.ToByte, so a
            // status above 255 throws. The hashtable casts must match the boxed types
            // IsSessionAvailable stored: int for the product id, short for the counters and bool
            // for Used. ServerTime is the server's current instant shown in the caller's offset.
            // With currentdatetime at +05:30 and the server clock at 03:30 UTC, it is 09:00 +05:30
            // and is stored as 09:00. TotalBooked is the stored count plus one, so 4 becomes 5.
            ScheduleXRef_Members member = new ScheduleXRef_Members
            {
                Xref_ScheduleId = scheduleid,
                ScheduleId = schedule.ScheduleId,
                MemberId = Convert.ToInt32(memberid),
                StatusId = Convert.ToByte(classmemberstatusid),
                PurposeId = schedule.PurposeId ?? 0,
                PurposeName = schedule.PurposeName,
                TenantId = schedule.TenantId ?? 0,
                TenantName = schedule.TenantName,
                TrackMode = trackmode,
                StartDate = schedule.StartDate,
                EndDate = schedule.EndDate,
                UpdatedBy = loggedinuserid,
                UpdatedDate = currentdatetime,
                Reason = string.Empty,
                MachineTime = currentdatetime,
                ServerTime = DateTimeOffset.Now.ToOffset(currentdatetime.Offset),
                vGuid = schedule.vGuid,
                MemberProductInfoId = (int)htSessionInfo["MemberProductinfoId"],
                UnChargeablenoShow = (short)htSessionInfo["UnChargeablenoShow"],
                Used = (bool)htSessionInfo["Used"],
                TotalUsed = (short)htSessionInfo["TotalUsed"],
                TotalBooked = (short)(1 + (short)htSessionInfo["TotalBooked"]),
                TotalNoShow = (short)htSessionInfo["TotalNoShow"],
                IsLatest = true
            };

            // Written through tran; a result of 0 or less sets Message and is still returned.
            long result = ScheduleDAL.Schedule_Members_Insert(tran, Get_ScheduleXRef_Members_Param(member));
            if (result <= 0)
            {
                Message = "Member could not be added to the class";
            }
            return result;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Shared by the user insert and update, so moving or adding a slot here changes both calls
        /// at once.
        /// </summary>
        private static MySqlParameter[] Get_ScheduleXRef_Users_Param(ScheduleXRef_Users user)
        {
            MySqlParameter[] param = new MySqlParameter[19];
            param[0] = new MySqlParameter("@Xref_ScheduleId", user.Xref_ScheduleId);
            param[1] = new MySqlParameter("@ScheduleId", user.ScheduleId);
            param[2] = new MySqlParameter("@UserId", user.UserId);
            param[3] = new MySqlParameter("@StatusId", user.StatusId);
            param[4] = new MySqlParameter("@PurposeId", user.PurposeId);
            param[5] = new MySqlParameter("@PurposeName", user.PurposeName);
            param[6] = new MySqlParameter("@TenantId", user.TenantId);
            param[7] = new MySqlParameter("@TenantName", user.TenantName);
            param[8] = new MySqlParameter("@StartDate", Get_DbDate(user.StartDate));
            param[9] = new MySqlParameter("@EndDate", Get_DbDate(user.EndDate));
            param[10] = new MySqlParameter("@UpdatedBy", user.UpdatedBy);
            param[11] = new MySqlParameter("@UpdatedDate", Get_DbDate(user.UpdatedDate));
            param[12] = new MySqlParameter("@MachineTime", Get_DbDate(user.MachineTime));
            param[13] = new MySqlParameter("@ServerTime", Get_DbDate(user.ServerTime));
            param[14] = new MySqlParameter("@TimeType", user.TimeType);
            param[15] = new MySqlParameter("@MachineTimeVerifiedBy", user.MachineTimeVerifiedBy);
            param[16] = new MySqlParameter("@VerifiedTime", user.VerifiedTime);
            param[17] = new MySqlParameter("@VerifiedComments", user.VerifiedComments);
            param[18] = new MySqlParameter("@vGuid", user.vGuid);
            return param;
        }

        /// <summary>
        /// Shared by both member procedures and by member_join_class. Dates go through Get_DbDate,
        /// while VerifiedTime and the counters are passed as they are.
        /// </summary>
        private static MySqlParameter[] Get_ScheduleXRef_Members_Param(ScheduleXRef_Members member)
        {
            MySqlParameter[] param = new MySqlParameter[29];
            param[0] = new MySqlParameter("@Xref_ScheduleId", member.Xref_ScheduleId);
            param[1] = new MySqlParameter("@ScheduleId", member.ScheduleId);
            param[2] = new MySqlParameter("@MemberId", member.MemberId);
            param[3] = new MySqlParameter("@StatusId", member.StatusId);
            param[4] = new MySqlParameter("@PurposeId", member.PurposeId);
            param[5] = new MySqlParameter("@PurposeName", member.PurposeName);
            param[6] = new MySqlParameter("@TenantId", member.TenantId);
            param[7] = new MySqlParameter("@TenantName", member.TenantName);
            param[8] = new MySqlParameter("@TrackMode", member.TrackMode);
            param[9] = new MySqlParameter("@MachineId", member.MachineId);
            param[10] = new MySqlParameter("@StartDate", Get_DbDate(member.StartDate));
            param[11] = new MySqlParameter("@EndDate", Get_DbDate(member.EndDate));
            param[12] = new MySqlParameter("@UpdatedBy", member.UpdatedBy);
            param[13] = new MySqlParameter("@UpdatedDate", Get_DbDate(member.UpdatedDate));
            param[14] = new MySqlParameter("@Reason", member.Reason);
            param[15] = new MySqlParameter("@MachineTime", Get_DbDate(member.MachineTime));
            param[16] = new MySqlParameter("@ServerTime", Get_DbDate(member.ServerTime));
            param[17] = new MySqlParameter("@TimeType", member.TimeType);
            param[18] = new MySqlParameter("@MachineTimeVerifiedBy", member.MachineTimeVerifiedBy);
            param[19] = new MySqlParameter("@VerifiedTime", member.VerifiedTime);
            param[20] = new MySqlParameter("@VerifiedComments", member.VerifiedComments);
            param[21] = new MySqlParameter("@vGuid", member.vGuid);
            param[22] = new MySqlParameter("@MemberProductInfoId", member.MemberProductInfoId);
            param[23] = new MySqlParameter("@UnChargeablenoShow", member.UnChargeablenoShow);
            param[24] = new MySqlParameter("@Used", member.Used);
            param[25] = new MySqlParameter("@TotalUsed", member.TotalUsed);
            param[26] = new MySqlParameter("@TotalBooked", member.TotalBooked);
            param[27] = new MySqlParameter("@TotalNoShow", member.TotalNoShow);
            param[28] = new MySqlParameter("@IsLatest", member.IsLatest);
            return param;
        }

        // Dates are stored as the tenant's wall-clock time (DATETIME); the offset is dropped.
        private static object Get_DbDate(DateTimeOffset? value)
        {
            // DateTimeOffset.DateTime gives the clock reading with Kind Unspecified, so 18:00
            // +05:30 becomes 18:00, not the UTC 12:30. A null value becomes DBNull.Value.
            if (value.HasValue)
            {
                return value.Value.DateTime;
            }
            return DBNull.Value;
        }

        /// <summary>
        /// Counterpart of Get_DbDate for reads. The column's clock time is labelled with the tenant
        /// zone's offset through TimeZoneConverter.ToDateTimeOffset, and a NULL or missing value
        /// gives null.
        /// </summary>
        private static DateTimeOffset? Assign_DateTimeOffset(object value, string timeZone)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            return TimeZoneConverter.ToDateTimeOffset(Convert.ToDateTime(value), timeZone);
        }

        /// <summary>
        /// The Assign_ helpers share one rule: null or DBNull gives null, and anything else goes
        /// through the matching Convert method. That method can still throw on text it cannot parse
        /// or on numbers out of range.
        /// </summary>
        private static string Assign_String(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            return Convert.ToString(value);
        }

        private static int? Assign_NullableInt(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            return Convert.ToInt32(value);
        }

        private static long? Assign_NullableLong(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            return Convert.ToInt64(value);
        }

        /// <summary>
        /// Convert.ToBoolean turns any non-zero number into true; a string value must read True or
        /// False, or it throws FormatException.
        /// </summary>
        private static bool? Assign_NullableBool(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            return Convert.ToBoolean(value);
        }

        #endregion
    }
}
