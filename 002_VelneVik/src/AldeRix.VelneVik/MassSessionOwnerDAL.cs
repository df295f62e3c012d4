/*
 * Data access for center, client and session-owner lookups and session-owner reassignments. Read
 * and history methods each open a connection via DataProvider.GetConnection and run the procedure
 * named by a class constant, returning the first table or the whole DataSet. The two update
 * methods that take a MySqlTransaction open no connection. They run on the caller's transaction,
 * so several updates can be committed or rolled back together.
 */
namespace AldeRix.VelneVik
{
    using System.Data;
    using Microsoft.ApplicationBlocks.Data;
    using MySql.Data.MySqlClient;
    using FFBusinessEntity;

    /// <summary>
    /// Inherits the connection factory from DataProvider; every member is static.
    /// </summary>
    public class MassSessionOwnerDAL : DataProvider
    {
        private const string S_PROC_CENTER_GETALL_SESSIONOWNERCHANGE = "proc_Center_GetAll_SessionOwnerChange";
        private const string S_PROC_CENTER_GETALL_NEW_SESSIONOWNERCHANGE = "proc_Center_GetAll_New_SessionOwnerChange";
        private const string S_PROC_SESSIONOWNERCHANGE_GETALL = "proc_SessionOwnerChange_GetAll";
        private const string S_PROC_CLIENT_GETALL_SESSIONOWNERCHANGE = "Proc_Client_GetAll_SessionOwnerChange";
        private const string S_PROC_MASSSESSIONOWNER_UPDATE = "Proc_MassSessionOwner_Update";
        private const string S_PROC_MASSSESSIONOWNER_UPDATE_SELECTED = "Proc_MassSessionOwner_Update_Selected";
        private const string S_PROC_SESSIONOWNER_UPDATE = "PROC_SESSIONOWNER_UPDATE";
        private const string S_PROC_SESSIONOWNER_HISTORY = "Proc_SessioOwner_History";
        private const string S_PROC_GETALL_SESSIONOWNER = "proc_GetAll_SessionOwner";
        private const string S_PROC_GETSESSIONOWNERINFO = "Proc_GetSessionOwnerInfo";

        /// <summary>
        /// The result is filled before the using block disposes the connection. Tables[0] throws if
        /// the procedure returns no result set.
        /// </summary>
        public static DataTable Center_GetAll_SessionOwnerChange(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_CENTER_GETALL_SESSIONOWNERCHANGE, param).Tables[0];
            }
        }

        public static DataTable Center_GetAllNew_SessionOwnerChange(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_CENTER_GETALL_NEW_SESSIONOWNERCHANGE, param).Tables[0];
            }
        }

        /// <summary>
        /// Returns the full DataSet so callers can reach each result set.
        /// </summary>
        public static DataSet SessionOwnerChange_GetAll(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_SESSIONOWNERCHANGE_GETALL, param);
            }
        }

        public static DataSet Client_GetAll_SessionOwnerChange(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_CLIENT_GETALL_SESSIONOWNERCHANGE, param);
            }
        }

        /// <summary>
        /// Unlike the selected and single updates, this runs on its own fresh connection with no
        /// transaction.
        /// </summary>
        public static DataTable MassSessionOwner_Update(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_MASSSESSIONOWNER_UPDATE, param).Tables[0];
            }
        }

        /// <summary>
        /// Runs on the caller's transaction and connection, and nothing is committed here, so the
        /// caller must commit or roll back.
        /// </summary>
        public static DataTable Selected_MassSessioOwner_Update(MySqlTransaction tran,MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(tran, S_PROC_MASSSESSIONOWNER_UPDATE_SELECTED, param).Tables[0];          
        }

        /// <summary>
        /// Shares the same transaction contract as Selected_MassSessioOwner_Update, so both can
        /// join one transaction.
        /// </summary>
        public static DataTable SessionOwner_Update(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(tran, S_PROC_SESSIONOWNER_UPDATE, param).Tables[0];
        }

        /// <summary>
        /// Reads the change history on its own connection and returns the first table.
        /// </summary>
        public static DataTable SessionOwner_History(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_SESSIONOWNER_HISTORY, param).Tables[0];
            }
        }

        public static DataSet SessionOwnerGetAll(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETALL_SESSIONOWNER, param);
            }
        }

        /// <summary>
        /// Returns the whole DataSet from the owner-info procedure.
        /// </summary>
        public static DataSet GetSessionOwnerInfo(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETSESSIONOWNERINFO, param);
            }
        }
    }
}
