/*
 * Data access for center and client-representative lookups and reassignments. Each static method
 * opens a connection through DataProvider.GetConnection and runs the one stored procedure named by
 * a class constant with the caller's parameter array. It then returns the first result table, the
 * whole DataSet, or, in one case, a scalar as an int. Nothing here uses a transaction, so each
 * update procedure runs on its own connection.
 */
namespace AldeRix.VelneVik
{
    using System;
    using System.Data;
    using Microsoft.ApplicationBlocks.Data;
    using MySql.Data.MySqlClient;
    using FFBusinessEntity;

    /// <summary>
    /// Gets its connection factory from the inherited DataProvider; there is no instance state.
    /// </summary>
    public class MassClientRepDAL : DataProvider
    {
        private const string S_PROC_CENTER_GETALL = "proc_Center_GetAll";
        private const string S_PROC_CENTER_GETALL_NEW = "proc_Center_GetAll_New";
        private const string S_PROC_CLIENTREP_GETALL = "proc_ClientRep_GetAll";
        private const string S_PROC_CLIENT_GETALL = "Proc_Client_GetAll";
        private const string S_PROC_MASSCLIENTREP_UPDATE = "Proc_MassClientRep_Update_Opt";
        private const string S_PROC_MASSCLIENTREP_UPDATE_SELECTED = "Proc_MassClientRep_Update_Selected";
        private const string S_PROC_CLIENTREP_UPDATE = "Proc_ClientRep_Update";
        private const string S_PROC_CLIENTREP_HISTORY = "Proc_ClientRep_History";
        private const string S_PROC_GETALL_CLIENTREP = "proc_GetAll_ClientRep";
        private const string S_PROC_GETCLIENTREPINFO = "Proc_GetClientRepInfo";
        private const string S_PROC_CLIENTREPCHANGE_UCL = "Proc_ClientRepChange_Ucl";

        /// <summary>
        /// The result is read before the using block disposes the connection, so the returned table
        /// stays usable. A procedure with no result set makes Tables[0] throw.
        /// </summary>
        public static DataTable Center_GetAll(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
            return SqlHelper.ExecuteDataset(conn, S_PROC_CENTER_GETALL, param).Tables[0];
            }                    
        }

        public static DataTable Center_GetAllNew(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_CENTER_GETALL_NEW, param).Tables[0];
            }
        }

        /// <summary>
        /// Returns the whole DataSet so callers can read every result set the procedure produces.
        /// </summary>
        public static DataSet ClientRep_GetAll (MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_CLIENTREP_GETALL, param);
            }
        }

        public static DataSet Client_GetAll(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_CLIENT_GETALL, param);
            }
        }

        /// <summary>
        /// Runs the mass update on a fresh connection and returns its first result table.
        /// </summary>
        public static DataTable MassClientRep_Update(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
            return SqlHelper.ExecuteDataset(conn, S_PROC_MASSCLIENTREP_UPDATE, param).Tables[0];
            }
        }

        /// <summary>
        /// Same pattern as MassClientRep_Update, but calls the procedure for selected rows.
        /// </summary>
        public static DataTable Selected_MassClientRep_Update(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_MASSCLIENTREP_UPDATE_SELECTED, param).Tables[0];
            }
        }

        public static DataTable ClientRep_Update(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_CLIENTREP_UPDATE, param).Tables[0];
            }
        }

        public static DataTable ClientRep_History(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_CLIENTREP_HISTORY, param).Tables[0];
            }
        }

        public static DataSet ClientRepGetAll(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETALL_CLIENTREP, param);
            }
        }

        public static DataSet GetClientRepInfo (MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETCLIENTREPINFO, param);
            }
        }

        /// <summary>
        /// The scalar is converted with Convert.ToInt16 and then widened to int. A value outside
        /// -32768..32767 throws OverflowException, a null result gives 0, and DBNull throws
        /// InvalidCastException.
        /// </summary>
        public static int ClientRep_Update_Ucl (MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return Convert.ToInt16(SqlHelper.ExecuteScalar(conn, S_PROC_CLIENTREPCHANGE_UCL, param));
            }
        }
    }
}
