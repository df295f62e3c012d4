/*
 * Reads tenant and membership-template data through four stored procedures. Each static method
 * opens a connection, forwards the caller's MySqlParameter array and returns the first result
 * table. The tenant lookup uses DataProvider.GetReadReplicaConnection_or_Connection_menu, while
 * the three template lookups use DataProvider.GetConnection_Read. The returned tables remain
 * usable after the using blocks dispose those connections.
 */
using System.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;

using AldeRix.FFBusinessEntity;

namespace AldeRix.VelneVik
{
    public class Company : DataProvider
    {

        /// <summary>
        /// This procedure shares its name with the method below, whereas the CenterSelection method
        /// of the same name runs a different procedure.
        /// </summary>
        private const string S_COMPANY_GETALLTENANTUSERSWISE = "Company_GetALLTenantUsersWise";
        private const string S_PROC_FFSETUP_GETALL = "proc_ffsetup_getall";
        private const string S_PROC_GETMEMBERSHIPTEMPLATE = "proc_getmembershiptemplate";
        private const string S_PROC_GETMEMBERSHIPTEMPLATE_COMPANYLEVEL = "proc_getmembershiptemplate_companylevel";

      

        /// <summary>
        /// Company_GetALLTenantUsersWise
        /// </summary>
        public static DataTable Company_GetALLTenantUsersWise(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetReadReplicaConnection_or_Connection_menu())
            {
                return SqlHelper.ExecuteDataset(con, S_COMPANY_GETALLTENANTUSERSWISE, param).Tables[0];
            }
        }
        /// <summary>
        /// GetMembershipTemplateType
        /// </summary>
        public static DataTable GetMembershipTemplateType(MySqlParameter[] param)
        {
            // Despite the template-type name, this runs proc_ffsetup_getall with whatever filters
            // the caller supplies.
            using (MySqlConnection con = DataProvider.GetConnection_Read())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_FFSETUP_GETALL, param).Tables[0];
            }
        }
        /// <summary>
        /// GetMembershipTemplateAccess
        /// </summary>
        public static DataTable GetMembershipTemplateAccess(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection_Read())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_GETMEMBERSHIPTEMPLATE, param).Tables[0];
            }
        }
        /// <summary>
        /// GetMembershipTemplateAccess_CompanyLevel
        /// </summary>
        public static DataTable GetMembershipTemplateAccess_CompanyLevel(MySqlParameter[] param)
        {
            // Company-level counterpart of the lookup above, with the same connection source and
            // result shape but a different procedure.
            using (MySqlConnection con = DataProvider.GetConnection_Read())
            {
                // If the procedure yields no result set, Tables[0] throws IndexOutOfRangeException
                // rather than returning an empty table.
                return SqlHelper.ExecuteDataset(con, S_PROC_GETMEMBERSHIPTEMPLATE_COMPANYLEVEL, param).Tables[0];
            }
        }

    }
}
