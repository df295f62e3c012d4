/*
 * Company lookups by id and feedback storage, each passing the caller's parameter array to
 * SqlHelper under a fixed procedure name.
 */
using System.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace AldeRix.VelneVik.Api
{
    public class Company
    {
        private const string S_PROC_API_GETCOMPANYBYID = "GetCompanyByid";
        private const string S_PROC_SP_STOREFEEDBACKDETAILS = "sp_storefeedbackdetails";
        //For getting company details by comapny id
        public static DataTable GetCompanyByCompanyId(MySqlParameter[] prm)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_API_GETCOMPANYBYID, prm).Tables[0];
        }
        //For store feedback details
        public static int StoreFeedbackDetails(MySqlParameter[] prm)
        {
            // This returns the count reported by ExecuteNonQuery rather than any stored row.
            return SqlHelper.ExecuteNonQuery(DataProvider.GetConnection(), S_PROC_SP_STOREFEEDBACKDETAILS, prm);
        }
    }
}
