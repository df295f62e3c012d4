/*
 * Provides the web purchase flow's database calls: center, product, terms, member, activation
 * date, billing, gateway and tenant lookups, the inserts and updates that record a purchase, and
 * an error log. Every method passes the caller's parameters with one procedure name to SqlHelper,
 * using one of three connection patterns. Some lookups return a reader opened from the connection
 * string, which the caller must consume and dispose. Others fill a DataSet or DataTable inside a
 * using block that closes the connection before returning. The insert methods that take a
 * MySqlTransaction run on the caller's connection, so the caller commits or rolls back and can
 * group several inserts into one unit.
 */
using MySql.Data.MySqlClient;
using System;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using AldeRix.VelneVik;
namespace VelneVik
{
    /// <summary>
    /// Derives from DataProvider but calls its static members, so every method is used without an
    /// instance.
    /// </summary>
    public class Util_WebPurchaseDAL : DataProvider
    {
        private const string S_PROC_WEBPURCHASE_ERRORLOG = "PROC_WebPurchase_ErrorLog";
        private const string S_PROC_CHECKBYMOBILENO_TENANTID = "Proc_CheckbyMobileNo_Tenantid";
        private const string S_PRODUCT_GETALL = "PRODUCT_GETALL";//Get the product which is related to the center.
        private const string S_WEBPURCHASE_PRODUCTTYPE_GETALL = "WebPurchase_PRODUCTTYPE_GETALL";
        private const string S_WEBPURCHASE_TERMSCONDITION = "WebPurchase_TermsCondition";
        private const string S_WEBPURCHASE_GETMEMBERDATA = "WebPurchase_GetMemberdata";
        //if the user closes the result page and starts again for checkout
        private const string S_PROC_GET_GYM_MEMBERCOMMON_WEBPURCHASE_BYID = "Proc_Get_Gym_MemberCommon_WebPurchase_Byid";
        //if the user closes the result page and starts again for checkout
        private const string S_PROC_GET_GYM_MEMBERCOMMON_WEBPURCHASE_BYKEY = "Proc_Get_Gym_MemberCommon_WebPurchase_ByKey";
        //update the webpurchase record after payment is processd
        private const string S_Proc_UPDATE_WEBPURCHASE_KEYVALUE = "Proc_UPDATE_WEBPURCHASE_KEYVALUE";
        //Insert into gym_membercommon and gym_members
        private const string S_PROC_GYM_MEMBERCOMMON_WEBPURCHASE_INSERT = "Proc_Gym_Membercommon_Webpurchase_Insert";
        //Get the RepId for insert in to repassignment table
        private const string S_PROC_PROC_GETCLIENTREP = "Proc_GetClientRep";
        //Get the paymentGateway Details
        private const string S_PROC_GETPAYMENTGATEWAYDETAILS = "Proc_GetpaymentGatewayDetails_ByCenterId";
        private const string S_WEBPURCHASE_GETCENTER = "WebPurchase_GetCenter";//Get the Center detail based on the given key.
        private const string S_WEBPURCHASE_GET_CAMPAIGNPRODUCTS = "WebPurchase_Get_CampaignProducts";
        private const string S_WEBPURCHASE_GET_PRODUCTS = "WebPurchase_Get_Products";
        //To get the activation date
        private const string S_PROC_WEBPURCHASE_GETACTIVATIONDATE = "Proc_Webpurchase_GetActivationDate";

        //Save the Purchase Indo
        private const string S_PROC_WEBPURCHASE_GYM_MEMBERCOMMON_WEBPURCHASEPRODUCTS = "Proc_WebPurchase_Gym_MemberCommon_WebPurchaseProducts";

        //to get the payment Gateway detaail
        private const string S_PROC_GETPAYMENTGATEWAYDETAILS_BYCENTERID = "Proc_GetpaymentGatewayDetails_ByCenterId";
        //to get billing detail 
        private const string S_PROC_GETBILLINGDETAILSBYREF = "PROC_GETBILLINGDETAILSBYREF";
        /// <summary>
        /// Used only by WebPurchase_SaveProductsItem_Multiple, which sends a single parameter
        /// rather than an array.
        /// </summary>
        private const string S_PROC_WEBPURCHASE_GYM_MEMBERCOMMON_WEBPURCHASEPRODUCTS_MULTIPLE = "Proc_WebPurchase_Gym_MemberCommon_WebPurchaseProducts_Multiple";
        private const string PROC_WEBPURCHASE_GETTENANTIDANDCOMPANYID = "PROC_WebPurchase_GetTenantIdAndCompanyId";
        /// <summary>
        /// Used to fill the dropdown in Webpurchase page
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataSet WebPurchase_FillDropDown(params MySqlParameter[] param)
        {
            // The whole DataSet is returned, not just Tables[0], so every result set the procedure
            // selects reaches the caller.
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                // The filled DataSet holds its rows in memory, so it stays usable after the using
                // block closes the connection.
                return SqlHelper.ExecuteDataset(conn, S_WEBPURCHASE_GETCENTER, param);
            }
        }
        #region Check Mobile Number
        /// <summary>
        /// Will verify the Mobile number to avoid the duplicate.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static MySqlDataReader WebPurchase_CheckByMobileNo(params MySqlParameter[] param)
        {
            // Only a connection string is fetched here, and SqlHelper opens the connection for the
            // reader. Nothing in this method closes it, so the caller must dispose the returned
            // reader to release that connection.
            string conString = DataProvider.GetConnectionString();
            return SqlHelper.ExecuteReader(conString, S_PROC_CHECKBYMOBILENO_TENANTID, param);
        }
        #endregion Check Mobile Number
        #region GET DATABASE OBJECT DATA
        /// <summary>
        /// To get all the product type available for a center
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static MySqlDataReader WebPurchase_ProductType_Getall(params MySqlParameter[] param)
        {
            // Uses the same reader pattern as WebPurchase_CheckByMobileNo: the caller owns the
            // returned reader and its connection.
            string conString = DataProvider.GetConnectionString();
            return SqlHelper.ExecuteReader(conString, S_WEBPURCHASE_PRODUCTTYPE_GETALL, param);
        }
        /// <summary>
        /// To get all the product
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static MySqlDataReader ProductGetall(params MySqlParameter[] param)
        {
            // Again the caller must dispose the reader, or its connection stays open.
            string conString = DataProvider.GetConnectionString();
            return SqlHelper.ExecuteReader(conString, S_PRODUCT_GETALL, param);
        }
        /// <summary>
        /// To get the terms and condition
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static MySqlDataReader WebPurchase_GetTerms_Condition(params MySqlParameter[] param)
        {
            string conString = DataProvider.GetConnectionString();
            return SqlHelper.ExecuteReader(conString, S_WEBPURCHASE_TERMSCONDITION, param);
        }
        /// <summary>
        /// Get the Member Information which we collected from the Net Purchase Form.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static MySqlDataReader WebPurchase_MemberData(params MySqlParameter[] param)
        {
            // Uses the reader pattern, so the member rows are streamed from an open connection
            // rather than copied into a table.
            string conString = DataProvider.GetConnectionString();
            return SqlHelper.ExecuteReader(conString, S_WEBPURCHASE_GETMEMBERDATA, param);
        }
        public static DataTable Gym_MemberCommon_WebPurchase_Byid(params MySqlParameter[] param)
        {
            using (MySqlConnection LConnection = DataProvider.GetConnection())
            {
                // Tables[0] takes only the first result set. If the procedure selects nothing, the
                // indexer throws IndexOutOfRangeException instead of returning null.
                return SqlHelper.ExecuteDataset(LConnection, S_PROC_GET_GYM_MEMBERCOMMON_WEBPURCHASE_BYID, param).Tables[0];
            }
        }
        public static DataTable Gym_MemberCommon_WebPurchase_Bykey(params MySqlParameter[] param)
        {
            using (MySqlConnection LConnection = DataProvider.GetConnection())
            {
                // Differs from Gym_MemberCommon_WebPurchase_Byid only in the procedure it calls.
                return SqlHelper.ExecuteDataset(LConnection, S_PROC_GET_GYM_MEMBERCOMMON_WEBPURCHASE_BYKEY, param).Tables[0];
            }
        }
        #endregion GET DATABASE OBJECT DATA
        #region UPDATE/INSERT
        public static int Update_Webpurchase_DataValue(params MySqlParameter[] param)
        {
            using (MySqlConnection LConnection = DataProvider.GetConnection())
            {
                // Returns the count reported by ExecuteNonQuery rather than any row data.
                return SqlHelper.ExecuteNonQuery(LConnection, S_Proc_UPDATE_WEBPURCHASE_KEYVALUE, param);
            }
        }
        /// <summary>
        /// This is used to intsert the memeber Common and gym_members
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int Gym_MemberCommon_WebPurchase_Insert_Into_MembeCommon(MySqlTransaction tran, params MySqlParameter[] param)
        {
            // Runs on the transaction's connection, so the insert is kept or undone by the
            // caller's commit or rollback. Convert.ToInt32 reads the scalar: a cell of 57 gives
            // 57, a null result (no rows) gives 0, and a DBNull cell throws InvalidCastException.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PROC_GYM_MEMBERCOMMON_WEBPURCHASE_INSERT, param));
        }
        public static DataTable GetClientRep_ForWebPurchase(params MySqlParameter[] param)
        {
            using (MySqlConnection LConnection = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(LConnection, S_PROC_PROC_GETCLIENTREP, param).Tables[0];
            }
        }
        public static DataTable GetBillingDetails_ByRef(params MySqlParameter[] param)
        {
            using (MySqlConnection LConnection = DataProvider.GetConnection())
            {
                // Uses the same first-table pattern, so a procedure with no result set makes
                // Tables[0] throw.
                return SqlHelper.ExecuteDataset(LConnection, S_PROC_GETBILLINGDETAILSBYREF, param).Tables[0];
            }
        }
        public static DataSet WebPurchase_GetProducts(params MySqlParameter[] param)
        {
            using (MySqlConnection LConnection = DataProvider.GetConnection())
            {
                // Returns every result set of the products procedure, not just the first.
                return SqlHelper.ExecuteDataset(LConnection, S_WEBPURCHASE_GET_PRODUCTS, param);
            }
        }
         public static DataSet WebPurchase_GetCampaignProducts(params MySqlParameter[] param)
        {
            using (MySqlConnection LConnection = DataProvider.GetConnection())
            {
                // Mirrors WebPurchase_GetProducts with the campaign products procedure and again
                // returns the whole DataSet.
                return SqlHelper.ExecuteDataset(LConnection, S_WEBPURCHASE_GET_CAMPAIGNPRODUCTS, param);
            }
        }
        public static DataTable WebPurchase_GetActivationDate(params MySqlParameter[] param)
        {
            using (MySqlConnection LConnection = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(LConnection, S_PROC_WEBPURCHASE_GETACTIVATIONDATE, param).Tables[0];
            }
        }
        public static int WebPurchase_SaveProductsItem(MySqlTransaction tran, params MySqlParameter[] param)
        {

            // Uses the same transaction and scalar conversion as the member insert. A purchase
            // record and its product lines can therefore be saved as one unit when the caller
            // passes the same MySqlTransaction to both.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PROC_WEBPURCHASE_GYM_MEMBERCOMMON_WEBPURCHASEPRODUCTS, param));
        }
        public static int WebPurchase_SaveProductsItem_Multiple(MySqlTransaction tran, MySqlParameter param)
        {
            // Takes one MySqlParameter instead of a params array, so the procedure receives
            // exactly one argument. The int from ExecuteNonQuery is returned with no conversion.
            return SqlHelper.ExecuteNonQuery(tran, S_PROC_WEBPURCHASE_GYM_MEMBERCOMMON_WEBPURCHASEPRODUCTS_MULTIPLE, param);
        }

        public static DataTable WebPurchase_GetpaymentGatewayDetails(params MySqlParameter[] param)
        {
            using (MySqlConnection LConnection = DataProvider.GetConnection())
            {
                // Calls the BYCENTERID procedure and returns only its first table.
                return SqlHelper.ExecuteDataset(LConnection, S_PROC_GETPAYMENTGATEWAYDETAILS_BYCENTERID, param).Tables[0];
            }
        }

        public static int WebPurchase_WriteToErrorLog(params MySqlParameter[] param)
        {
            using (MySqlConnection LConnection = DataProvider.GetConnection())
            {
                // Opens its own connection rather than taking a transaction, so the log write is
                // not tied to a purchase transaction the caller may roll back.
                return SqlHelper.ExecuteNonQuery(LConnection, S_PROC_WEBPURCHASE_ERRORLOG, param);
            }
        }

        public static DataTable WebPurchase_GetTenantIdAndCompanyId(params MySqlParameter[] param)
        {
            // As with the other lookups, the connection closes when the using block ends, and the
            // first table is returned detached from it.
            using (MySqlConnection LConnection = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(LConnection, PROC_WEBPURCHASE_GETTENANTIDANDCOMPANYID, param).Tables[0];
            }
        }
        #endregion
    }
}
