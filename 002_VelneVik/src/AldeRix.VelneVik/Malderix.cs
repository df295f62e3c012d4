/*
 * Runs stored procedures that feed mobile-device screens: collection, enquiry, today's and monthly
 * follow-up lists, and a login check. Each DataSet method gets a connection from DataProvider,
 * passes the caller's parameter array straight to SqlHelper and returns the filled result,
 * disposing the connection on the way out. The login method instead returns a live reader.
 */
using System.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
namespace AldeRix.VelneVik
{
    public class Malderix
    {
        #region Private Stored Procedures

        private const string S_proc_getCollectionDetails_forMobileDevices = "proc_getCollectionDetails_forMobileDevices_ALl";
        private const string S_proc_getCollectionDetails_forMobileDevices_tenantids = "proc_getCollectionDetails_forMobileDevices_All_tenantid";
        private const string S_proc_getEnquiryDetails_forMobileDevices = "proc_getEnquiryDetails_forMobileDevices_ALl";
        private const string S_Proc_GetFollowUpTodayDetails_forMobileDevices = "Proc_GetFollowUpTodayDetails_forMobileDevices_ALL";
        private const string S_Proc_GetFollowUpMonthlyDetails_forMobileDevices = "Proc_GetFollowUpMonthlyDetails_forMobileDevices_ALl";
        private const string S_Proc_MobileDevices_ValidateLogin = "Proc_MobileDevices_ValidateLogin";

        #endregion
        #region Public Meathod

        /// <summary>
        /// The DataSet is filled before the using block disposes the connection, so the caller
        /// receives detached tables. The Param array is passed through unchecked, so it must match
        /// the procedure's declared parameters.
        /// </summary>
        public static DataSet GetCollection(MySqlParameter[] Param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_proc_getCollectionDetails_forMobileDevices, Param);
            }
        }
        public static DataSet GetCollection_Tenantwise(MySqlParameter[] Param)
        {
            // Unlike the other methods here, this one takes its connection from
            // GetReadReplicaConnection_or_Connection instead of GetConnection.
            using (MySqlConnection con = DataProvider.GetReadReplicaConnection_or_Connection())
            {
                return SqlHelper.ExecuteDataset(con, S_proc_getCollectionDetails_forMobileDevices_tenantids, Param);
            }
        }

        public static DataSet GetEnquiry(MySqlParameter[] Param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_proc_getEnquiryDetails_forMobileDevices, Param);
            }

        }
        public static DataSet GetTodayFollowup(MySqlParameter[] Param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_Proc_GetFollowUpTodayDetails_forMobileDevices, Param);
            }
        }
        public static DataSet GetMonthlyFollowup(MySqlParameter[] Param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_Proc_GetFollowUpMonthlyDetails_forMobileDevices, Param);
            }
        }
        public static MySqlDataReader Mloigin(MySqlParameter[] Param)
        {
            // Only the connection string is passed, so this method neither opens nor disposes a
            // connection itself. The returned reader keeps its database link until the caller
            // closes it.
            return SqlHelper.ExecuteReader(DataProvider.GetConnectionString(), S_Proc_MobileDevices_ValidateLogin, Param);
        }
        #endregion
    }
}
