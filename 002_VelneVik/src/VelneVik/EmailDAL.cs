/*
 * Calls thirteen named database procedures covering email and SMS queuing, OTP and bulk-mail logs,
 * email credits and global settings, and passes each one the caller's parameters unchanged. Every
 * method opens its own connection with DataProvider.GetConnection and hands it to SqlHelper with
 * one procedure name, and no state is kept between calls. Results come back in three shapes: the
 * first table of the dataset, the count from ExecuteNonQuery, or the first cell of the first row
 * converted to int or bool.
 */
using System;
using MySql.Data.MySqlClient;
using AldeRix.VelneVik;
using Microsoft.ApplicationBlocks.Data;
using System.Data;
namespace VelneVik
{
    /// <summary>
    /// Derives from DataProvider, yet every method reaches the connection through the static
    /// DataProvider.GetConnection, so no instance is needed.
    /// </summary>
    public class EmailDAL : DataProvider
    {
        /// <summary>
        /// Each constant below names one procedure and is used by exactly one method of this class.
        /// </summary>
        private const string s_proc_member_Queueemail_forsendingEmail_Single_live = "proc_member_Queueemail_forsendingEmail_Single_live";
        private const string s_proc_member_Queueemail_forsendingEmail_Single_live_otp = "proc_member_Queueemail_forsendingEmail_Single_liveotp";
        private const string s_proc_member_Queueemail_forsendingEmail_Single_OTPlive = "proc_member_Queueemail_forsendingEmail_Single_OTPlive";
        private const string s_proc_user_Queueemail_forsendingEmail_Single_OTPlive = "proc_user_Queueemail_forsendingEmail_Single_OTPlive";
        private const string s_S_proc_member_Queuemobileno_forsendingsms_subjobid_live_forotp = "S_proc_member_Queuemobileno_forsendingsms_subjobid_live_forotp";
        private const string s_S_proc_member_Queuemobileno_forsendingsms_subjobid_live = "S_proc_member_Queuemobileno_forsendingsms_subjobid_live";
        private const string s_bulkMailErrorLog_Insert = "bulkMailErrorLog_Insert";
        private const string s_RevertEmailCedits_Sp = "RevertEmailCedits_Sp";
        private const string s_DeductEmailBalance_sp = "DeductEmailBalance_sp";
        private const string s_deductemailbalance_companylevel_sp = "deductemailbalance_companylevel_sp";
        private const string s_Insert_OtpLog_sp = "Insert_OtpLog_sp";
        private const string s_Insert_OtpLog_User_sp = "Insert_OtpLog_foruser_sp";
        private const string s_proc_getglobalparameter_sp = "proc_getglobalparameter";
        public static DataTable LogQueueEmail_Mandrill(params MySqlParameter[] param)
        {
            MySqlConnection LConnection = DataProvider.GetConnection();
            return SqlHelper.ExecuteDataset(LConnection, s_proc_member_Queueemail_forsendingEmail_Single_live, param).Tables[0];
        }
        /// <summary>
        /// Reads only the first cell of the first row of the first table. An empty result throws
        /// IndexOutOfRangeException at Rows[0], and a DBNull cell makes Convert.ToInt32 throw
        /// InvalidCastException. The other int-returning OTP methods follow the same rules.
        /// </summary>
        public static int OTP_LogQueueEmail_Mandrill(params MySqlParameter[] param)
        {
            MySqlConnection LConnection = DataProvider.GetConnection();
            return Convert.ToInt32(SqlHelper.ExecuteDataset(LConnection, s_proc_member_Queueemail_forsendingEmail_Single_live_otp, param).Tables[0].Rows[0][0]);
        }
        public static int OTP_LogQueueEmail_SendGrid(params MySqlParameter[] param)
        {
            MySqlConnection LConnection = DataProvider.GetConnection();
            return Convert.ToInt32(SqlHelper.ExecuteDataset(LConnection, s_proc_member_Queueemail_forsendingEmail_Single_OTPlive, param).Tables[0].Rows[0][0]);
        }
         public static int OTP_User_LogQueueEmail_SendGrid(params MySqlParameter[] param)
        {
            MySqlConnection LConnection = DataProvider.GetConnection();
            return Convert.ToInt32(SqlHelper.ExecuteDataset(LConnection, s_proc_user_Queueemail_forsendingEmail_Single_OTPlive, param).Tables[0].Rows[0][0]);
        }
        /// <summary>
        /// Returns the whole first result table, so the caller reads whatever rows and columns the
        /// procedure selects. If the procedure selects nothing, Tables is empty and Tables[0]
        /// throws.
        /// </summary>
        public static DataTable LogQueueSMS(params MySqlParameter[] param)
        {
            MySqlConnection LConnection = DataProvider.GetConnection();
            return SqlHelper.ExecuteDataset(LConnection, s_S_proc_member_Queuemobileno_forsendingsms_subjobid_live, param).Tables[0];
        }
        public static int OTP_LogQueueSMS(params MySqlParameter[] param)
        {
            MySqlConnection LConnection = DataProvider.GetConnection();
            return Convert.ToInt32(SqlHelper.ExecuteDataset(LConnection, s_S_proc_member_Queuemobileno_forsendingsms_subjobid_live_forotp, param).Tables[0].Rows[0][0]);
        }
        public static DataTable Email_LogTable(params MySqlParameter[] param)
        {
            MySqlConnection LConnection = DataProvider.GetConnection();
            return SqlHelper.ExecuteDataset(LConnection, s_bulkMailErrorLog_Insert, param).Tables[0];
        }
        /// <summary>
        /// Returns the count reported by ExecuteNonQuery rather than a value read from a result
        /// set.
        /// </summary>
        public static Int32 RevertEmailCedits(params MySqlParameter[] param)
        {
            MySqlConnection lConnection = DataProvider.GetConnection();
            return SqlHelper.ExecuteNonQuery(lConnection, s_RevertEmailCedits_Sp, param);
        }
        /// <summary>
        /// Convert.ToBoolean decides the result from the first cell: a cell of 1 gives true, 0
        /// gives false, a bool passes through, and the strings True or False are parsed.
        /// </summary>
        public static bool UpDateCreditBeforeSend(params MySqlParameter[] param)
        {
            MySqlConnection lConnection = DataProvider.GetConnection();
            return Convert.ToBoolean(SqlHelper.ExecuteDataset(lConnection, s_DeductEmailBalance_sp, param).Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// Has the same shape and conversion rules as UpDateCreditBeforeSend but calls the
        /// company-level procedure.
        /// </summary>
        public static bool UpDateCreditCompanyLevelBeforeSend(params MySqlParameter[] param)
        {
            MySqlConnection lConnection = DataProvider.GetConnection();
            return Convert.ToBoolean(SqlHelper.ExecuteDataset(lConnection, s_deductemailbalance_companylevel_sp, param).Tables[0].Rows[0][0]);
        }
        /// <summary>
        /// The member and user OTP log methods differ only in the procedure name, and both return
        /// the first result table.
        /// </summary>
        public static DataTable InsertOTPLog(params MySqlParameter[] param)
        {
            MySqlConnection lConnection = DataProvider.GetConnection();
            return SqlHelper.ExecuteDataset(lConnection, s_Insert_OtpLog_sp, param).Tables[0];
        }
        public static DataTable InsertOTPUserLog(params MySqlParameter[] param)
        {
            MySqlConnection lConnection = DataProvider.GetConnection();
            return SqlHelper.ExecuteDataset(lConnection, s_Insert_OtpLog_User_sp, param).Tables[0];
        }

        /// <summary>
        /// Nothing here caches the settings table, so each call queries the database again.
        /// </summary>
        public static DataTable GetSMSEMailGlobalSetting(params MySqlParameter[] param)
        {
            MySqlConnection lConnection = DataProvider.GetConnection();
            return SqlHelper.ExecuteDataset(lConnection, s_proc_getglobalparameter_sp, param).Tables[0];
        }
        
    }
}
