/*
 * Static wrappers that run named MySQL stored procedures through SqlHelper for schedules, class
 * and appointment members and users, purposes, recurrence, commissions, waitlists and reports.
 * Methods return data in one of three ways. Some open their own connection in a using block and
 * return a DataSet or DataTable that is fully filled before the connection is disposed. Some pass
 * a connection string or connection and return a live MySqlDataReader that the caller must read
 * and close. Others run inside a MySqlTransaction the caller supplies, so their writes commit or
 * roll back with the caller's other work. The class keeps no state beyond private constants that
 * hold procedure names, and several constants and wrappers reach the same procedure.
 */
using System;
using MySql.Data.MySqlClient;
using System.Data;
using Microsoft.ApplicationBlocks.Data;

namespace AldeRix.VelneVik
{
    /// <summary>
    /// Every member is static and inherits GetConnection and GetConnectionString from DataProvider,
    /// so this class is used only as a set of call points and is never instantiated for state.
    /// </summary>
    public class ScheduleDAL : DataProvider
    {
        /// <summary>
        /// The table is copied out of the filled DataSet before the using block disposes the
        /// connection, so it stays readable after return. The procedure must return at least one
        /// result set, or indexing Tables[0] throws.
        /// </summary>
        public static DataTable Get_MemberProductInfoIds_ByGUID(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, PROC_GET_MEMBERPRODUCTINFOIDS_BYGUID, param).Tables[0];
            }
        }

        /// <summary>
        /// The whole batch travels as one JSON string, the only positional value, inside the
        /// caller's transaction; the result is the affected-row count, and commit or rollback is
        /// left to the caller. Commision_Status_Update further down does the single-item form on
        /// its own connection instead.
        /// </summary>
        public static int Commision_Status_Update_bulk(MySqlTransaction ObjTran, string objJSON)
        {
            return SqlHelper.ExecuteNonQuery(ObjTran, PROC_COMMISION_STATUS_UPDATE_BULK, new object[] { objJSON });
        }


        #region Schedule Recurring
        /// <summary>
        /// The reader stays open on the transaction's connection. Connector/NET allows one open
        /// reader per connection, so the caller must close this reader before any other command
        /// runs in the same transaction, including the cross-reference inserts that follow a
        /// schedule insert.
        /// </summary>
        public static MySqlDataReader Schedule_Recurring_Insert(MySqlTransaction ObjTran, string objJSON)
        {
            return SqlHelper.ExecuteReader(ObjTran, SCHEDULE_RECURRING_INSERT, new object[] { objJSON});
        }

        /// <summary>
        /// Shares its procedure with the Schedule_Recurring_Update overload below that takes a
        /// MySqlParameter[]; C# chooses by the second argument's type, so a string gives this
        /// reader and a parameter array gives the scalar converted to long.
        /// </summary>
        public static MySqlDataReader Schedule_Recurring_Update(MySqlTransaction ObjTran, string objJSON)
        {
            return SqlHelper.ExecuteReader(ObjTran, SCHEDULE_RECURRING_UPDATE, new object[] { objJSON });
        }
        /// <summary>
        /// These JSON wrappers reach the same procedures as Schedule_Members_Recurring_* and
        /// Schedule_Users_Recurring_*, which take parameter arrays. A change to a procedure's
        /// parameter list must be matched in both call shapes.
        /// </summary>
        public static int ScheduleXref_Members_Recurring_Insert(MySqlTransaction ObjTran, string objJSON)
        {
            return SqlHelper.ExecuteNonQuery(ObjTran, SCHEDULEXREF_MEMBERS_RECURRING_INSERT, new object[] { objJSON });
        }

        public static int ScheduleXref_Members_Recurring_Update(MySqlTransaction ObjTran, string objJSON)
        {
            return SqlHelper.ExecuteNonQuery(ObjTran, SCHEDULEXREF_MEMBERS_RECURRING_UPDATE, new object[] { objJSON });
        }

        public static int ScheduleXRef_Users_Recurring_Insert(MySqlTransaction ObjTran, string objJSON)
        {
            return SqlHelper.ExecuteNonQuery(ObjTran, SCHEDULEXREF_USERS_RECURRING_INSERT, new object[] { objJSON });
        }

        public static int ScheduleXRef_Users_Recurring_Update(MySqlTransaction ObjTran, string objJSON)
        {
            return SqlHelper.ExecuteNonQuery(ObjTran, SCHEDULEXREF_USERS_RECURRING_UPDATE, new object[] { objJSON });
        }
        #endregion

        #region Schedule-Member
        /// <summary>
        /// Values go positionally as schedule id, cross-reference id, then JSON, so that order must
        /// match the procedure. Convert.ToInt32 turns a null scalar (no row returned) into 0 and
        /// throws InvalidCastException on a DBNull first cell. Schedule_Members_Update calls the
        /// same procedure but returns the affected-row count instead of this scalar.
        /// </summary>
        public static int ScheduleXref_Members_Update(MySqlTransaction ObjTran, long p_ScheduleId, long p_Xref_ScheduleId,string objJSON)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(ObjTran, SCHEDULEXREF_MEMBERS_UPDATE, new object[] { p_ScheduleId, p_Xref_ScheduleId,objJSON }));
        }

        /// <summary>
        /// Same procedure as Schedule_Members_Insert below; here it receives the previous
        /// cross-reference id first and the JSON payload second.
        /// </summary>
        public static int ScheduleXref_Members_Insert(MySqlTransaction ObjTran, long OldXref_ScheduleId, string objJSON)
        {
            return SqlHelper.ExecuteNonQuery(ObjTran, SCHEDULEXREF_MEMBERS_INSERT, new object[] { OldXref_ScheduleId,objJSON });
        }

        /// <summary>
        /// PROC_SCHEDULEXREF_USERS_INSERT differs from SCHEDULEXREF_USERS_INSERT only in letter
        /// case. MySQL routine names are not case-sensitive, so this wrapper and
        /// Schedule_Users_Insert call the same procedure with different argument shapes.
        /// </summary>
        public static int ScheduleXRef_Users_Insert(MySqlTransaction ObjTran, long OldXref_ScheduleId, string objJSON)
        {
            return SqlHelper.ExecuteNonQuery(ObjTran, PROC_SCHEDULEXREF_USERS_INSERT, new object[] { OldXref_ScheduleId,objJSON });
        }

        /// <summary>
        /// Mirrors ScheduleXref_Members_Update for users: same positional order, same null-to-0
        /// conversion, and the constant names the same routine as SCHEDULEXREF_USERS_UPDATE.
        /// </summary>
        public static int ScheduleXref_Users_Update(MySqlTransaction ObjTran, long p_ScheduleId, long p_Xref_ScheduleId,string objJSON)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(ObjTran, PROC_SCHEDULEXREF_USERS_UPDATE, new object[] { p_ScheduleId, p_Xref_ScheduleId,objJSON }));
        }

        /// <summary>
        /// These slot lookups open their own connection outside any transaction. Under InnoDB's
        /// default isolation they do not see rows that a caller's still-open transaction has
        /// written.
        /// </summary>
        public static DataTable BlockAppointmentSlot(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, PROC_BLOCKAPPOINTMENTSLOT, param).Tables[0];
            }
        }

        public static DataTable BlockAppointmentSlot_AppointmentWith(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, PROC_BLOCKAPPOINTMENTSLOT_APPOINTMENTWITH, param).Tables[0];
            }
        }
        /// <summary>
        /// Returns the whole DataSet instead of Tables[0], so callers can read every result set the
        /// procedure sends. A procedure that returns no result set gives an empty Tables collection
        /// here rather than an exception.
        /// </summary>
        public static DataSet BlockAppointmentSlot_Room(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, PROC_BLOCKAPPOINTMENTSLOT_ROOM, param);
            }
        }
        #endregion

        #region Schedule-Purpose

        /// <summary>
        /// Each value is passed to SqlHelper as a stored-procedure name, so it must match a routine
        /// in the database exactly apart from case.
        /// </summary>
        private const String SCHEDULE_PURPOSE_GETBYCOMPANYID = "Schedule_Purpose_GetByCompanyId";
        private const String SCHEDULE_PURPOSE_GETBYTENANTID = "Schedule_Purpose_GetByTenantId";
        private const String SCHEDULE_PURPOSE_GETBYTENANTID_NEW = "Schedule_Purpose_GetByTenantId_New";
        private const String SCHEDULE_PURPOSE_GETBYPURPOSEID = "Schedule_Purpose_GetByPurposeId";
        private const String SCHEDULE_PURPOSE_GETBYXREF_SCHEDULEID = "Schedule_Purpose_GetByXref_ScheduleId";
        private const String SCHEDULE_PURPOSE_INSERT = "Schedule_Purpose_Insert";
        private const String SCHEDULE_PURPOSE_UPDATE = "Schedule_Purpose_Update";
        private const String SCHEDULE_PURPOSE_DELETE = "Schedule_Purpose_Delete";
        private const String SCHEDULE_PURPOSE_PRODUCTTYPE_INSERT = "Schedule_Purpose_ProductType_Insert";
        private const String SCHEDULE_PURPOSE_PRODUCTTYPE_GETBYTENANTID = "Schedule_Purpose_ProductType_GetByTenantId";


        /// <summary>
        /// The affected-row count is held in r until the using block has disposed the connection.
        /// This call is not part of any caller transaction, so a later rollback elsewhere does not
        /// undo it.
        /// </summary>
        public static int Commision_Status_Update(MySqlParameter[] param)
        {
            int r;
            using (MySqlConnection connection = GetConnection())
            {
                r = SqlHelper.ExecuteNonQuery(connection, PROC_COMMISION_STATUS_UPDATE, param);
            }
            return r;
        }
       

        public static DataTable ScheduleXref_Members_GetAll(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, PROC_SCHEDULEXREF_MEMBERS_GETALL, param).Tables[0];
            }
        }

        /// <summary>
        /// When the procedure returns no result set, the check on Tables.Count returns the empty
        /// DataTable created at the start instead of throwing, unlike the other Tables[0] wrappers.
        /// The DataSet created first is replaced by the helper's result.
        /// </summary>
        public static DataTable Automated_WaitList_Upgrade(MySqlParameter[] param)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            using (MySqlConnection connection = GetConnection())
            {
                ds = SqlHelper.ExecuteDataset(connection, PROC_AUTOMATED_WAITLIST_UPGRADE, param);
            }
            if (ds.Tables.Count > 0)
            {
                dt = ds.Tables[0];
            }
            return dt;
        }

        /// <summary>
        /// This write and those in the next four methods each run on a fresh connection with no
        /// transaction, and they return the affected-row count.
        /// </summary>
        public static int Schedule_LiveData_Update(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(connection, PROC_SCHEDULE_LIVEDATA_UPDATE, param);
            }
        }

        public static int Schedule_OtherData_Update(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(connection, PROC_SCHEDULE_OTHERDATA_UPDATE, param);
            }
        }

        public static int DelaiedPaymentMemberList_UpdateBookedInfo(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(connection, PROC_DELAIEDPAYMENTMEMBERLIST_UPDATEBOOKEDINFO, param);
            }
        }

        public static int RepeatSummary_update(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(connection, REPEATSUMMARY_UPDATE, param);
            }
        }

        public static int IntimationDate_Update_Bulk_Recursive(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(connection, INTIMATIONDATE_UPDATE_BULK_RECURSIVE, param);
            }
        }

        /// <summary>
        /// The full DataSet is returned, so every result set is still available after the
        /// connection is disposed.
        /// </summary>
        public static DataSet DelaiedPaymentMemberList_GetAll(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, PROC_DELAIEDPAYMENTMEMBERLIST_GETALL, param);
            }
        }
        public static DataSet Schedule_GetByXREF_ScheduleId_Validate(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, SCHEDULE_GETBYXREF_SCHEDULEID_VALIDATE, param);
            }
        }

        /// <summary>
        /// SqlHelper opens the connection from the connection string. The caller owns the returned
        /// reader and must close it after reading. This calls Proc_GetByPurposeId, which is a
        /// different routine from the one Schedule_Purpose_GetByPurposeId below uses.
        /// </summary>
        public static MySqlDataReader Schedule_Purpose_GetById(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), PROC_GETBYPURPOSEID, param);
        }

        public static MySqlDataReader Schedule_Purpose_GetByCompanyId(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_PURPOSE_GETBYCOMPANYID, param);
        }

        public static MySqlDataReader Schedule_Purpose_GetByTenantId(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_PURPOSE_GETBYTENANTID_NEW, param);
        }

        /// <summary>
        /// Calls Schedule_Purpose_GetByPurposeId rather than the Proc_GetByPurposeId routine used
        /// by Schedule_Purpose_GetById, and returns a filled DataSet instead of a reader.
        /// </summary>
        public static DataSet Schedule_Purpose_GetByPurposeId(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, SCHEDULE_PURPOSE_GETBYPURPOSEID, param);
            }
        }

        public static MySqlDataReader Schedule_Purpose_GetByXref_ScheduleId(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_PURPOSE_GETBYXREF_SCHEDULEID, param);
        }

        /// <summary>
        /// The purpose writes in this method and the three after it all take the caller's
        /// transaction. A purpose insert and its product-type inserts can therefore commit or roll
        /// back together. Each returns the affected-row count.
        /// </summary>
        public static int Schedule_Purpose_Insert(MySqlTransaction tran , MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, SCHEDULE_PURPOSE_INSERT, param);
        }

        public static int Schedule_Purpose_Update(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, SCHEDULE_PURPOSE_UPDATE, param);
        }

        public static int Schedule_Purpose_Delete(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, SCHEDULE_PURPOSE_DELETE, param);
        }

        public static int Schedule_Purpose_ProductType_Insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, SCHEDULE_PURPOSE_PRODUCTTYPE_INSERT, param);
        }

        public static DataSet Schedule_Purpose_ProductType_GetByTenantId(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, SCHEDULE_PURPOSE_PRODUCTTYPE_GETBYTENANTID, param);
            }
        }
        #endregion

        #region Schedule
        /// <summary>
        /// Procedure names for the core schedule writes and reads. Several are also reached through
        /// differently named constants in the report region that hold the same text.
        /// </summary>
        private const String SCHEDULE_INSERT = "Schedule_Insert";
        private const String SCHEDULEXREF_USERS_INSERT = "ScheduleXref_Users_Insert";
        private const String SCHEDULEXREF_MEMBERS_INSERT = "ScheduleXref_Members_Insert";

        private const String SCHEDULE_UPDATE = "Schedule_Update";
        private const String SCHEDULE_DETAILS_GET_ALL = "Schedule_Details_Get_All";
        private const String SCHEDULEXREF_USERS_UPDATE = "ScheduleXref_Users_Update";
        private const String SCHEDULEXREF_MEMBERS_UPDATE = "ScheduleXref_Members_Update";

        private const String SCHEDULE_RECURRING_INSERT = "Schedule_Recurring_Insert";
        private const String SCHEDULEXREF_MEMBERS_RECURRING_INSERT = "Schedulexref_Members_Recurring_Insert";
        private const String SCHEDULEXREF_USERS_RECURRING_INSERT = "Schedulexref_Users_Recurring_Insert";

        private const String SCHEDULE_RECURRING_UPDATE = "Schedule_Recurring_update";
        private const String SCHEDULEXREF_MEMBERS_RECURRING_UPDATE = "Schedulexref_Members_Recurring_update";
        private const String SCHEDULEXREF_USERS_RECURRING_UPDATE = "Schedulexref_Users_Recurring_update";
        
        private const string SCHEDULE_HISTORY_GETDATES = "Schedule_History_GetDates";

        private const String SCHEDULE_GETSCHEDULE = "Schedule_GetSchedule";
        private const String SCHEDULE_GETSCHEDULE_NEW = "Schedule_GetSchedule_New";
        private const String SCHEDULE_GETSCHEDULE_LIST = "Schedule_GetSchedule_LIST";
        private const String SCHEDULE_ISOVERLAPPING = "Schedule_IsOverLapping";
        private const String SCHEDULE_CANCREATEAPPOINTMENT = "Schedule_CanCreateAppointment";
        private const String SCHEDULE_CANCREATEAPPOINTMENT_NEW = "Schedule_CanCreateAppointment_New";
        private const String SCHEDULE_GETBYXREF_SCHEDULEID = "Schedule_GetByXREF_ScheduleId";
        private const string SCHEDULE_GETFOLLOWING = "Schedule_GetFollowing";
        private const String SCHEDULE_HISTORY_GETBYXREF_SCHEDULEID = "Schedule_History_GetByXREF_ScheduleId";
        private const String SCHEDULE_HISTORY_GETBYHISTORYID = "Schedule_History_GetByHistoryId";
        private const string SCHEDULE_VALIDATEAPPOINTMENTUPDATE = "Schedule_ValidateAppointmentUpdate";
        private const string SCHEDULE_MEMBERAPPOINTMENTSTATUS_UPDATE = "Schedule_MemberAppointmentStatus_Update";

        private const string SCHEDULE_USER_BYAPPOINTMENTTAKEN = "Schedule_User_ByAppointmentTaken";
        private const string SCHEDULE_PURPOSE_BYAPPOINTMENTTAKEN = "Schedule_Purpose_ByAppointmentTaken";
        private const string SCHEDULE_GETSCHEDULE_BYMEMBER = "Schedule_GetSchedule_ByMember";

        private const string SCHEDULE_APPOINTMENT_UPDATECHARGED = "schedule_appointment_updatecharged";

        private const String SCHEDULE_CALANDER_FV_GETMEMBERLIST = "schedule_calander_fv_getmemberlist";
        private const String SCHEDULE_WEBAPPOINTMENT_GETMEMBERDETAILS = "Schedule_WebAppointment_GetMemberDetails";
        private const String SCHEDULE_ISMANUALSTATUSUPDATEDISALLOWED = "Schedule_IsManualStatusUpdateDisallowed";
        
        private const String SCHEDULE_LASTCLASSMEMBERS     = "SCHEDULE_LastClassmembers";

        private const String SCHEDULE_MEMBERICONINFO_GETBYXREF_SCHEDULEID = "Schedule_MemberIconInfo_GetByXREF_ScheduleId";

        /// <summary>
        /// The reader holds the transaction's connection. It must be read and closed before the
        /// member or user cross-reference inserts run on that transaction, or Connector/NET rejects
        /// the next command.
        /// </summary>
        public static MySqlDataReader Schedule_Insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(tran, SCHEDULE_INSERT, param);
        }

        /// <summary>
        /// Convert.ToInt64 turns a null scalar (no row) into 0 and throws on DBNull, so a 0 result
        /// means the procedure selected nothing.
        /// </summary>
        public static long Schedule_Update(MySqlTransaction tran, MySqlParameter[] param)
        {
            return Convert.ToInt64(SqlHelper.ExecuteScalar(tran, SCHEDULE_UPDATE, param));
        }

        /// <summary>
        /// ExecuteNonQuery's int row count is widened to long. The value is a count of affected
        /// rows, not a generated id, even though Schedule_Update returns an id-like long.
        /// </summary>
        public static long Schedule_Members_Insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, SCHEDULEXREF_MEMBERS_INSERT, param);
        }

        public static long Schedule_Users_Insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, SCHEDULEXREF_USERS_INSERT, param);
        }

        public static long Schedule_Users_Update(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, SCHEDULEXREF_USERS_UPDATE, param);
        }

        public static long Schedule_Members_Update(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, SCHEDULEXREF_MEMBERS_UPDATE, param);
        }

        /// <summary>
        /// This is the parameter-array overload of Schedule_Recurring_Update. It returns the first
        /// cell as long, with null becoming 0, while the JSON overload above returns a reader from
        /// the same procedure.
        /// </summary>
        public static long Schedule_Recurring_Update(MySqlTransaction tran, MySqlParameter[] param)
        {
            return Convert.ToInt64(SqlHelper.ExecuteScalar(tran, SCHEDULE_RECURRING_UPDATE, param));
        }

        public static long Schedule_Users_Recurring_Insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, SCHEDULEXREF_USERS_RECURRING_INSERT, param);
        }

        public static long Schedule_Users_Recurring_Update(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, SCHEDULEXREF_USERS_RECURRING_UPDATE, param);
        }

        public static long Schedule_Members_Recurring_Insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, SCHEDULEXREF_MEMBERS_RECURRING_INSERT, param);
        }

        public static long Schedule_Members_Recurring_Update(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, SCHEDULEXREF_MEMBERS_RECURRING_UPDATE, param);
        }

		 /// <summary>
		 /// The two ids are passed as raw positional values, not named parameters, so their order
		 /// (Xref_ScheduleId, then MemberId) must match the procedure's parameter order.
		 /// </summary>
		 public static MySqlDataReader Schedule_BaseMembership_GetAll(Int64 Xref_ScheduleId, Int32 MemberId)
        {
            return SqlHelper.ExecuteReader(DataProvider.GetConnectionString(), PROC_SCHEDULE_BASEMEMBERSHIP, Xref_ScheduleId, MemberId);
        }
        
        /// <summary>
        /// Same procedure and argument order, but it runs on the caller's transaction, so it sees
        /// rows that transaction has written and not yet committed. The reader must be closed
        /// before the transaction's next command.
        /// </summary>
        public static MySqlDataReader Schedule_BaseMembership_GetAll(Int64 Xref_ScheduleId, Int32 MemberId, MySqlTransaction tran)
        {
            return SqlHelper.ExecuteReader(tran, PROC_SCHEDULE_BASEMEMBERSHIP, Xref_ScheduleId, MemberId);
        }

        /// <summary>
        /// Returns the procedure's first cell as long. A null scalar becomes 0, and a DBNull
        /// throws.
        /// </summary>
        public static long Class_Status_Update(MySqlTransaction tran, MySqlParameter[] param)
        {
            return Convert.ToInt64(SqlHelper.ExecuteScalar(tran, CLASS_STATUS_UPDATE, param));
        }

        /// <summary>
        /// Despite the name, this only reads: it returns the first table produced by the
        /// commission-calculation procedure on its own connection. It throws if the procedure
        /// returns no result set.
        /// </summary>
        public static DataTable Trainer_Commission_Update(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, PROC_CLASSCOMMISION_CALCULATE, param).Tables[0];
            }
        }

        /// <summary>
        /// Returns the first cell of the first row as text using Convert.ToString, inside the
        /// caller's transaction.
        /// </summary>
        public static string Class_Status_Update_Cancelled(MySqlTransaction tran, MySqlParameter[] param)
        {
            return Convert.ToString(SqlHelper.ExecuteScalar(tran, CLASS_STATUS_UPDATE_CANCELLED, param));
        }

        public static MySqlDataReader Schedule_History_GetDates(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_HISTORY_GETDATES, param);
        }

        public static MySqlDataReader Schedule_GetSchedule(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_GETSCHEDULE, param);
        }

        public static MySqlDataReader Schedule_GetSchedule_New(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_GETSCHEDULE_NEW, param);
        }


        /// <summary>
        /// Runs the same procedure as Schedule_GetScheduleList. This form streams rows through a
        /// reader the caller must close; the DataSet form below buffers every result set before its
        /// connection is disposed.
        /// </summary>
        public static MySqlDataReader Schedule_GetSchedule_List(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_GETSCHEDULE_LIST, param);
        }

        public static DataSet Schedule_GetScheduleList(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, SCHEDULE_GETSCHEDULE_LIST, param);
            }
        }

        public static MySqlDataReader Schedule_IsOverLapping(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_ISOVERLAPPING, param);
        }

        public static MySqlDataReader Schedule_CanCreateAppointment(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_CANCREATEAPPOINTMENT, param);
        }
        
         /// <summary>
         /// A call with only a parameter array binds to this overload, because C# prefers a
         /// candidate that needs no default argument filled in.
         /// </summary>
         public static MySqlDataReader Schedule_CanCreateAppointment_New(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_CANCREATEAPPOINTMENT_NEW, param);
        }

        /// <summary>
        /// Reached only when a second argument is written out. Passing null explicitly follows the
        /// connection-string path, so Schedule_CanCreateAppointment_New(p, null) behaves like the
        /// one-argument overload. Passing a transaction runs the check inside it, so the check sees
        /// that transaction's uncommitted schedule rows.
        /// </summary>
        public static MySqlDataReader Schedule_CanCreateAppointment_New(MySqlParameter[] param, MySqlTransaction tran = null)
        {
            if (tran == null)
                return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_CANCREATEAPPOINTMENT_NEW, param);
            else
                return SqlHelper.ExecuteReader(tran, SCHEDULE_CANCREATEAPPOINTMENT_NEW, param);
        }

        public static MySqlDataReader Schedule_GetByXREF_ScheduleId(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_GETBYXREF_SCHEDULEID, param);
        }

        /// <summary>
        /// The transaction form sees that transaction's own uncommitted writes. Its reader must be
        /// closed before the transaction's next command.
        /// </summary>
        public static MySqlDataReader Schedule_GetByXREF_ScheduleId(MySqlParameter[] param, MySqlTransaction tran)
        {
            return SqlHelper.ExecuteReader(tran, SCHEDULE_GETBYXREF_SCHEDULEID, param);
        }

        public static MySqlDataReader Schedule_GetFollowing(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_GETFOLLOWING, param);
        }

        public static MySqlDataReader Schedule_History_GetByXREF_ScheduleId(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_HISTORY_GETBYXREF_SCHEDULEID, param);
        }

        public static MySqlDataReader Schedule_History_GetByHistoryId(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_HISTORY_GETBYHISTORYID, param);
        }

        public static MySqlDataReader Schedule_ValidateAppintment(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_VALIDATEAPPOINTMENTUPDATE, param);
        }

        /// <summary>
        /// The first column of the first row is unboxed directly, so it must be a boxed Int64. An
        /// Int32 or decimal value throws InvalidCastException, and zero rows throws
        /// IndexOutOfRangeException. The other scalar wrappers use Convert.ToInt64, which accepts
        /// any numeric type.
        /// </summary>
        public static long Schedule_MemberAppointmentStatus_Update(MySqlTransaction tran, MySqlParameter[] param)
        {
            return (long)SqlHelper.ExecuteDataset(tran, SCHEDULE_MEMBERAPPOINTMENTSTATUS_UPDATE, param).Tables[0].Rows[0][0];
        }

        public static MySqlDataReader Schedule_Users_ByAppointment(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_USER_BYAPPOINTMENTTAKEN, param);
        }

        public static MySqlDataReader Schedule_Purpose_ByAppointment(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_PURPOSE_BYAPPOINTMENTTAKEN, param);
        }

        public static MySqlDataReader Schedule_GetSchedule_ByMember(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_GETSCHEDULE_BYMEMBER, param);
        }

        public static MySqlDataReader Schedule_Calander_FV_GetMemberList(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_CALANDER_FV_GETMEMBERLIST, param);
        }

        /// <summary>
        /// Runs inside the caller's transaction, so the change is kept only if that transaction
        /// commits.
        /// </summary>
        public static int Schedule_Appointment_Updatecharged(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, SCHEDULE_APPOINTMENT_UPDATECHARGED, param);
        }

        public static MySqlDataReader Schedule_WebAppointment_GetMemberDetails(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), SCHEDULE_WEBAPPOINTMENT_GETMEMBERDETAILS, param);
        }

        /// <summary>
        /// Convert.ToBoolean maps 0 to false and any other number to true, and parses "True" or
        /// "False" text. A null scalar (no row) gives false, and DBNull throws
        /// InvalidCastException.
        /// </summary>
        public static bool Schedule_IsManualStatusUpdateDisallowed(MySqlTransaction tran, MySqlParameter[] param)
        {
            return Convert.ToBoolean(SqlHelper.ExecuteScalar(tran, SCHEDULE_ISMANUALSTATUSUPDATEDISALLOWED, param));
        }

        public static DataSet Schedule_lastClass_Members(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, SCHEDULE_LASTCLASSMEMBERS, param);
            }
        }

        public static DataSet Schedule_MemberIconInfo_GetByXREF_ScheduleId(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, SCHEDULE_MEMBERICONINFO_GETBYXREF_SCHEDULEID, param);
            }
        }

        #endregion

        #region Schedule_Report
        /// <summary>
        /// C# constants can be used before their declaration in a class, so the wrappers above
        /// already refer to several names declared here.
        /// </summary>
        private const String CLASS_STATUS_UPDATE = "Class_Status_Update";
        private const String PROC_CLASSCOMMISION_CALCULATE = "proc_classcommision_calculate";
        private const String CLASS_STATUS_UPDATE_CANCELLED = "Class_Status_Update_Cancelled";
        private const String PROC_CLASSREPORT_GETALL_DATA = "proc_ClassReport_GetAll_Data";
        private const String PROC_CLASSREPORT_GETALL_FILTER = "proc_ClassReport_GetAll_Filter";
        private const String PROC_GETBYPURPOSEID = "Proc_GetByPurposeId";
        private const String PROC_ROOM_TRAINERAVAILABILITY = "Proc_Room_TrainerAvailability";
        private const String PROC_SCHEDULE_BASEMEMBERSHIP = "Proc_Schedule_BaseMembership";
        private const String SCHEDULE_GETBYXREF_SCHEDULEID_VALIDATE = "Schedule_GetByXREF_ScheduleId_Validate";
        
        private const String SCHEDULE_VALIDATE_CHANGEIN_CLASS = "Schedule_Validate_ChangeIn_Class";
        private const String SCHEDULE_VALIDATE_CHANGEIN_APPOINTMENT = "Schedule_Validate_ChangeIn_Appointment";

        private const String PROC_AUTOMATED_WAITLIST_UPGRADE = "Proc_Automated_WaitList_Upgrade";
        private const String PROC_DELAIEDPAYMENTMEMBERLIST_GETALL = "Proc_DelaiedPaymentMemberList_GetAll";
        private const String PROC_DELAIEDPAYMENTMEMBERLIST_UPDATEBOOKEDINFO = "Proc_DelaiedPaymentMemberList_UpdateBookedInfo";

        private const String PROC_SCHEDULEXREF_MEMBERS_GETALL = "proc_ScheduleXref_Members_GetAll";

        private const String INTIMATIONDATE_UPDATE_BULK_RECURSIVE = "IntimationDate_Update_Bulk_Recursive";

        private const string REPEATSUMMARY_UPDATE = "RepeatSummary_update";
        private const String PROC_SCHEDULE_LIVEDATA_UPDATE = "Proc_Schedule_LiveData_Update";
        private const String PROC_SCHEDULE_OTHERDATA_UPDATE = "Proc_Schedule_OtherData_Update";
        private const String PROC_COMMISION_STATUS_UPDATE = "Proc_Commision_Status_Update";
        private const String PROC_BLOCKAPPOINTMENTSLOT = "Proc_BlockAppointmentSlot";

        private const String PROC_BLOCKAPPOINTMENTSLOT_APPOINTMENTWITH = "Proc_BlockAppointmentSlot_AppointmentWith";

        private const String PROC_BLOCKAPPOINTMENTSLOT_ROOM = "Proc_BlockAppointmentSlot_Room";
        /// <summary>
        /// Same routine names as SCHEDULEXREF_USERS_INSERT and SCHEDULEXREF_USERS_UPDATE apart from
        /// case, so the wrappers using either constant reach the same procedures.
        /// </summary>
        private const String PROC_SCHEDULEXREF_USERS_INSERT = "ScheduleXRef_Users_Insert";
        private const String PROC_SCHEDULEXREF_USERS_UPDATE = "ScheduleXref_Users_Update";

        private const String PROC_SCHEDULEXREF_MEMBERS_INSERT = "ScheduleXref_Members_Insert";
        private const String PROC_SCHEDULEXREF_MEMBERS_UPDATE = "ScheduleXref_Members_Update";
        private const String PROC_COMMISION_STATUS_UPDATE_BULK = "Commision_Status_Update_bulk";
        private const String PROC_GET_MEMBERPRODUCTINFOIDS_BYGUID = "Proc_Get_MemberProductInfoIds_ByGUID";
        private const String PROC_UPDATESCHEDULE_LIVEDATA_NEW = "Proc_UpdateSchedule_LiveData_New";
        private const String S_PROC_GETSESSIONOWNEROFPURPOSE = "proc_getsessionownerofpurpose";

        /// <summary>
        /// The constant name and its value differ. Code refers to the constant, but the database
        /// routine is the one named by the value.
        /// </summary>
        private const String SP_VALIDATE_CANCELONBEFORE_IN_MINUTE_SETTING = "get_class_appointment_cancelonorbefore_minutes";

        private const String SCHEDULE_BASEMEMBERSHIP_GETALL_WCREATE = "Schedule_Basemembership_Getall_WCreate";

        /// <summary>
        /// Returns the first result table on its own connection. It throws if the procedure returns
        /// no result set.
        /// </summary>
        public static DataTable dtgetsessionownerDAL(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, S_PROC_GETSESSIONOWNEROFPURPOSE, param).Tables[0];
            }
        }

        /// <summary>
        /// Runs inside the caller's transaction and returns a fully filled table. Unlike a reader,
        /// it leaves the connection free for the transaction's next command. The procedure must
        /// return at least one result set.
        /// </summary>
        public static DataTable Validate_cancelonbefore_in_minute_setting(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(tran, SP_VALIDATE_CANCELONBEFORE_IN_MINUTE_SETTING, param).Tables[0];
        }

        public static DataSet proc_ClassReport_GetAll_Filter(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, PROC_CLASSREPORT_GETALL_FILTER, param);
            }
        }

        public static DataSet proc_ClassReport_GetAll_Data(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, PROC_CLASSREPORT_GETALL_DATA, param);
            }
        }

        public static DataSet Room_TrainerAvailability(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, PROC_ROOM_TRAINERAVAILABILITY, param);
            }
        }

        public static DataSet Schedule_details_get_all(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, SCHEDULE_DETAILS_GET_ALL, param);
            }
        }

        /// <summary>
        /// This validation, like the class one below, reads on a separate connection. It checks
        /// committed data, not changes the caller is still holding in an open transaction.
        /// </summary>
        public static DataSet Schedule_Validate_ChangeIn_Appointment(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, SCHEDULE_VALIDATE_CHANGEIN_APPOINTMENT, param);
            }
        }

        public static DataSet Schedule_Validate_ChangeIn_Class(MySqlParameter[] param)
        {
            using (MySqlConnection connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, SCHEDULE_VALIDATE_CHANGEIN_CLASS, param);
            }
        }

        /// <summary>
        /// The DataSet is fully filled before return, so callers do not depend on the connection
        /// from GetConnection staying open.
        /// </summary>
        public static DataSet GetRecurringSchedules(MySqlParameter[] param)
        {
            var cn =  DataProvider.GetConnection();
            return SqlHelper.ExecuteDataset(cn, GetRecurringSchedule, param);
        }

        /// <summary>
        /// The C# name is reused as the routine name here. For the next two constants the C# name
        /// and the routine name differ.
        /// </summary>
        const string GetRecurringSchedule = "GetRecurringSchedule";


        public static DataSet GetSchedulesList(MySqlParameter[] param)
        {
            var cn = DataProvider.GetConnection();
            return SqlHelper.ExecuteDataset(cn, GetScheduleList, param);
        }
        /// <summary>
        /// Constant name and routine name differ, so the procedure to look for in the database is
        /// Proc_api_getusersclasslist.
        /// </summary>
        const string GetScheduleList = "Proc_api_getusersclasslist";

        public static DataSet GetSchedulesById(MySqlParameter[] param)
        {
            var cn = DataProvider.GetConnection();
            return SqlHelper.ExecuteDataset(cn, getSchedulebyid, param);
        }
        const string getSchedulebyid = "PROC_API_ScheduleById";

        #endregion

        /// <summary>
        /// The reader streams over the connection taken from GetConnection, so rows can be read
        /// only while that connection is open. The caller must close the reader when finished.
        /// </summary>
        public static MySqlDataReader Schedule_BaseMembership_GetAll_WCreate(MySqlParameter[] param)
        {
            var connection = DataProvider.GetConnection();
            return SqlHelper.ExecuteReader(connection, SCHEDULE_BASEMEMBERSHIP_GETALL_WCREATE, param);
        }
    }
}
