/*
 * Reads and writes dashboard data. Each method opens a connection from the inherited GetConnection
 * and passes it to SqlHelper with one procedure name from the constants below and the caller's
 * parameter array. The using block disposes the connection once the call returns. Methods that
 * return DataTable keep only the first result set, and methods that return DataSet pass every
 * result set through, so their callers must know the table order the procedure produces. No state
 * is shared between calls, and the methods can be called in any order.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using System.Data;

namespace AldeRix.VelneVik
{
    public class DashboardDAL : DataProvider
    {
        /// <summary>
        /// Procedure names sent to the database. Each constant is private and used by exactly one
        /// method below, so a renamed procedure needs a change in one place only.
        /// </summary>
        private const string S_GetDashboard_ClientRep = "Dashboard_GetClientRep";
        private const string S_GetDashboard_SessionOwner = "Dashboard_sessionOwner";
        private const string S_GetDahsboard_Appointment = "Dashboard_ff_Appointment";
        private const string S_GetDashboard_ExpectedFollowup = "Dashboard_ff_ExpectedFollowup";
        private const string S_GetDashboard_MissedFollowup = "Dashboard_ff_MissedFollowup";
        private const string S_GetDashboard_OtherData = "Dashboard_ff_OtherData";
        private const string S_GetDashboard_BalancePdcCollection = "Dashboard_ff_Balance_pdc_collection";
        private const string S_GetDashboard_successful_unsuccessful_transactions = "Dashboard_ff_successful_unsuccessful_transactions";
		private const string S_USERSETTING_GLOBALDASHBOARD_INSERT = "UserSetting_GlobalDashboard_Insert";
        private const string S_USERSETTING_GLOBALDASHBOARD_GET = "UserSetting_GlobalDashboard_Get";
        private const string S_PROC_SALES_BILLWISE_GLOBALDASHBOARD = "proc_Sales_BillWise_GlobalDashboard";
        private const string S_PROC_FFWIDGETS_GLOBALDASHBOARD_GETALL = "proc_FFWidgets_GlobalDashboard_GetAll";

        /// <summary>
        /// Returns the count reported by ExecuteNonQuery, not a value the procedure selects. The
        /// using block disposes the connection even when the call throws.
        /// </summary>
        public static int UserSetting_GlobalDashboard_Insert(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(conn, S_USERSETTING_GLOBALDASHBOARD_INSERT, param);
            }
        }

        /// <summary>
        /// Only Tables[0] is kept; if the procedure returns no result set, indexing Tables[0]
        /// throws IndexOutOfRangeException instead of returning null. The table stays usable after
        /// the connection is disposed because a filled DataSet holds its rows in memory.
        /// </summary>
        public static DataTable UserSetting_GlobalDashboard_Get(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_USERSETTING_GLOBALDASHBOARD_GET, param).Tables[0];
            }
        }
        /// <summary>
        /// The whole DataSet is returned, so every result set the procedure emits reaches the
        /// caller.
        /// </summary>
        public static DataSet Sales_BillWise_GlobalDashboard(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_SALES_BILLWISE_GLOBALDASHBOARD, param);
            }
        }

				/// <summary>
				/// Takes no parameters and names CommandType.StoredProcedure explicitly, which
				/// selects the SqlHelper overload that sends the constant as command text with that
				/// command type.
				/// </summary>
				public static DataSet FFWidgets_GlobalDashboard_GetAll()
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, CommandType.StoredProcedure, S_PROC_FFWIDGETS_GLOBALDASHBOARD_GETALL);
            }
        }

        /// <summary>
        /// First result set only; the connection is released before the caller reads the rows.
        /// </summary>
        public static DataTable getDashboardClientRep(MySqlParameter[] param)
            {
                using(MySqlConnection conn=GetConnection())
                {
                return SqlHelper.ExecuteDataset(conn, S_GetDashboard_ClientRep, param).Tables[0];
                }
            }

        public static DataTable getDashboardSessionOwner(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_GetDashboard_SessionOwner, param).Tables[0];
            }
        }
        public static DataTable getDashboard_Appointment(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_GetDahsboard_Appointment, param).Tables[0];
            }
        }
        public static DataTable getDashboard_ExpectedFollowup(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_GetDashboard_ExpectedFollowup, param).Tables[0];
            }
        }

        public static DataTable getDashboard_MissedFollowup(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_GetDashboard_MissedFollowup, param).Tables[0];
            }
        }

        /// <summary>
        /// This method and the two after it return the full DataSet. The caller indexes tables by
        /// position and has to be updated if the procedure adds or reorders result sets.
        /// </summary>
        public static DataSet getDashboard_OtherData(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_GetDashboard_OtherData, param);
            }
        }
        public static DataSet getDashboard_balancepdccollection(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_GetDashboard_BalancePdcCollection, param);
            }
        }
        public static DataSet getDashboard_successful_unsuccessful_transactions(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_GetDashboard_successful_unsuccessful_transactions, param);
            }
        }
    }
}
