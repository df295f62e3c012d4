using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace AldeRix.VelneVik
{
    /// <summary>
    /// SMS template and provider lookups, plus queuing of a single live SMS.
    /// </summary>
    public class OTP : DataProvider
    {
        private const string S_PROC_SMSTEMPLATE_GETALL = "proc_SmSTemplate_getall";
        private const string S_PROC_TEMPLATEFORLIVESMS_GETALL = "proc_TemplateForLiveSMS_GetAll";
        private const string S_PROC_PROC_SMSPROVIDER_SETTINGS_GETALLFORTENANT_FORUSERS = "proc_SMSProvider_Settings_getallfortenant_ForUsers";

        /// <summary>
        /// To get sms template
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable SmSTemplate_getall(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_SMSTEMPLATE_GETALL, param).Tables[0];
            }
        }

        /// <summary>
        /// This method is used for Live SMS page
        /// </summary>
        /// <param name="param">Parameters required to sp</param>
        /// <returns></returns>
        public static DataTable TemplateForLiveSms_getall(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_TEMPLATEFORLIVESMS_GETALL, param).Tables[0];
            }
        }

        /// <summary>
        /// This function Saves the Status of Live Sms 
        /// </summary>
        /// <param name="Userid"> This is the User ID</param>
        /// <param name="templateId"> This is Template ID on which the method is calculated</param>
        /// <param name="tenantId"> This is required to identify SMS has been sent to which Gym</param>
        /// <param name="postedDate"> It is the date, time and other details when we have raised this SMS Request</param>
        /// <param name="responseDate"> It is the date, time and other details when the response was last sent by SMS Provider</param>
        /// <param name="dicStatus">It is a dictonary that calculates  SubJob Id, Response Status Id and Error Meaasge</param>
        /// <returns></returns>
        public static int InsertLiveSms_ForUsers(int Userid,
            int templateId,
            int tenantId,
            DateTime postedDate,
            string responseDate,
            Dictionary<string, string> dicStatus,
            string sentby, string pagename, string createdDate, int ProviderFlag, string TemplateText,int LanguageID)
        {
            DataTable result = new DataTable();

            // dicStatus must hold responseStatusId, errorMessage and responseJobid, or the indexer
            // throws KeyNotFoundException before any database call. @list carries one user id, and
            // @SmsPerSubjobid is fixed at 1 for that single user.
            MySqlParameter[] param = new MySqlParameter[]{ 
               new MySqlParameter("@list", Userid),
                                new MySqlParameter("@smstype", "live"),
                                new MySqlParameter("@pagename", pagename),
                                new MySqlParameter("@TemplateId", templateId),
                                new MySqlParameter("@CreatedDate", createdDate),
                                new MySqlParameter("@Variables", ""),
                                new MySqlParameter("@tenantid", tenantId),
                                new MySqlParameter("@CreatedById", sentby),
                                new MySqlParameter("@CreatedByName", ""),
                                new MySqlParameter("@ProviderFlag", ProviderFlag),
                                new MySqlParameter("@SmsPerSubjobid", 1),
                                new MySqlParameter("@Statusid", dicStatus["responseStatusId"]),
                                new MySqlParameter("@statuserror", dicStatus["errorMessage"]),
                                new MySqlParameter("@posteddate", postedDate),
                                new MySqlParameter("@responseDate", responseDate),
                                new MySqlParameter("@responsejobid", dicStatus["responseJobid"]),
                                new MySqlParameter("@responseStatus", dicStatus["responseStatusId"] == "11"),
                              new MySqlParameter("@TemplateText", TemplateText),
                              new MySqlParameter("@LanguageId", LanguageID)
            };

            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                result = SqlHelper.ExecuteDataset(conn, "proc_user_Queuemobileno_forsendingsms_subjobid_live", param).Tables[0];
            }
            // The queued id is the first cell of the first row. No rows throws
            // IndexOutOfRangeException, and DBNull throws InvalidCastException.
            return Convert.ToInt32(result.Rows[0][0]);
        }


        /// <summary>
        /// This method is used to get SMS Provider Setting for the Tenant
        /// </summary>
        /// <param name="tenantid">it is the tenant Id</param>
        /// <param name="userid"> it is the user Id</param>
        /// <returns></returns>
        public static DataSet SMSProvider_getall_forTenant_ForUser(int tenantid, int userid)
        {
            // This method never supplies a template id.
            MySqlParameter[] param = new MySqlParameter[]{
                                   new MySqlParameter("@tenantid", tenantid),
                                    new MySqlParameter("@userid", userid),
                                     new MySqlParameter("@templateId", null)
            };

            MySqlConnection conn = GetConnection();
            return SqlHelper.ExecuteDataset(conn, S_PROC_PROC_SMSPROVIDER_SETTINGS_GETALLFORTENANT_FORUSERS, param);
        }
    }
}
