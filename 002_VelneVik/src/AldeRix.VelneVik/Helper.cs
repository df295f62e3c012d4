/*
 * Provides shared database helpers. Setting lookups feed every DataProvider connection string and
 * flag. FunSaveBatchData sends a whole DataTable as one JSON parameter inside the caller's
 * transaction. get_gymParameter loads one tenant's active lookup rows, with an optional leading
 * placeholder row. The auto-assign helpers either read an output parameter or run inside a
 * transaction, and the other methods return the first table of a stored procedure called with
 * positional values.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
using Newtonsoft.Json;

namespace AldeRix.VelneVik
{
    public class Helper
    {
        /// <summary>
        /// ConfigurationManager.AppSettings returns null for a missing key, and callers such as
        /// Convert.ToBoolean treat that null as false.
        /// </summary>
        public static string GetAppConfigValue_bykey(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        //Saves Batch Data Coming Into DataTable Object To The Database
        public static int FunSaveBatchData(DataTable ObjPriDt , string StrPriCommanyText , string StrPriTypeName , MySqlTransaction ObjPriTran , MySqlParameter[] ObjPriArrParam)
        {
            int IntBatchSaved = 0;
            MySqlParameter ObjLocPara = null;
            try
            {
                using (MySqlCommand ObjLocMySqlCommand = new MySqlCommand())
                {
                    ObjLocMySqlCommand.Transaction = ObjPriTran;
                    // A MySQL command in a transaction must use that transaction's own connection,
                    // so it is taken from the transaction rather than opened here.
                    ObjLocMySqlCommand.Connection = ObjLocMySqlCommand.Transaction.Connection;
                    ObjLocMySqlCommand.CommandType = CommandType.StoredProcedure;
                    ObjLocMySqlCommand.CommandText = StrPriCommanyText;
                    // The table is sent as JSON text that the procedure must parse. For example,
                    // one row with columns Id=1 and Name="A" serializes as [{"Id":1,"Name":"A"}].
                    ObjLocPara = new MySqlParameter("@ObjPriTbl", JsonConvert.SerializeObject(ObjPriDt));

                    ObjLocMySqlCommand.Parameters.Add(ObjLocPara);
                    ObjLocMySqlCommand.Parameters.AddRange(ObjPriArrParam);
                    IntBatchSaved = ObjLocMySqlCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
               throw ex;
            }
            finally
            {
                ObjLocPara = null;
            }
            return IntBatchSaved;
        }

        /// <summary>
        /// Stored procedure names run by paymentType_Get and paymentType_Get_For_Freeze.
        /// </summary>
        private static string PaymentType = "getPaymentMode";
        private static string PaymentTypeForFreeze = "PaymentTypeForFreeze";

        /// <summary>
        /// Both queries remove line feeds, carriage returns and tabs from value and text, trim the
        /// value, and match the trimmed class, the tenant and the Active status. When blnBlank is
        /// true, a UNION adds an eight-column row (0, '0', 'Select', then empty strings). Sorted by
        /// PRM_Id ascending, it comes before every row with a positive id.
        /// </summary>
        public static DataTable get_gymParameter(string parametre, bool blnBlank, String TENANTID)
        {
            string strSQL = "";

            if (blnBlank == true)
            {
                strSQL = "SELECT PRM_Id, ltrim(rtrim(REPLACE(REPLACE(REPLACE(PRM_Value, CHAR(10), ''), CHAR(13), ''), CHAR(9), ''))) as 'PRM_value',REPLACE(REPLACE(REPLACE(PRM_TEXT, CHAR(10), ''), CHAR(13), ''), CHAR(9), '') as 'PRM_TEXT' ,prm_Ed1,prm_Ed2,prm_Ed3,prm_Ed4,prm_Status FROM gym_Parameters where LTrim(RTrim(PRM_Class)) = @parametre and PRM_TenantID = @TenantID and prm_status = 'Active'  union select 0 , '0', 'Select','','','','','' order by PRM_Id Asc";
            }
            else
            {
                strSQL = "SELECT PRM_Id, ltrim(rtrim(REPLACE(REPLACE(REPLACE(PRM_Value, CHAR(10), ''), CHAR(13), ''), CHAR(9), ''))) as 'PRM_value',REPLACE(REPLACE(REPLACE(PRM_TEXT, CHAR(10), ''), CHAR(13), ''), CHAR(9), '') as 'PRM_TEXT',prm_Ed1,prm_Ed2,prm_Ed3,prm_Ed4,prm_Status FROM gym_Parameters where LTrim(RTrim(PRM_Class)) = @parametre and PRM_TenantID = @TenantID and prm_status = 'Active' order by PRM_Id Asc";
            }

            // parametre.Trim() throws when parametre is null. A null tenant becomes an empty
            // string, which matches only rows whose tenant id is empty.
            MySqlParameter[] param = new MySqlParameter[]{
                new MySqlParameter("@parametre", parametre.Trim()),
                new MySqlParameter("@TenantID", TENANTID ?? string.Empty)
            };

            using (MySqlConnection conn = DataProvider.GetConnection())
                return SqlHelper.ExecuteDataset(conn, CommandType.Text, strSQL, param).Tables[0];
        }
        //method to get follow up auto assigned Id
        public static int FunGetAutoAssigneeID_Followup(MySqlParameter[] param)
        {
            int IntRetId = 0;
            try
            {
                using (MySqlConnection conn = DataProvider.GetConnection())
                {
                    SqlHelper.ExecuteScalar(conn, "proc_GetPreviousAutoAssigned_Followup", param);
                }
                IntRetId = Convert.ToInt32(param[3].Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return IntRetId;
        }
        /// <summary>
        /// Runs inside the caller's transaction and returns the affected-row count. Committing is
        /// left to the caller.
        /// </summary>
        public static int FunSetAutoAssignee_ByType(MySqlTransaction tran, MySqlParameter[] param)
        {
            int IntRetId = 0;
            try
            {
                IntRetId = SqlHelper.ExecuteNonQuery(tran, "proc_SetAutoAssign_ByType", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return IntRetId;
        }

       


        public static DataTable getTenantUserSettings(string userid, string companyid, String tenantId)
        {
            // The menu read-replica flag decides whether these settings come from the replica or
            // the primary. The three values bind to the procedure by position.
            using (MySqlConnection conn = DataProvider.GetReadReplicaConnection_or_Connection_menu())
            {
                return SqlHelper.ExecuteDataset(conn, "userAccessTemplate_getUserSettings", userid, companyid, tenantId).Tables[0];
            }
        }
        
        public static DataTable paymentType_Get(int Id)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                // Id is passed as a plain value, so it binds to the procedure's first parameter by
                // position.
                return SqlHelper.ExecuteDataset(conn, PaymentType, Id).Tables[0];
            }
        }

        public static DataTable paymentType_Get_For_Freeze(int Id)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, PaymentTypeForFreeze, Id).Tables[0];
            }
        }

       
    }
}
