/*
 * Handles storage for a mail parser: company and sync-log reads, a transactional save of parsed
 * records, and lookups of success, error, branch and email rows. Most methods build their own
 * parameter array from typed arguments instead of taking one from the caller. All but the save
 * open a connection from GetConnection and return only the first table. The save runs on a
 * caller-supplied transaction and sends the parsed rows as one JSON parameter.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Data;

namespace AldeRix.VelneVik
{
    public class MailParser : DataProvider
    {
        /// <summary>
        /// Calls the procedure with no parameters; a missing result set makes Tables[0] throw.
        /// </summary>
        public static DataTable Get_Mail_CompanyDetails()
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, "Get_Mail_CompanyDetails").Tables[0];
            }
        }

        public static DataTable ReadMail_fromDate()
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, "Proc_MailParser_SyncLog").Tables[0];
            }
        }

         /// <summary>
         /// The DataTable becomes a JSON array of row objects keyed by column name. The sync time
         /// is DateTime.Now turned into text in the current culture's format, so the procedure
         /// receives a culture-dependent string rather than a DateTime. lastMailDate is passed
         /// through as the nullable value supplied.
         /// </summary>
         public static int Save_MailParser_Details(MySqlTransaction tran, DataTable dt, DateTime? lastMailDate)
        {           

            string JsonData = JsonConvert.SerializeObject(dt);

            MySqlParameter[] param = 
            {                
                new MySqlParameter("p_MailParser_RecordDetails_Type1", JsonData),
                new MySqlParameter("p_LastSyncDateTime", DateTime.Now.ToString()),
                new MySqlParameter("p_LastMailDate",lastMailDate),
            };

            return SqlHelper.ExecuteNonQuery(tran, "MailParser_DetailRecord_Insert", param);
        }

        public static DataTable ReadMail_Success(int MaxID)
        {           
            MySqlParameter[] param = 
            {
                new MySqlParameter("@id", MaxID)
            };
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, "Proc_SuccessMail", param).Tables[0];
            }
        }

        public static DataTable ReadMail_ErrorValidBranch(int MaxID)
        {            
            MySqlParameter[] param = 
            {
                new MySqlParameter("@id", MaxID)
            };
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, "Proc_ErrorMail_ValidBranch", param).Tables[0];
            }
        }

         public static DataTable ReadMail_ErrorInvalidBranch(int MaxID)
        {            
            MySqlParameter[] param = 
            {
                new MySqlParameter("@id", MaxID)
            };
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, "Proc_ErrorMail_InvalidBranch", param).Tables[0];
            }
        }

        public static DataTable GetBranchRecord(int CompanyID)
        {            
            MySqlParameter[] param = 
            {
                new MySqlParameter("@CompanyId", CompanyID)
            };
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, "GetBranchRecord_Proc", param).Tables[0];
            }
        }

        public static DataTable GetEmailID(string CompanyID)
        {
            MySqlParameter[] param = 
            {
                new MySqlParameter("@CompanyId", CompanyID)
            };
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, "Get_EmailId", param).Tables[0];
            }
        }
        public static DataTable getcompanylevelemailid(int Companyid, int? BranchId)
            {
                MySqlParameter[] param =
                {
                new MySqlParameter("@Tenantid", BranchId),
                new MySqlParameter("@companyid", Companyid)
            };
                using (MySqlConnection conn = GetConnection())
                {

                    return SqlHelper.ExecuteDataset(conn, "Proc_WebsiteNotification_EmailsByCenter", param).Tables[0];
                }
            }

    }
}
