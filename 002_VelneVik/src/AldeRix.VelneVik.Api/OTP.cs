/*
 * OTP verification runs proc_verifyotp with the caller's parameters and returns the first result
 * table.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using System.Data;

namespace AldeRix.VelneVik.Api
{
    public class OTP
    {
        private const string S_PROC_PROC_VERIFYOTP = "proc_verifyotp";

        public static DataTable verifyOTP(MySqlParameter[] _param)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_PROC_VERIFYOTP, _param).Tables[0];
        }
    }
}
