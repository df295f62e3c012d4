/*
 * Wraps the follow-up stored procedures, and each public method runs one named procedure through
 * SqlHelper with parameters built by the caller. Most methods open a fresh primary connection in a
 * using block and return either the whole DataSet or only its first table. The two reader methods
 * pass the connection string instead, so the reader can outlive the method. gym_followup_Insert
 * runs inside a transaction the caller supplies. Two properties return export procedure names
 * without running them, so other code can call the same procedures later.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using AldeRix.FFBusinessEntity;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;

namespace AldeRix.VelneVik
{
    /// <summary>
    /// Inherits DataProvider so its static connection helpers can be called without a class prefix.
    /// </summary>
    public class FollowUpDAL : DataProvider
    {
        /// <summary>
        /// Each constant must match a stored procedure name in the database exactly, because it is
        /// sent as the command text.
        /// </summary>
        private const string S_PROC_MEMBER_FOLLOWUP = "proc_Member_Followup";
        private const string S_PROC_FOLLOWUPFILTERDATA_GETALL = "proc_FollowupFilterData_GetAll";
        private const string S_PROC_FOLLOWUPTYPE_GETALL_ACTIVEINACTIVE = "proc_FollowupType_GetAll_ActiveInActive";
        private const string S_FOLLOWUP_FF_GETALL = "Followup_ff_getAll_28102013_New";

        //Used In Followupdaily.aspx.cs
        private const string S_LATESTFOLLOWUP_FF_GETALL = "LatestFollowup_FF_getAll_30052014";

        /// <summary>
        /// These two names are also returned by the Export_Queue_SP properties below, so a rename
        /// here changes both the direct export and the queued export.
        /// </summary>
        private const string S_FOLLOWUP_FF_GETALL_EXPORT = "Followup_FF_getAll_Export_1";
        private const string S_LATESTFOLLOWUP_FF_GETALL_EXPORT = "LatestFollowup_FF_getAll_Export";

        private const string S_FOLLOWUPSTATISTICS_EXPECTED_FF = "FollowupStatistics_Expected_FF";
        private const string FOLLOWUPSTATISTICS_MISSED_FF = "FollowupStatistics_Missed_FF";
        private const string FOLLOWUPSTATISTICS_DONE_FF = "FollowupStatistics_Done_FF";
        //used to add new comments into db while drilled data from followup_done_&_missed page & added new field to be updated comment time
        private const string S_PROC_INSERT_GYM_FOLLOWUP_FORCOMMENTS = "proc_insert_gym_followup_forcomments";
        private const string S_PROC_ACCOUNTMANAGER_WISEDATA = "proc_accountmanager_wisedata";
        private const string S_PROC_GETUSERACCESSRIGHT = "Proc_GetUserAccessRight";
        private const string S_PROC_GETEMAILSMSTEMPLATE_PREVIEW = "proc_smsemailtemplate_preview";
        private const string S_PROC_FOLLOWRESPONSE_GETALLBYSTATUS = "proc_followresponse_GetAllByStatus";//reactivate call response followup
        private const string S_PROC_WEBPURCHASE_FOLLOWUP_INSERT = "Proc_WebPurchase_FollowUp_Insert";

        /// <summary>
        /// to get follow up records
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable MemberFollowup(MySqlParameter[] param)
        {
            // The using block disposes the connection after the DataSet has been filled in memory,
            // so the returned table stays readable. Only the first result set is kept.
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_MEMBER_FOLLOWUP, param).Tables[0];
            }
        }

        public static DataSet FollowupFilterData_GetAll(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // The whole DataSet is returned so callers can read every result set the procedure
                // produces.
                return SqlHelper.ExecuteDataset(conn, S_PROC_FOLLOWUPFILTERDATA_GETALL, param);
            }
        }

        /// <summary>
        /// To Get Call response followup.
        /// </summary>
        /// <param name="param">Parameters required to sp</param>
        /// <returns>return Dataset</returns>
        public static DataSet CallResponse_GetAllByStatus(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_FOLLOWRESPONSE_GETALLBYSTATUS, param);
            }
        }
        


        /// <summary>
        /// to get follow up referral source types records
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataSet FollowupType_GetAll(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_FOLLOWUPTYPE_GETALL_ACTIVEINACTIVE, param);
            }
        }

        public static DataSet AccountmanagerWisedata_GetAll(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_ACCOUNTMANAGER_WISEDATA, param);
            }
        }

        /// <summary>
        /// to get latest followup records for the follow up listing page (Followupdaily)
        /// </summary>
        /// <param name="param"></param>
        public static MySqlDataReader LatestFollowup_GetAll(MySqlParameter[] param)
        {
            // There is no using block because the reader must stay open after return. The caller
            // has to read it and close it to release its connection.
            return SqlHelper.ExecuteReader(GetConnectionString(), S_LATESTFOLLOWUP_FF_GETALL, param);
        }
        public static MySqlDataReader Followup_GetAll(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteReader(GetConnectionString(), S_FOLLOWUP_FF_GETALL, param);
        }

        /// <summary>
        /// to get latest followup records for reporting
        /// </summary>
        /// <param name="param"></param>
        public static DataSet LatestFollowup_GetAll_Export(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_LATESTFOLLOWUP_FF_GETALL_EXPORT, param);
            }
        }
        public static DataSet Followup_GetAll_Export(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_FOLLOWUP_FF_GETALL_EXPORT, param);
            }
        }

       
        /// <summary>
        /// to Get followup list of followups done ,missed and expected
        /// </summary>
        public static DataSet FollowupStatistics_Expected(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_FOLLOWUPSTATISTICS_EXPECTED_FF, param);
            }
        }
        public static DataSet FollowupStatistics_Missed(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, FOLLOWUPSTATISTICS_MISSED_FF, param);
            }
        }
        public static DataSet FollowupStatistics_Done(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, FOLLOWUPSTATISTICS_DONE_FF, param);
            }
        }
        /// <summary>
        /// used to update previous comments in area with update time comments
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int gym_followup_Insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Runs on the transaction's connection, so commit or rollback is up to the caller. The
            // result is the affected-row count from ExecuteNonQuery.
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(tran, S_PROC_INSERT_GYM_FOLLOWUP_FORCOMMENTS, param));
        }

        public static DataTable GetUserAccessRight(int userid)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // userid is passed as a plain value rather than a MySqlParameter, so SqlHelper
                // matches it to the procedure's parameters by position.
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETUSERACCESSRIGHT, userid).Tables[0];
            }
        }

        public static DataTable GetEmailSMSTempateForPreview(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETEMAILSMSTEMPLATE_PREVIEW, param).Tables[0];
            }
        }
        /// <summary>
        /// use to get SP for followup flexi export 
        /// </summary>
        public static string Followup_GetAll_Export_Queue_SP
        {
            get { return S_FOLLOWUP_FF_GETALL_EXPORT; }
        }
        public static string LatestFollowup_GetAll_Export_Queue_SP
        {
            get { return S_LATESTFOLLOWUP_FF_GETALL_EXPORT; }
        }

        /// <summary>
        /// to insert follow
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int WebTransaction_Followup_Create(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // ExecuteScalar takes the first column of the first row. For example, if the
                // procedure selects a new id of 57, the method returns 57. A DBNull value there
                // makes Convert.ToInt32 throw InvalidCastException.
                return Convert.ToInt32(SqlHelper.ExecuteScalar(conn, S_PROC_WEBPURCHASE_FOLLOWUP_INSERT, param));
            }
        }
    }
}
