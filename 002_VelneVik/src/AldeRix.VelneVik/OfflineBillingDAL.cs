/*
 * Wraps the stored procedures used for offline billing sync. Pull methods return server rows for
 * the tables each procedure names, and push methods send billing data and save offline-to-server
 * ID mappings. Bookkeeping methods read and save the last synced event and client IDs, log sync
 * errors, check a tenant/token pair and list company tenant IPs. Every method opens its own
 * connection from DataProvider, passes the caller's parameter array unchanged to SqlHelper and
 * disposes the connection before returning. No state is shared between calls, and no two calls
 * share a transaction.
 */
using System.Data;
using System.Data.SqlClient;
using MySql.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace AldeRix.VelneVik
{
    public class OfflineBillingDAL : DataProvider
    {
        #region Private Stored Procedures

        private const string S_Products_pull = "proc_offsync_Products_pull";
        private const string S_ProductType_pull = "proc_offsync_ProductType_pull";
        private const string S_UserTenantAccessLink_pull = "proc_offsync_UserTenantAccessLink_pull";
        private const string S_UserAccessTemplate_pull = "proc_offsync_UserAccessTemplate_pull";

        private const string S_ACUsers_pull = "proc_offsync_ACUsers_pull";
        private const string S_BPAddPaymentmst_pull = "proc_offsync_BPAddPaymentmst_pull";
        private const string S_BPAddPaymentGroupmst_pull = "proc_offsync_BPAddPaymentGroupmst_pull";
        
        private const string S_GymParameters_pull = "proc_offsync_GymParameters_pull";
        private const string S_GymMemberCommon_pull = "proc_offsync_GymMemberCommon_pull";
        private const string S_PaymentType_pull = "proc_offsync_PaymentType_pull";

        private const string S_Tenant_pull = "proc_offsync_Tenant_pull";

        private const string S_Package_pull = "proc_offsync_Package_pull";
        private const string S_Campaign_pull = "proc_offsync_Campaign_pull";

        private const string S_Billing_push = "proc_offsync_Billing_push";

        private const string S_LastSyncedEventID_Get = "proc_offsync_LastSyncedEventID_get";
        private const string S_LastSyncedClientMaxID_Get = "proc_offsync_LastSyncedClientMaxID_get";
        private const string S_TenantTableSyncHistory_Save = "proc_offsync_TenantTableSyncHistory_Save";
        private const string S_ErrorLog_Insert_New = "Proc_ErrorLog_Insert_New";
        private const string S_ServerIdFromOfflineId_Get = "proc_offsync_ServerIdFromOfflineId_Get";
        private const string S_BillAndReceiptMapOfflineId_Save = "proc_offsync_BillAndReceiptMapOfflineId_Save";
        private const string S_CheckTenantTokenCombination_Get = "proc_offsync_CheckTenantTokenCombination_Get";
        private const string S_CompanyTenantIPs_Get = "proc_offsync_CompanyTenantIPs_Get";
        #endregion Private Stored Procedures

        #region Public Methods

        /// <summary>
        /// Each pull method has this shape. The DataSet is filled inside the using block, so it is
        /// complete and detached before the connection is disposed. Parameter names and order in
        /// param must match what the procedure declares, since nothing here checks them.
        /// </summary>
        public static DataSet Products_sync_pull(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_Products_pull, param);
            }
        }

        public static DataSet ProductType_sync_pull(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_ProductType_pull, param);
            }
        }

        public static DataSet UserTenantAccessLink_sync_pull(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_UserTenantAccessLink_pull, param);
            }
        }

        public static DataSet UserAccessTemplate_sync_pull(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_UserAccessTemplate_pull, param);
            }
        }

        public static DataSet ACUsers_sync_pull(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_ACUsers_pull, param);
            }
        }

        public static DataSet BPAddPaymentmst_sync_pull(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_BPAddPaymentmst_pull, param);
            }
        }

        public static DataSet BPAddPaymentGroupmst_sync_pull(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_BPAddPaymentGroupmst_pull, param);
            }
        }




        public static DataSet GymParameters_sync_pull(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_GymParameters_pull, param);
            }
        }

        public static DataSet GymMemberCommon_sync_pull(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_GymMemberCommon_pull, param);
            }
        }

        public static DataSet PaymentType_sync_pull(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PaymentType_pull, param);
            }
        }




        /// <summary>
        /// Although this is a push, it returns a DataSet through ExecuteDataset, so any result sets
        /// the procedure selects after writing come back to the caller. No transaction is opened
        /// here, so how the writes are grouped is up to the procedure.
        /// </summary>
        public static DataSet Billing_sync_push(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_Billing_push, param);
                
            }
        }

        /// <summary>
        /// Runs the procedure that looks up server IDs from offline IDs and returns its rows.
        /// Billing_UpdateOfflineMappings is the call that saves such mappings.
        /// </summary>
        public static DataSet Billing_CheckOfflineIdMapping(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                 return SqlHelper.ExecuteDataset(con, S_ServerIdFromOfflineId_Get, param);

            }
        }


        public static DataSet Tenant_sync_pull(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_Tenant_pull, param);
            }
        }

        public static DataSet Package_sync_pull(MySqlParameter[] param)
        {   
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_Package_pull, param);
            }
        }

        public static DataSet Campaign_sync_pull(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_Campaign_pull, param);
            }
        }

        /// <summary>
        /// ExecuteScalar yields only the first column of the first row. With no rows the result is
        /// null, and a SQL NULL comes back as DBNull, so callers must test for both before
        /// converting.
        /// </summary>
        public static object Get_LastSyncedEventID(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteScalar(con, S_LastSyncedEventID_Get, param);

            }
        }

        /// <summary>
        /// Despite its name, this runs the tenant table sync history save procedure, not one named
        /// for event IDs. It returns the affected row count reported by the provider.
        /// </summary>
        public static int Update_LastSyncedEventID(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(con, S_TenantTableSyncHistory_Save, param);

            }
        }

        /// <summary>
        /// Follows the same scalar contract as Get_LastSyncedEventID, but reads the last synced
        /// client max ID.
        /// </summary>
        public static object Get_LastSyncedClientMaxID(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteScalar(con, S_LastSyncedClientMaxID_Get, param);

            }
        }

        /// <summary>
        /// Writes through the general error log insert procedure on a fresh connection, so a
        /// failure here is thrown to the caller rather than logged.
        /// </summary>
        public static int Log_SyncError(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(con, S_ErrorLog_Insert_New, param);

            }
        }

        /// <summary>
        /// Returns the procedure's single scalar as object. Which value marks a valid tenant/token
        /// pair is decided by the procedure, so check its definition before interpreting the
        /// result.
        /// </summary>
        public static object CheckTenantTokenCombination(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteScalar(con, S_CheckTenantTokenCombination_Get, param);

            }
        }

        /// <summary>
        /// Saves the bill and receipt offline ID mapping and returns the affected row count. It
        /// runs on its own connection, separate from Billing_sync_push, so the two calls are not
        /// atomic together.
        /// </summary>
        public static int Billing_UpdateOfflineMappings(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(con, S_BillAndReceiptMapOfflineId_Save, param);

            }
        }

        /// <summary>
        /// Returns every result set the procedure selects, unlike the scalar checks above.
        /// </summary>
        public static DataSet Get_CompanyTenantIPs(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_CompanyTenantIPs_Get, param);
            }
        }
        #endregion Public Methods
    }
}
