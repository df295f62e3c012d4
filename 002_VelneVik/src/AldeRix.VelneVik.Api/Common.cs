/*
 * Tenant admin details, global settings, track mode updates and API log writes. Each method hands
 * the caller's MySqlParameter array and a fixed procedure name to SqlHelper on a connection from
 * DataProvider.GetConnection. The two reads return the full DataSet. The two writes return the
 * count reported by ExecuteNonQuery.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using System.Data;

namespace AldeRix.VelneVik.Api 
{
    /// <summary>
    /// summary description for API
    /// </summary>
    public class Common : DataProvider 
    {
        #region Constants
        private const string S_PROC_API_TENANTADMINDETAILS_GET = "PROC_API_TenantAdminDetails_GET";
        private const string S_PROC_API_GlobalSettingDetails_GET = "gym_GlobalVariables_GetAll_New";
        private const string S_PROC_API_Trackmode_Update = "Trackmode_Update";
        private const string S_PROC_API_Log = "proc_api_log";
        #endregion

        #region PublicMethods

        //#TenantAdminDetails Starts Here...
        public static DataSet TenantAdminDetails_Get(MySqlParameter[] param)
        {
            // This keeps every result set, so callers can read more than one table from this call.
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_API_TENANTADMINDETAILS_GET, param);
        }

        //#TenantAdminDetails Ends Here...

        //#GlobalSettingDetails Starts Here...
        public static DataSet GlobalSettingDetails_Get(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_API_GlobalSettingDetails_GET, param);
        }
        //#GlobalSettingDetails Ends Here...

        //#Trackmode Update Starts Here...
        public static int Trackmode_Update(MySqlParameter[] param)
        {
            // The return value is the count reported by SqlHelper.ExecuteNonQuery, not any rows.
            return SqlHelper.ExecuteNonQuery(DataProvider.GetConnection(), S_PROC_API_Trackmode_Update, param);
        }

        /// <summary>
        /// Logging uses the same connection source and call path as the other methods. A database
        /// failure here propagates to the caller like any other query.
        /// </summary>
        public static int ApiLog_Update(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(DataProvider.GetConnection(), S_PROC_API_Log, param);
        }
        #endregion
    }
}
