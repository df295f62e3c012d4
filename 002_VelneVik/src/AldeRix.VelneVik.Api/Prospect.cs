/*
 * Member-related calls: device details, member lookup by id or mobile number, Facebook id updates
 * and the tenant class percentage. Each method sends the caller's parameter array to a fixed
 * procedure through SqlHelper. Most return Tables[0]. MemberByMobileNo_Get returns the whole
 * DataSet.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using System.Data;

namespace AldeRix.VelneVik.Api {
    public class Prospect {
        private const string S_PROC_API_LINKMEMBER_DEVICEDETAILS_INSERT = "PROC_API_linkmember_devicedetails_INSERT";
        private const string S_PROC_API_MEMBERBYID_GET = "PROC_API_MemberById_GET";
        private const string S_PROC_API_MEMBERBYMOBILENO_GET = "PROC_API_MemberByMobileNo_GET";
        private const string S_PROC_API_MEMBERFBID_UPDATE = "PROC_API_MemberFbId_UPDATE";
        private const string get_tenant_ClassPercentage = "get_tenant_ClassPercentage";

        public static DataTable LinkMember_DeviceDetails_Insert(MySqlParameter[] prm) {
            // ExecuteDataset is used here, so the procedure's first result set comes back to the
            // caller. If the procedure returns no result set, indexing Tables[0] throws.
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_API_LINKMEMBER_DEVICEDETAILS_INSERT, prm).Tables[0];
        }

        public static DataTable MemberById_Get(MySqlParameter[] prm) {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_API_MEMBERBYID_GET, prm).Tables[0];
        }

        /// <summary>
        /// This is the only method here that keeps all result sets for the caller.
        /// </summary>
        public static DataSet MemberByMobileNo_Get(MySqlParameter[] prm) {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_API_MEMBERBYMOBILENO_GET, prm);
        }
        public static DataTable MemberFbId_Update(MySqlParameter[] prm) {
            // Like the insert above, this reads the update procedure's first result table rather
            // than a row count.
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_API_MEMBERFBID_UPDATE, prm).Tables[0];
        }

        public static DataTable GetTenantClassPercentage(MySqlParameter[] prm) {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), get_tenant_ClassPercentage, prm).Tables[0];
        }
    }
}
