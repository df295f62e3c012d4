/*
 * Exposes four quick-search stored procedures, each as a static method that opens a connection
 * from DataProvider.GetConnection and passes the caller's MySqlParameter array through untouched.
 * Each returns the full DataSet, so callers can read every result table the procedure produces.
 * Parameter names and values are set entirely by the caller; nothing here checks them.
 */
using System.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
namespace AldeRix.VelneVik
{
    public class CenterHeaderDAL : DataProvider
    {
        private const string S_PROC_QUICKSEARCH_FILTER = "Proc_QuickSearch_Filter";
        private const string S_PROC_QUICKSEARCH_FILTER_INNER = "Proc_QuickSearch_Filter_Inner";
        private const string S_PROC_QUICKSEARCH_FILTER_REVISED = "Proc_QuickSearch_Filter_revised";
        private const string S_PROC_QUICKSEARCH_FILTER_REVISED_MEMBERDATA = "Proc_QuickSearch_Filter_revised_Memberdata";
        /// <summary>
        /// The DataSet is returned after the using block disposes the connection; as a disconnected
        /// object it keeps all its tables.
        /// </summary>
        public static DataSet QuickSearch_Filter(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_QUICKSEARCH_FILTER, param);
            }
        }
        public static DataSet QuickSearch_Filter_Inner(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_QUICKSEARCH_FILTER_INNER, param);
            }
        }
        /// <summary>
        /// This runs the revised procedure. The MemberData variant below runs a separate procedure
        /// with the same calling pattern.
        /// </summary>
        public static DataSet QuickSearch_Filter_Revised(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_QUICKSEARCH_FILTER_REVISED, param);
            }
        }
        public static DataSet QuickSearch_Filter_Revised_MemberData(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_QUICKSEARCH_FILTER_REVISED_MEMBERDATA, param);
            }
        }
    }
}
