/*
 * Gives access to email queue and template data through the inherited GetConnection and SqlHelper.
 * Each method opens a connection, runs one named procedure with the caller's parameters and
 * disposes the connection before returning. Results come back as the first table, the whole
 * DataSet, a write count or a single converted scalar.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace AldeRix.VelneVik
{
    public class EMailDAL : DataProvider
    {
        private const string S_PROC_EMAILTEMPLATE_GETALL = "proc_EmailTemplate_getall";
        private const string S_PROC_EMAILINQUEUE_GETALL = "Proc_EmailInQueue_GetAll";
        private const string S_PROC_QUEUEDEMAILPRIORITY_UPDATE = "Proc_QueuedEmailPriority_UPdate";
        private const string S_PROC_QUEUEDEMAILPRIORITY_GETEXCEL = "Proc_QueuedEmailPriority_GetExcel";
        private const string S_PROC_TEMPLATEFORLIVEEMAIL_GETALL = "proc_TemplateForLiveEmail_GetAll";
        private const string S_PROC_QUEUESMSLIST_MANDRILL_SRNO_GETBYJOBID = "proc_QueueSMSList_Mandrill_SrNo_GetByJobId";
        /// <summary>
        /// Only the first result set is returned; a procedure that yields none makes Tables[0]
        /// throw.
        /// </summary>
        public static DataTable EmailTemplate_getall(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_EMAILTEMPLATE_GETALL, param).Tables[0];
            }
        }
        public static DataSet SGETEMAILQUEUE_GETALL(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_EMAILINQUEUE_GETALL, param);
            }
        }
        /// <summary>
        /// Returns the count from ExecuteNonQuery rather than any value the procedure selects.
        /// </summary>
        public static int SavePriority(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(conn, S_PROC_QUEUEDEMAILPRIORITY_UPDATE, param);
            }
        }
        public static DataSet GetExcel(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_QUEUEDEMAILPRIORITY_GETEXCEL, param);
            }
        }

        public static DataTable TemplateForLiveEmail_getall(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_TEMPLATEFORLIVEEMAIL_GETALL, param).Tables[0];
            }
        }

        /// <summary>
        /// Converts the first column of the first row to long. Convert.ToInt64 gives 0 when
        /// ExecuteScalar returns null but throws InvalidCastException for DBNull, so a procedure
        /// that selects NULL fails here instead of yielding 0.
        /// </summary>
        public static long QueueSMSList_Mandrill_SrNo_GetByJobId(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return Convert.ToInt64(SqlHelper.ExecuteScalar(conn, S_PROC_QUEUESMSLIST_MANDRILL_SRNO_GETBYJOBID, param));
            }
        }

    }
}
