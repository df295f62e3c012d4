/*
 * Wraps MySQL stored procedures behind static methods. Read methods obtain a connection and hand
 * back a live MySqlDataReader. Merge and update methods push a DataTable or a parameter list into
 * a procedure and return its scalar result. Reads come in two shapes: thin calls into
 * SqlHelper.ExecuteReader, and hand-built commands that set their own timeout, rename each
 * parameter from "@Name" to "p_Name" and execute with CloseConnection, so the reader owns the
 * connection. Most merges serialize a whole DataTable to JSON as one argument and run in the
 * caller's transaction; the error-log merge instead builds two SQL statement strings through
 * dttoquery, and every table-based merge first pads an empty table with one blank row.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using Newtonsoft.Json;

namespace AccessControl_V2_Service.DataAccessLayer
{
    /// <summary>
    /// Holds only static members. Connections come from the inherited DataProvider.GetConnection,
    /// and each procedure name used below is one of the constants in the Const region.
    /// </summary>
    public class AccessControlSQL : DataProvider
    {
        #region Const
        /// <summary>
        /// Stored procedure names, used as the CommandText of StoredProcedure commands or passed to
        /// SqlHelper. The string value, not the constant's name, decides which procedure runs: the
        /// two GETCOUNT constants at the end point to TotalCount procedures.
        /// </summary>
        const string S_AC_V2_MEMBERENROLLMENT_MERGE = "AC_V2_MEMBERENROLLMENT_MERGE";
        const string S_AC_V2_MEMBERTIMESTAMP_MERGE = "AC_V2_MEMBERTIMESTAMP_MERGE";
        const string S_AC_V2_USERTIMESTAMP_MERGE = "AC_V2_USERTIMESTAMP_MERGE";
        const string S_MemberProduct_Info_update_fromPVM = "MemberProduct_Info_update_fromPVM";
        const string S_MemberProduct_Freeze_Update_fromPVM = "MemberProduct_Freeze_Update_fromPVM";
        const string S_AC_V2_USERSHIFT_MERGE = "Ac_V2_UserShift_Merge";                                                                                             
        const string S_AC_V2_USERSHIFTTIMESTAMP_MERGE = "Ac_V2_UserShiftTimeStamp_Merge";                                                                           
        const string S_AC_V2_AUTHMACHINETENANTCONFIG_UPDATE = "Ac_V2_AuthMachineTenantConfig_Update";                                                               
        const string S_AC_V2_ERRORLOG_MERGE = "Ac_V2_ErrorLog_Merge";
        const string S_Ac_V2_PalmMatchingDetails_Merge = "Ac_V2_PalmMatchingDetails_Merge";
        const string S_AC_V2_USERS_MERGE = "Ac_V2_Users_Merge";
        const string S_AC_V2_SCHEDULE_MERGE = "Ac_V2_Schedule_Merge";
        const string S_AC_V2_SCHEDULEXREF_USERS_MERGE = "Ac_V2_ScheduleXref_Users_Merge";
        const string S_AC_V2_SCHEDULXREF_MEMBERS_MERGE = "Ac_V2_SchedulXref_Members_Merge";
        const string S_AC_V2_SCHEDULE_Offline_MERGE = "Ac_V2_Schedule_Offline_Merge";
        const string S_AC_V2_SCHEDULEXREF_USERS_Offline_MERGE = "Ac_V2_ScheduleXref_Users_Offline_Merge";
        const string S_AC_V2_SCHEDULXREF_MEMBERS_Offline_MERGE = "Ac_V2_SchedulXref_Members_Offline_Merge";
        const string S_AC_V2_FaceTemplate_MERGE = "Ac_V2_FaceTemplate_Merge";
        const string S_AC_V2_FaceImage_MERGE = "Ac_V2_FaceImage_Merge";
        const string S_AC_V2_SYNC_INSERT = "Ac_V2_Sync_Insert";                                                                                                     
        const string S_AC_V2_AUTHMACHINETENANTCONFIG_GETALL_SYNC = "AC_V2_AuthMachineTenantConfig_GetAll_Sync";                                                     
        const string S_AC_V2_AUTHMACHINETENANTCONFIG_GETRELATEDMACHINES = "Ac_V2_AuthMachineTenantConfig_GetRelatedMachines";                                     
        const string S_AC_V2_AUTHMACHINETENANTCONFIG_GETRELATEDMACHINES_BYUSER = "Ac_V2_AuthMachineTenantConfig_GetRelatedMachines_ByUser";
        const string S_AC_V2_ACCESSVERIFICATIONCUSTOMER_GETALL_SYNC = "AC_V2_centralized_AccessVerificationCustomer_GetAll_Sync";                                  
        const string S_AC_V2_CENTRALIZED_BATCHWISE_ACCESSVERIFICATIONCUSTOMER_GETALL_SYNC = "AC_V2_centralized_batchwise_AVCustomer_GetAll_Sync";
        const string S_AC_V2_MemberProduct_Freeze_GetAll_Sync = "AC_V2_MemberProduct_Freeze_GetAll_Sync";
        const string S_AC_V2_MEMBERENROLLMENT_GETALL_SYNC = "AC_V2_centralized_MemberEnrollment_GetAll_Sync";
        const string S_AC_V2_CENTRALIZED_BATCHWISE_MEMBERENROLLMENT_GETALL_SYNC = "Ac_V2_centralized_batchwise_MemberEnrollment_GetAll_Sync";
        const string S_PROC_DATA_GETLIVEMEMBER_FORACCONTROL = "Ac_V2_GetLiveMember_GetAll_Sync";
        const string S_AC_V2_FaceTemplate_GETALL_SYNC = "Ac_V2_FaceTemplate_GetAll_Sync";
        const string S_AC_V2_FaceImage_GETALL_SYNC = "Ac_V2_FaceImage_GetAll_Sync";
        const string S_AC_V2_MEMBERTIMESTAMP_GETALL_SYNC = "Ac_V2_MemberTimeStamp_GetAll_Sync";
        const string S_AC_V2_USERTIMESTAMP_GETALL_SYNC = "Ac_V2_UserTimeStamp_GetAll_Sync";
        const string S_AC_V2_USERSHIFT_GETALL_SYNC = "Ac_V2_UserShift_GetAll_Sync";
        const string S_AC_V2_USERSHIFTTIMESTAMP_GETALL_SYNC = "Ac_V2_UserShiftTimeStamp_GetAll_Sync";
        const string S_AC_V2_AC_USERS_GETALL_SYNC = "AC_V2_centralized_USERS_GETALL_SYNC";                                                                          
        const string S_AC_V2_VALIDATEMACHINECONFIG = "Ac_V2_ValidateMachineConfig";                                                                                 
        const string S_AC_V2_SYNC_GETLASTSYNCINFO = "Ac_V2_Sync_GetLastSyncInfo";                                                                                   
        const string S_AC_V2_SCHEDULE_GETALL_SYNC = "AC_V2_Schedule_GetAll_Sync";
        const string S_AC_V2_ScheduleXref_Members_GetAll_Sync = "AC_V2_ScheduleXref_Members_GetAll_Sync";
        const string S_AC_V2_ScheduleXref_Users_GetAll_Sync = "AC_V2_ScheduleXref_Users_GetAll_Sync";
        const string S_AC_V2_Schedule_Purpose_GetAll_Sync = "AC_V2_Schedule_Purpose_GetAll_Sync";
        const string S_AC_V2_Schedule_Room_GetAll_Sync = "AC_V2_Schedule_Room_GetAll_Sync";
        const string S_AC_V2_Schedule_Users_GetAll_Sync = "AC_V2_centralized_Schedule_Users_GetAll_Sync";
        const string S_AC_V2_COUNTRYMASTER_GETALL_SYNC = "AC_V2_CountryMaster_GetAll_Sync";
        const string S_AC_V2_STATEMASTER_GETALL_SYNC = "AC_V2_StateMaster_GetAll_Sync";
        const string S_AC_V2_CITYMASTER_GETALL_SYNC = "AC_V2_CityMaster_GetAll_Sync";
        const string S_AC_V2_RECIPROCITYTENANTGROUP_GETBYTENANTID = "AC_V2_ReciprocityTenantGroup_GetByTenantId";
        const string S_AC_V2_SHIFTMASTER_GETALL_SYNC = "AC_V2_ShiftMaster_GetAll_Sync";
        const string S_AC_V2_STAFFATTENDACEFIRSTINLASTOUT_GET = "Proc_Ac_StaffAttendanceFirstInLastOut_GET";                                                        
        const string S_AC_V2_STAFFATTENDACEFIRSTINLASTOUT_INSERT = "proc_Ac_StaffAttendanceFirstInLastOut_Insert";                                                  
        const string S_AC_V2_STAFFATTENDACEFIRSTINLASTOUT_UPDATE = "proc_Ac_StaffAttendanceFirstInLastOut_Update";                                                      
        const string S_AC_UPDATEPRODUCTFREEZINGMEMBERSHIP = "Ac_UpdateProductFreezingMembership";
        const string S_AC_UPDATEFUTUREINACTIVEMEMBERSHIP = "Ac_UpdateFutureinactiveMembership";
        const string S_Ac_V2_CENTRALIZED_LATESTACCESSVERIFICATIONCUSTOMER_GETCOUNT = "AC_V2_centralized_TotalCount_AVCustomer_GetAll_Sync";
        const string S_Ac_V2_CENTRALIZED_LATESTMEMBERENROLLMENT_GETCOUNT = "Ac_V2_centralized_TotalCount_MemberEnrollment_GetAll_Sync";

        #endregion


        #region Selects


        /// <summary>
        /// Thin pass-through: SqlHelper.ExecuteReader gets a connection from
        /// DataProvider.GetConnection, the procedure name and param as given. Parameter naming,
        /// null handling and timeout are left to SqlHelper, unlike the hand-built readers below
        /// that rename parameters to the p_ form and set timeouts themselves.
        /// </summary>
        public static MySqlDataReader AC_AuthMachineTenantConfig_GetAll_Sync(MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_AUTHMACHINETENANTCONFIG_GETALL_SYNC, param);

        }
       
        /// <summary>
        /// Builds the command by hand rather than through SqlHelper so it can set a 300-second
        /// timeout and rename the parameters. The returned reader owns the open connection:
        /// CommandBehavior.CloseConnection closes it when the reader is closed, so callers must
        /// close or dispose the reader to release it.
        /// </summary>
        public static MySqlDataReader AC_AccessVerificationCustomer_GetAll_Sync(params MySqlParameter[] param)
        {
           
            // Obtained outside the try so the catch can still reach and close it when opening,
            // parameter copying or execution fails.
            MySqlConnection con = DataProvider.GetConnection();
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                con.Open();
                cmd.Connection = con;
                cmd.CommandText = S_AC_V2_ACCESSVERIFICATIONCUSTOMER_GETALL_SYNC;
                cmd.CommandTimeout = 300;
                cmd.CommandType = CommandType.StoredProcedure;
                // A null param array throws here, inside the try, so the opened connection is
                // still closed by the catch before the exception reaches the caller.
                foreach (MySqlParameter parameter in param)  // loop through parameters and assign null values if applicable
                {
                    // Writes DBNull back into the caller's parameter object as well, so after the
                    // call a null in the caller's array holds DBNull.Value.
                    if (parameter.Value == null) parameter.Value = DBNull.Value;
                    // Only name and value are copied into a new parameter; type, size and
                    // direction set on the caller's MySqlParameter are not carried over. The name
                    // loses every '@' and gains 'p_', e.g. '@TenantId' becomes 'p_TenantId', which
                    // has to match the procedure's declared parameter name.
                    cmd.Parameters.AddWithValue("p_" + parameter.ParameterName.Replace("@", ""), parameter.Value);
                }
                // On success nothing in this method closes the connection; it stays open inside
                // the returned reader until the reader is closed.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                // Only the failure path closes the connection here, because no reader exists yet
                // to own it; the exception is then passed on to the caller.
                con.Close();
                throw ex;
            }
        }


        /// <summary>
        /// Same open-copy-execute shape as AC_AccessVerificationCustomer_GetAll_Sync, but it
        /// targets the batch-wise procedure and allows far longer to run.
        /// </summary>
        public static MySqlDataReader AC_AccessVerificationCustomer_GetAll_Sync_Batchwise(params MySqlParameter[] param)
        {

            MySqlConnection con = DataProvider.GetConnection();
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                con.Open();
                cmd.Connection = con;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = S_AC_V2_CENTRALIZED_BATCHWISE_ACCESSVERIFICATIONCUSTOMER_GETALL_SYNC;
                // CommandTimeout is in seconds: 3000 s is 50 minutes, ten times the 300 s used by
                // the other hand-built readers.
                cmd.CommandTimeout = 3000;
                foreach (MySqlParameter parameter in param)  // loop through parameters and assign null values if applicable
                {
                    if (parameter.Value == null) parameter.Value = DBNull.Value;
                    cmd.Parameters.AddWithValue("p_" + parameter.ParameterName.Replace("@", ""), parameter.Value);
                }
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                con.Close();
                throw ex;
            }
        }

        /// <summary>
        /// SqlHelper pass-through for the product freeze read; see
        /// AC_AuthMachineTenantConfig_GetAll_Sync for how these differ from the hand-built readers.
        /// </summary>
        public static MySqlDataReader AC_MemberProduct_Freeze_GetAll_Sync(MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_MemberProduct_Freeze_GetAll_Sync, param);

        }
        /// <summary>
        /// Hand-built reader like the access-verification one: 300-second timeout, p_-prefixed
        /// parameter names, and the connection released when the returned reader is closed.
        /// </summary>
        public static MySqlDataReader Ac_MemberEnrollment_GetAll_Sync(params MySqlParameter[] param)
        {

            MySqlConnection con = DataProvider.GetConnection();
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                con.Open();
                cmd.Connection = con;
                cmd.CommandText = S_AC_V2_MEMBERENROLLMENT_GETALL_SYNC;
                cmd.CommandTimeout = 300;
                cmd.CommandType = CommandType.StoredProcedure;
                foreach (MySqlParameter parameter in param)  // loop through parameters and assign null values if applicable
                {
                    if (parameter.Value == null) parameter.Value = DBNull.Value;
                    cmd.Parameters.AddWithValue("p_" + parameter.ParameterName.Replace("@", ""), parameter.Value);
                }
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                con.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Batch-wise member enrollment read. Unlike the batch-wise access-verification reader it
        /// keeps the 300-second timeout, and it takes a plain array rather than params, so callers
        /// must build the array themselves.
        /// </summary>
        public static MySqlDataReader Ac_MemberEnrollment_GetAll_Sync_Batchwise(MySqlParameter[] param)
        {

            MySqlConnection con = DataProvider.GetConnection();
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                con.Open();
                cmd.Connection = con;
                cmd.CommandText = S_AC_V2_CENTRALIZED_BATCHWISE_MEMBERENROLLMENT_GETALL_SYNC;
                cmd.CommandTimeout = 300;
                cmd.CommandType = CommandType.StoredProcedure;
                foreach (MySqlParameter parameter in param)  // loop through parameters and assign null values if applicable
                {
                    if (parameter.Value == null) parameter.Value = DBNull.Value;
                    cmd.Parameters.AddWithValue("p_" + parameter.ParameterName.Replace("@", ""), parameter.Value);
                }
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                con.Close();
                throw ex;
            }
        }

        public static MySqlDataReader Ac_MemberAccessData_Sync(MySqlParameter[] param)
        {

            MySqlConnection con = DataProvider.GetConnection();
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                con.Open();
                cmd.Connection = con;
                cmd.CommandText = S_PROC_DATA_GETLIVEMEMBER_FORACCONTROL;
                cmd.CommandTimeout = 300;
                cmd.CommandType = CommandType.StoredProcedure;
                foreach (MySqlParameter parameter in param)  // loop through parameters and assign null values if applicable
                {
                    if (parameter.Value == null) parameter.Value = DBNull.Value;
                    cmd.Parameters.AddWithValue("p_" + parameter.ParameterName.Replace("@", ""), parameter.Value);
                }
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                con.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Hand-built reader for face templates; the caller owns the connection through the
        /// returned reader, as with the other hand-built reads.
        /// </summary>
        public static MySqlDataReader Ac_FaceTemplate_GetAll_Sync(MySqlParameter[] param)
        {

            MySqlConnection con = DataProvider.GetConnection();
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                con.Open();
                cmd.Connection = con;
                cmd.CommandText = S_AC_V2_FaceTemplate_GETALL_SYNC;
                cmd.CommandTimeout = 300;
                cmd.CommandType = CommandType.StoredProcedure;
                foreach (MySqlParameter parameter in param)  // loop through parameters and assign null values if applicable
                {
                    if (parameter.Value == null) parameter.Value = DBNull.Value;
                    cmd.Parameters.AddWithValue("p_" + parameter.ParameterName.Replace("@", ""), parameter.Value);
                }
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                con.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Same open-execute-return shape as Ac_FaceTemplate_GetAll_Sync over the face image
        /// procedure. On any exception before the reader is returned, the connection is closed and
        /// the exception passed on.
        /// </summary>
        public static MySqlDataReader Ac_FaceImage_GetAll_Sync(MySqlParameter[] param)
        {

            MySqlConnection con = DataProvider.GetConnection();
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                con.Open();
                cmd.Connection = con;
                cmd.CommandText = S_AC_V2_FaceImage_GETALL_SYNC;
                cmd.CommandTimeout = 300;
                cmd.CommandType = CommandType.StoredProcedure;
                foreach (MySqlParameter parameter in param)  // loop through parameters and assign null values if applicable
                {
                    if (parameter.Value == null) parameter.Value = DBNull.Value;
                    cmd.Parameters.AddWithValue("p_" + parameter.ParameterName.Replace("@", ""), parameter.Value);
                }
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                con.Close();
                throw ex;
            }
        }

        /// <summary>
        /// SqlHelper pass-through for member timestamps; no timeout is set in this method, unlike
        /// the hand-built readers.
        /// </summary>
        public static MySqlDataReader Ac_MemberTimeStamp_GetAll_Sync(MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_MEMBERTIMESTAMP_GETALL_SYNC, param);

        }
        public static MySqlDataReader Ac_UserTimeStamp_GetAll_Sync(MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_USERTIMESTAMP_GETALL_SYNC, param);

        }
        /// <summary>
        /// The params form lets callers pass no arguments at all, in which case the method receives
        /// an empty array rather than null.
        /// </summary>
        public static MySqlDataReader Ac_UserShift_GetAll_Sync(params MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_USERSHIFT_GETALL_SYNC, param);

        }
        public static MySqlDataReader Ac_UserShiftTimeStamp_GetAll_Sync(params MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_USERSHIFTTIMESTAMP_GETALL_SYNC, param);

        }
        /// <summary>
        /// Returns a reader over the validation procedure's result without interpreting it; judging
        /// the machine configuration from the returned rows is left to the caller.
        /// </summary>
        public static MySqlDataReader Ac_ValidateMachineConfig(MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_VALIDATEMACHINECONFIG, param);

        }
        /// <summary>
        /// The country, state, city and shift master reads below all use the same SqlHelper
        /// pass-through with a params array.
        /// </summary>
        public static MySqlDataReader CountryMaster_GetAll_Sync(params MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_COUNTRYMASTER_GETALL_SYNC, param);

        }

        public static MySqlDataReader StateMaster_GetAll_Sync(params MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_STATEMASTER_GETALL_SYNC, param);

        }

        public static MySqlDataReader CityMaster_GetAll_Sync(params MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_CITYMASTER_GETALL_SYNC, param);

        }
        public static MySqlDataReader ShiftMaster_GetAll_Sync(params MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_SHIFTMASTER_GETALL_SYNC, param);

        }
        /// <summary>
        /// Pass-through for the reciprocity group lookup; the tenant filter travels in the caller's
        /// parameters, not in anything this method adds.
        /// </summary>
        public static MySqlDataReader ReciprocityTenantGroup_GetByTenantId(params MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_RECIPROCITYTENANTGROUP_GETBYTENANTID, param);

        }
        public static MySqlDataReader Ac_Users_GetAll_Sync(params MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_AC_USERS_GETALL_SYNC, param);

        }

        /// <summary>
        /// Schedule and schedule cross-reference reads are SqlHelper pass-throughs; each call asks
        /// DataProvider.GetConnection for a connection.
        /// </summary>
        public static MySqlDataReader Schedule_GetAll_Sync(params MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_SCHEDULE_GETALL_SYNC, param);

        }
        public static MySqlDataReader ScheduleXref_Members_GetAll_Sync(params MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_ScheduleXref_Members_GetAll_Sync, param);

        }
        public static MySqlDataReader ScheduleXref_Users_GetAll_Sync(params MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_ScheduleXref_Users_GetAll_Sync, param);

        }
        /// <summary>
        /// This and the next two take a plain array, so a caller with no parameters has to pass an
        /// empty array or null explicitly.
        /// </summary>
        public static MySqlDataReader Schedule_Purpose_GetAll_Sync(MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_Schedule_Purpose_GetAll_Sync, param);

        }
        public static MySqlDataReader Schedule_Room_GetAll_Sync(MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_Schedule_Room_GetAll_Sync, param);

        }
        public static MySqlDataReader Schedule_Users_GetAll_Sync(MySqlParameter[] param)
        {

            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_Schedule_Users_GetAll_Sync, param);

        }
        /// <summary>
        /// Pass-through for the last-sync lookup; the filter values come entirely from the caller's
        /// array.
        /// </summary>
        public static MySqlDataReader Ac_Sync_GetLastSyncInfo(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_SYNC_GETLASTSYNCINFO, param);

        }
        /// <summary>
        /// Takes no input and passes a null parameter array to SqlHelper, so the procedure is
        /// called without arguments.
        /// </summary>
        public static MySqlDataReader Ac_AuthMachineTenantConfig_UsersRelatedMachines()
        {
            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_AUTHMACHINETENANTCONFIG_GETRELATEDMACHINES_BYUSER, null);

        }
        public static MySqlDataReader Ac_AuthMachineTenantConfig_GetRelatedMachines(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_AUTHMACHINETENANTCONFIG_GETRELATEDMACHINES, param);

        }
        /// <summary>
        /// Read half of the staff attendance first-in/last-out procedures; the insert and update
        /// halves are in the Merge region and run under a transaction.
        /// </summary>
        public static MySqlDataReader Ac_StaffAttendanceFirstInLastOut_Get(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(DataProvider.GetConnection(), S_AC_V2_STAFFATTENDACEFIRSTINLASTOUT_GET, param);

        }

        /// <summary>
        /// Hand-built reader over the access-verification TotalCount procedure; callers read the
        /// count from the returned reader and must close it to release the connection.
        /// </summary>
        public static MySqlDataReader LatestAccessVerificationCustomer_GetCount_Sync(MySqlParameter[] param)
        {
            MySqlConnection con = DataProvider.GetConnection();
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                con.Open();
                cmd.Connection = con;
                cmd.CommandText = S_Ac_V2_CENTRALIZED_LATESTACCESSVERIFICATIONCUSTOMER_GETCOUNT;
                cmd.CommandTimeout = 300;
                cmd.CommandType = CommandType.StoredProcedure;
                foreach (MySqlParameter parameter in param)  // loop through parameters and assign null values if applicable
                {
                    if (parameter.Value == null) parameter.Value = DBNull.Value;
                    cmd.Parameters.AddWithValue("p_" + parameter.ParameterName.Replace("@", ""), parameter.Value);
                }
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                con.Close();
                throw ex;
            }
        }


        /// <summary>
        /// Same pattern as LatestAccessVerificationCustomer_GetCount_Sync over the member
        /// enrollment TotalCount procedure, with the 300-second timeout.
        /// </summary>
        public static MySqlDataReader LatestMemberEnrollment_GetCount_Sync(MySqlParameter[] param)
        {
            MySqlConnection con = DataProvider.GetConnection();
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                con.Open();
                cmd.Connection = con;
                cmd.CommandText = S_Ac_V2_CENTRALIZED_LATESTMEMBERENROLLMENT_GETCOUNT;
                cmd.CommandTimeout = 300;
                cmd.CommandType = CommandType.StoredProcedure;
                foreach (MySqlParameter parameter in param)  // loop through parameters and assign null values if applicable
                {
                    if (parameter.Value == null) parameter.Value = DBNull.Value;
                    cmd.Parameters.AddWithValue("p_" + parameter.ParameterName.Replace("@", ""), parameter.Value);
                }
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                con.Close();
                throw ex;
            }
        }
        #endregion
        #region Merge
        /// <summary>
        /// Sends the whole table as one JSON argument and returns the procedure's scalar converted
        /// to int.
        /// </summary>
        public static int Ac_MemberEnrollment_Merge(DataTable dtMemberEnrollment, MySqlConnection conn, MySqlTransaction tran)
        {

            // An empty table gets one blank row appended, so the JSON is a one-element array of
            // all-null fields instead of an empty array. The row is added to the caller's
            // DataTable and stays there after the call.
            if (dtMemberEnrollment.Rows.Count == 0)
            {
                DataRow newdr = dtMemberEnrollment.NewRow();
                dtMemberEnrollment.Rows.Add(newdr);
            }

            // JsonConvert writes a DataTable as an array of row objects keyed by column name, e.g.
            // [{"Id":1,"Name":"x"}]; DBNull cells become null.
            var param = new MySqlParameter[] { new MySqlParameter("@Ac_MemberEnrollment_TVP", JsonConvert.SerializeObject(dtMemberEnrollment))};
                
            // Runs on tran's connection inside the caller's transaction; commit or rollback is up
            // to the caller. Convert.ToInt32 turns a null scalar into 0 and throws if the
            // procedure returns DBNull or a non-numeric value.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_MEMBERENROLLMENT_MERGE, param));

        }

        /// <summary>
        /// Same pad, serialize and execute sequence as Ac_MemberEnrollment_Merge, feeding the
        /// member product info update procedure.
        /// </summary>
        public static int Ac_MemberProductInfo_Update(DataTable dtMemberProductInfo, MySqlConnection conn, MySqlTransaction tran)
        {

            if (dtMemberProductInfo.Rows.Count == 0)
            {
                DataRow newdr = dtMemberProductInfo.NewRow();
                dtMemberProductInfo.Rows.Add(newdr);
            }
            var param = new MySqlParameter[] { new MySqlParameter("@Ac_MemberProductInfo_Type", JsonConvert.SerializeObject(dtMemberProductInfo)) };

            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_MemberProduct_Info_update_fromPVM, param));

        }
        /// <summary>
        /// Same sequence again for product freeze rows, under the Ac_MemberProduct_Freeze_Type
        /// parameter name.
        /// </summary>
        public static int Ac_MemberProduct_Freeze_Update(DataTable dtMemberProductFreeze, MySqlConnection conn, MySqlTransaction tran)
        {

            if (dtMemberProductFreeze.Rows.Count == 0)
            {
                DataRow newdr = dtMemberProductFreeze.NewRow();
                dtMemberProductFreeze.Rows.Add(newdr);
            }
            var param = new MySqlParameter[] { new MySqlParameter("@Ac_MemberProduct_Freeze_Type", JsonConvert.SerializeObject(dtMemberProductFreeze)) };

            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_MemberProduct_Freeze_Update_fromPVM, param));

        }
        /// <summary>
        /// Member timestamp rows follow the same padding and JSON path, so an empty input still
        /// reaches the procedure as one null row.
        /// </summary>
        public static int Ac_MemberTimeStamp_Merge(DataTable dtMemberTimeStamp, MySqlConnection conn, MySqlTransaction tran)
        {

            if (dtMemberTimeStamp.Rows.Count == 0)
            {
                DataRow newdr = dtMemberTimeStamp.NewRow();
                dtMemberTimeStamp.Rows.Add(newdr);
            }
            var param = new MySqlParameter[] { new MySqlParameter("@Ac_MemberTimeStamp_TVP", JsonConvert.SerializeObject(dtMemberTimeStamp)) };
               
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_MEMBERTIMESTAMP_MERGE, param));

        }
        /// <summary>
        /// The caller builds the parameters directly; the update runs in the caller's transaction
        /// and its scalar result is converted to int.
        /// </summary>
        public static int Ac_AuthMachineTenantConfig_Update(MySqlTransaction tran, MySqlParameter[] param)
        {

            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_AUTHMACHINETENANTCONFIG_UPDATE, param));

        }
        /// <summary>
        /// Unlike the JSON-based merges, this encodes the table as SQL text: dttoquery returns a
        /// CREATE TEMPORARY TABLE statement and an INSERT statement joined by '|', and the
        /// procedure receives them as query1 and query2.
        /// </summary>
        public static int Ac_ErrorLog_Merge(DataTable dtErrorLog, MySqlConnection conn, MySqlTransaction tran)
        {
            // Padding matters more here: dttoquery writes the column definitions only while
            // handling row 0, so it needs at least one row. The blank row becomes a row of nulls
            // in the INSERT.
            if (dtErrorLog.Rows.Count == 0)
            {
                DataRow newdr = dtErrorLog.NewRow();
                dtErrorLog.Rows.Add(newdr);
            }
            // A split limit of 2 cuts at the first '|' only, so any '|' inside cell values stays
            // in queries[1]. The first '|' is the separator as long as no column name contains
            // one.
            string[] queries = dttoquery(dtErrorLog).Split(new char[] { '|' }, 2);
            // queries[0] carries the CREATE statement and queries[1] the multi-row INSERT.
            var param = new MySqlParameter[] { new MySqlParameter("query1", queries[0]), new MySqlParameter("query2", queries[1]) };

            // Executed in the caller's transaction; the scalar follows the same int conversion
            // rules as the other merges.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_ERRORLOG_MERGE, param));
        }
        /// <summary>
        /// Palm matching rows use the same pad-and-serialize path, under the
        /// Ac_PalmMatchingDetails_TVP name.
        /// </summary>
        public static int Ac_PalmMatchingDetails_Merge(DataTable dtData, MySqlConnection conn, MySqlTransaction tran)
        {
            if (dtData.Rows.Count == 0)
            {
                DataRow newdr = dtData.NewRow();
                dtData.Rows.Add(newdr);
            }
            var param = new MySqlParameter[] { new MySqlParameter("@Ac_PalmMatchingDetails_TVP", JsonConvert.SerializeObject(dtData)) };
                

                
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_Ac_V2_PalmMatchingDetails_Merge, param));

        }
        /// <summary>
        /// Writes a sync record from caller-built parameters inside the caller's transaction, so it
        /// commits or rolls back together with the merges run on the same transaction.
        /// </summary>
        public static int Ac_Sync_Insert(MySqlTransaction tran, MySqlParameter[] param)
        {

            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_SYNC_INSERT, param));

        }
        /// <summary>
        /// Users are padded and serialized like the other tables and merged in the caller's
        /// transaction.
        /// </summary>
        public static int Ac_Users_Merge(DataTable dtUsers, MySqlConnection conn, MySqlTransaction tran)
        {
            if (dtUsers.Rows.Count == 0)
            {
                DataRow newdr = dtUsers.NewRow();
                dtUsers.Rows.Add(newdr);
            }
            var param = new MySqlParameter[] { new MySqlParameter("@Ac_Users_TVP", JsonConvert.SerializeObject(dtUsers)) };

            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_USERS_MERGE, param));
        }


        /// <summary>
        /// User timestamp merge with the same padding rule: an empty table still sends one null
        /// row.
        /// </summary>
        public static int Ac_UserTimeStamp_Merge(DataTable dtUserTimeStamp, MySqlConnection conn, MySqlTransaction tran)
        {

            if (dtUserTimeStamp.Rows.Count == 0)
            {
                DataRow newdr = dtUserTimeStamp.NewRow();
                dtUserTimeStamp.Rows.Add(newdr);
            }

            var param = new MySqlParameter[] { new MySqlParameter("@Ac_UserTimeStamp_TVP", JsonConvert.SerializeObject(dtUserTimeStamp)) };

            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_USERTIMESTAMP_MERGE, param));

        }
        /// <summary>
        /// User shift rows follow the same pad, serialize and execute steps.
        /// </summary>
        public static int Ac_UserShift_Merge(DataTable dtUserShift, MySqlConnection conn, MySqlTransaction tran)
        {

            if (dtUserShift.Rows.Count == 0)
            {
                DataRow newdr = dtUserShift.NewRow();
                dtUserShift.Rows.Add(newdr);
            }

            var param = new MySqlParameter[] { new MySqlParameter("@Ac_UserShift_TVP", JsonConvert.SerializeObject(dtUserShift)) };
                
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_USERSHIFT_MERGE, param));

        }
        /// <summary>
        /// User shift timestamp rows follow the same path under their own parameter name.
        /// </summary>
        public static int Ac_UserShiftTimeStamp_Merge(DataTable dtUserShiftTimeStamp, MySqlConnection conn, MySqlTransaction tran)
        {

            if (dtUserShiftTimeStamp.Rows.Count == 0)
            {
                DataRow newdr = dtUserShiftTimeStamp.NewRow();
                dtUserShiftTimeStamp.Rows.Add(newdr);
            }

            var param = new MySqlParameter[] { new MySqlParameter("@Ac_UserShiftTimeStamp_TVP", JsonConvert.SerializeObject(dtUserShiftTimeStamp)) };
                
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_USERSHIFTTIMESTAMP_MERGE, param));

        }
        /// <summary>
        /// Schedule rows go as JSON under the Ac_V2_Schedule_TVP name; the cross-reference merges
        /// that follow use the same padding and serialization.
        /// </summary>
        public static int Schedule_Merge(DataTable dtSchedule, MySqlConnection conn, MySqlTransaction tran)
        {

            if (dtSchedule.Rows.Count == 0)
            {
                DataRow newdr = dtSchedule.NewRow();
                dtSchedule.Rows.Add(newdr);
            }
            var param = new MySqlParameter[] { new MySqlParameter("@Ac_V2_Schedule_TVP", JsonConvert.SerializeObject(dtSchedule)) };


            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_SCHEDULE_MERGE, param));

        }
        public static int ScheduleXref_Users_Merge(DataTable dtScheduleXref_Users, MySqlConnection conn, MySqlTransaction tran)
        {
            if (dtScheduleXref_Users.Rows.Count == 0)
            {
                DataRow newdr = dtScheduleXref_Users.NewRow();
                dtScheduleXref_Users.Rows.Add(newdr);
            }
            var param = new MySqlParameter[] { new MySqlParameter("@Parameter", JsonConvert.SerializeObject(dtScheduleXref_Users)) };
                

            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_SCHEDULEXREF_USERS_MERGE, param));
        }

        /// <summary>
        /// Member cross-reference rows use the same steps; note the procedure constant spells
        /// Schedul without the final e.
        /// </summary>
        public static int Ac_SchedulXref_Members_Merge(DataTable dtScheduleXref_Members, MySqlConnection conn, MySqlTransaction tran)
        {

            if (dtScheduleXref_Members.Rows.Count == 0)
            {
                DataRow newdr = dtScheduleXref_Members.NewRow();
                dtScheduleXref_Members.Rows.Add(newdr);
            }

            var param = new MySqlParameter[] { new MySqlParameter("@Ac_V2_SchedulexrefMember_TVP", JsonConvert.SerializeObject(dtScheduleXref_Members)) };
                


            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_SCHEDULXREF_MEMBERS_MERGE, param));
        }
        /// <summary>
        /// The offline variants target separate procedures with _Offline_TVP parameter names but
        /// otherwise work like the online merges.
        /// </summary>
        public static int Ac_Schedule_Offline_Merge(DataTable dtSchedule, MySqlConnection conn, MySqlTransaction tran)
        {

            if (dtSchedule.Rows.Count == 0)
            {
                DataRow newdr = dtSchedule.NewRow();
                dtSchedule.Rows.Add(newdr);
            }

            var param = new MySqlParameter[] { new MySqlParameter("@Ac_V2_Schedule_Offline_TVP", JsonConvert.SerializeObject(dtSchedule)) };
                

            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_SCHEDULE_Offline_MERGE, param));

        }

        /// <summary>
        /// Offline member cross-reference merge; empty input is padded to one null row like the
        /// others.
        /// </summary>
        public static int Ac_ScheduleXref_Members_Offline_Merge(DataTable dtXrefMembers, MySqlConnection conn, MySqlTransaction tran)
        {

            if (dtXrefMembers.Rows.Count == 0)
            {
                DataRow newdr = dtXrefMembers.NewRow();
                dtXrefMembers.Rows.Add(newdr);
            }

            var param = new MySqlParameter[] { new MySqlParameter("@Ac_V2_SchedulexrefMember_Offline_TVP", JsonConvert.SerializeObject(dtXrefMembers)) };
                
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_SCHEDULXREF_MEMBERS_Offline_MERGE, param));
        }

        /// <summary>
        /// Offline user cross-reference merge with the same padding and JSON encoding.
        /// </summary>
        public static int Ac_ScheduleXref_Users_Offline_Merge(DataTable dtXrefUsers, MySqlConnection conn, MySqlTransaction tran)
        {

            if (dtXrefUsers.Rows.Count == 0)
            {
                DataRow newdr = dtXrefUsers.NewRow();
                dtXrefUsers.Rows.Add(newdr);
            }

            var param = new MySqlParameter[] { new MySqlParameter("@Ac_V2_SchedulexrefUser_Offline_TVP", JsonConvert.SerializeObject(dtXrefUsers)) };
                
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_SCHEDULEXREF_USERS_Offline_MERGE, param));
        }
        /// <summary>
        /// Inserts a staff attendance first-in/last-out record from caller-built parameters in the
        /// caller's transaction.
        /// </summary>
        public static int Ac_StaffAttendanceFirstInLastOut_Insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_STAFFATTENDACEFIRSTINLASTOUT_INSERT, param));

        }
        /// <summary>
        /// Update counterpart of the insert above, with the same transaction and int conversion.
        /// </summary>
        public static int Ac_StaffAttendanceFirstInLastOut_Update(MySqlTransaction tran, MySqlParameter[] param)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_STAFFATTENDACEFIRSTINLASTOUT_UPDATE, param));
        }



        /// <summary>
        /// Takes a connection, not a transaction. The scalar is read as a DateTime: a null result
        /// gives DateTime.MinValue, and DBNull or a value that is not a date throws.
        /// </summary>
        public static DateTime Ac_UpdateProductFreezingMembership(MySqlConnection conn, MySqlParameter[] param)
        {
            return Convert.ToDateTime(SqlHelper.ExecuteScalar(conn, S_AC_UPDATEPRODUCTFREEZINGMEMBERSHIP, param));


        }

        /// <summary>
        /// Also connection-based; the scalar is converted to int, giving 0 when the procedure
        /// returns no value.
        /// </summary>
        public static int Ac_UpdateFutureinactiveMembership(MySqlConnection conn, MySqlParameter[] param)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(conn, S_AC_UPDATEFUTUREINACTIVEMEMBERSHIP, param));
        }


        /// <summary>
        /// Face template rows are padded and serialized like the other tables; this method does
        /// nothing special for large template data.
        /// </summary>
        public static int Ac_FaceTemplate_Merge(DataTable dtFaceTemplate, MySqlConnection conn, MySqlTransaction tran)
        {

            if (dtFaceTemplate.Rows.Count == 0)
            {
                DataRow newdr = dtFaceTemplate.NewRow();
                dtFaceTemplate.Rows.Add(newdr);
            }

            var param = new MySqlParameter[] { new MySqlParameter("@Ac_FaceTemplate_TVP", JsonConvert.SerializeObject(dtFaceTemplate)) };
                
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_FaceTemplate_MERGE, param));
        }

        /// <summary>
        /// Face image rows take the same pad and serialize path under the Ac_FaceImage_TVP name.
        /// </summary>
        public static int Ac_FaceImage_Merge(DataTable dtFaceImage, MySqlConnection conn, MySqlTransaction tran)
        {

            if (dtFaceImage.Rows.Count == 0)
            {
                DataRow newdr = dtFaceImage.NewRow();
                dtFaceImage.Rows.Add(newdr);
            }

            var param = new MySqlParameter[] { new MySqlParameter("@Ac_FaceImage_TVP", JsonConvert.SerializeObject(dtFaceImage)) };
                

            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_AC_V2_FaceImage_MERGE, param));
        }

        /// <summary>
        /// Turns a DataTable into two SQL strings joined by '|': a CREATE TEMPORARY TABLE temp_data
        /// with one longtext column per DataTable column, and a multi-row INSERT with every cell as
        /// a quoted string or null. For columns A, B and rows (1, empty) and (x, 2) it returns
        /// 'create temporary table temp_data (A longtext,B longtext );|insert into temp_data
        /// values('1',null),('x','2');'.
        /// </summary>
        public static string dttoquery(DataTable dt)
        {
            string query1 = @"create temporary table temp_data (";
            string query2 = @"insert into temp_data values";

            // Outer loop over rows, inner over columns. Each row tuple opens with '(' and ends
            // with '),', and only the final Substring removes the comma after the last row.
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                query2 += @"(";

                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // The last column is handled on its own because it ends the column list with '
                    // );' and the row tuple with '),'; other columns end with a plain ','.
                    if (i == dt.Columns.Count - 1)
                    {
                         
                        // Column definitions are added only while processing row 0, so the CREATE
                        // statement's column list is written exactly once.
                        if (j == 0)
                        {
                            query1 = query1 + dt.Columns[i].ColumnName + @" longtext );";
                        }

                        // Each cell is tested through ToString().Trim(): DBNull gives an empty
                        // string, and whitespace-only text also becomes SQL null rather than a
                        // quoted blank.
                        if (string.IsNullOrEmpty(dt.Rows[j][i].ToString().Trim()))
                        {
                            query2 += @"null),";
                        }
                        else
                        {

                            // Non-empty values are written untrimmed, escaped with
                            // MySqlHelper.EscapeString and wrapped in single quotes, so numbers
                            // and dates are inserted as their ToString text in the current
                            // culture.
                            query2 = query2 + @"'" + MySqlHelper.EscapeString((dt.Rows[j][i].ToString())) + @"'),";
                        }
                    }
                    else
                    {
                        if (j == 0)
                        {
                            query1 = query1 + dt.Columns[i].ColumnName + @" longtext,";
                        }
                        // Same null-or-quoted choice as for the last column, but followed by ','
                        // so the next cell can continue the tuple.
                        if (string.IsNullOrEmpty(dt.Rows[j][i].ToString().Trim()))
                        {
                            query2 += @"null,";
                        }
                        else
                        {
                            query2 = query2 + @"'" + MySqlHelper.EscapeString((dt.Rows[j][i].ToString())) + @"',";
                        }
                    }


                }
            }

            // Replaces the trailing ',' after the last tuple with ';'. With at least one row, the
            // last character is always that comma.
            query2 = query2.Substring(0, (query2.Length) - 1) + @";";


            // '|' separates the two statements; Ac_ErrorLog_Merge splits on its first occurrence
            // to recover them.
            return query1 + "|" + query2;

        }
        #endregion

    }
}
