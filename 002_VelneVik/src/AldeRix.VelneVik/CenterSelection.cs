/*
 * Runs four user-center and tenant stored procedures. Each goes through a static method that opens
 * a connection via DataProvider.GetConnection, forwards the caller's parameter array unchanged and
 * returns the whole DataSet.
 */
using System.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;

using AldeRix.FFBusinessEntity;

namespace AldeRix.VelneVik
{
    public class CenterSelection : DataProvider
    {
        private const string S_PROC_ACCOUNTMANAGER_USERSCENTER_GETALL_NEW = "proc_AccountManager_UsersCenter_GetAll_New";
        private const string S_PROC_MCR_USERSCENTER_GETALL = "proc_MCR_UsersCenter_GetAll";
        private const string S_PROC_USERSCENTER_GETALL = "proc_UsersCenter_GetAll";
        private const string S_COMPANY_GETALLTENANT = "Company_GetALLTenant";
        /// <summary>
        /// Company_GetALLTenantUsersWise
        /// </summary>

        public static DataSet Company_GetALLTenantUsersWise(MySqlParameter[] param)
        {
            // Despite the method name, this runs proc_AccountManager_UsersCenter_GetAll_New, not
            // the Company_GetALLTenantUsersWise procedure that Company calls. It also returns all
            // result tables rather than only the first.
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_ACCOUNTMANAGER_USERSCENTER_GETALL_NEW, param);
            }
        }

        /// <summary>
        /// Same pattern against proc_MCR_UsersCenter_GetAll; only the procedure name differs from
        /// the method above.
        /// </summary>
        public static DataSet Company_GetALLTenantMCR(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_MCR_USERSCENTER_GETALL, param);
            }
        }

        public static DataSet UsersCenter_GetAll(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_USERSCENTER_GETALL, param);
            }
        }

        /// <summary>
        /// Runs the Company_GetALLTenant procedure; callers get every table it returns.
        /// </summary>
        public static DataSet Company_GetALLTenant(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_COMPANY_GETALLTENANT, param);

            }
        }
    }
}
