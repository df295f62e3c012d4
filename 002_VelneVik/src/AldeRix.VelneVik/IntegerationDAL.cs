/*
 * Gives access to integration settings through two kinds of call. Reads open their own connection
 * from GetConnection_Read and dispose it afterwards. Writes take a MySqlTransaction from the
 * caller and run on its connection, leaving commit, rollback and disposal to the caller. Writes
 * that use ExecuteScalar return the value the procedure selects, and writes that use
 * ExecuteNonQuery return the reported count.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace AldeRix.VelneVik
{
    public class IntegerationDAL : DataProvider
    {
        private const string S_Proc_getAllIntegeration = "Proc_getAllIntegeration";
        private const string S_Proc_SaveAPItenantintegeration = "Proc_SaveAPItenantintegeration";
        private const string S_Proc_SaveFitternityintegegeration = "Proc_SaveFitternityintegegeration";
        private const string S_Proc_updateApiIntegeration = "Proc_updateApiIntegeration";
        private const string S_Proc_enableDisableapiIntegeration = "Proc_enableDisableapiIntegeration";
        private const string S_proc_getfitternityDetails = "proc_getfitternityDetails";

        public static DataTable getallintegerationDAL(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection_Read())
            {
                return SqlHelper.ExecuteDataset(conn, S_Proc_getAllIntegeration, param).Tables[0];
            }
        }

        /// <summary>
        /// The transaction comes after the parameters here, the reverse of
        /// IncentivePlan.IncentiveBillDetail_insert. A null scalar converts to 0 and DBNull throws.
        /// </summary>
        public static int SavesettingtenantintegerationDAL(MySqlParameter[] param, MySqlTransaction tran)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_Proc_SaveAPItenantintegeration, param));
        }


        public static int DisableEnableApiIntegerationDAL(MySqlParameter[] param, MySqlTransaction tran)
        {
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(tran, S_Proc_enableDisableapiIntegeration, param));
        }

        public static int EnablefitternityDAL(MySqlParameter[] param, MySqlTransaction tran)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_Proc_SaveFitternityintegegeration, param));
        }

        /// <summary>
        /// Runs the procedure in S_Proc_updateApiIntegeration; the int from ExecuteNonQuery passes
        /// through Convert.ToInt32 unchanged.
        /// </summary>
        public static int updatefitternityDAL(MySqlParameter[] param, MySqlTransaction tran)
        {
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(tran, S_Proc_updateApiIntegeration, param));
        }


        public static DataTable getfitternityDAL(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection_Read())
            {
                return SqlHelper.ExecuteDataset(conn, S_proc_getfitternityDetails, param).Tables[0];
            }
        }
    }
}
