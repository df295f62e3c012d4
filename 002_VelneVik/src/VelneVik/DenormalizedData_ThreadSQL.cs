/*
 * Runs one of two named database procedures, one for the denormalized user data and one for the
 * error log, each with the caller's parameters on a fresh connection from DataProvider.
 */
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
using AldeRix.VelneVik;
namespace VelneVik
{
    public class DenormalizedData_ThreadSQL
    {
        private const string S_Denormalized_Users = "Denormalized_Users";
        private const string S_Proc_ErrorLog_Insert = "Proc_ErrorLog_Insert";

        public static int Users_Update(params MySqlParameter[] param)
        {
            // The using block closes the connection as soon as ExecuteNonQuery returns or throws.
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(conn, S_Denormalized_Users, param);
            }
        }
        public static int ErrorLog_Insert(params MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(conn, S_Proc_ErrorLog_Insert, param);
            }
        }
    }
}
