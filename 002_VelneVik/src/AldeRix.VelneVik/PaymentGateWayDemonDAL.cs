/*
 * Provides data access for web-purchase payment processing and payment integration settings. Read
 * methods fetch bills with recurring payments, payments still to be updated, payment options,
 * integration records and gateway process data; write methods save or update integration records.
 * WebPurchase_UpdatePayments is the only path that manages its own transaction, and it sends a
 * whole DataTable as JSON in one procedure call. The other methods open a connection from
 * DataProvider for each call and dispose it before returning.
 */
using System.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
using Newtonsoft.Json;
using System;
namespace AldeRix.VelneVik
{
   public class PaymentGateWayDemonDAL
    {
        #region Private Stored Procedures

        private const string S_PROC_WEBPURCHASE_GETPAYMENTSTOBEUPDATED = "proc_webpurchase_getpaymentstobeupdated";
        private const string S_PROC_WEBPURCHASE_GETBILLSWITHRECURRING = "proc_webpurchase_getBillswithRecurring";
        private const string S_PROC_WEBPURCHASE_UPDATEPAYMENTSTATUS = "proc_webpurchase_updatePaymentstatus";

        private const string S_PROC_WEBPURCHASE_PAYMENTINTEGRATION_GETPAYMENTOPTION = "Proc_WebPurchase_PaymentIntegration_GetPaymentOption";
        private const string S_PROC_WEBPURCHASE_PAYMENTINTEGRATION_INSERT = "PROC_WEBPURCHASE_PAYMENTINTEGRATION_INSERT";
        private const string S_PROC_WEBPURCHASE_PAYMENTINTEGRATION_GET = "Proc_Webpurchase_PaymentIntegration_Get";
        private const string S_PROC_WEBPURCHASE_PAYMENTINTEGRATION_GETALL = "Proc_Webpurchase_PaymentIntegration_GetAll";
        private const string S_PROC_WEBPURCHASE_PAYMENTINTEGRATION_UPDATE = "PROC_WEBPURCHASE_PAYMENTINTEGRATION_UPDATE";
        private const string S_PROC_WEBPURCHASE_PAYMENTINTEGRATION_Edit = "PROC_WEBPURCHASE_PAYMENTINTEGRATION_Edit";
        private const string S_PROC_GETPAYMENTGATEWAY_PROCESSDATA = "Proc_GetPaymentGateway_ProcessData";
        #endregion
        /// <summary>
        /// Only the first result set is returned. If the procedure selects nothing, the DataSet has
        /// no tables and Tables[0] throws IndexOutOfRangeException instead of yielding an empty
        /// table.
        /// </summary>
        public static DataTable Proc_WebPurchase_GetBillswithRecurring(MySqlParameter[] param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_WEBPURCHASE_GETBILLSWITHRECURRING, param).Tables[0];
            }
        }

        public static DataTable Proc_WebPurchase_GetPaymentsTobeUpdated(MySqlParameter[] param)
        {    
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_WEBPURCHASE_GETPAYMENTSTOBEUPDATED, param).Tables[0];
            }
        }

        /// <summary>
        /// Returns the affected row count and reports failure through message, which stays
        /// unchanged on success.
        /// </summary>
        public static int WebPurchase_UpdatePayments(DataTable dt,ref string message)
        {

            MySqlTransaction MyTransaction = null;
            int iRows = 0;
            try
            {
                // GetTransaction supplies both the transaction and its connection, and the command
                // borrows that connection. This method therefore owns both and releases them in
                // finally.
                MyTransaction = DataProvider.GetTransaction();
                MySqlCommand MyCommand = new MySqlCommand();
                MyCommand.Transaction = MyTransaction;
                MyCommand.Connection = MyTransaction.Connection;
                MyCommand.CommandType = CommandType.StoredProcedure;
                MyCommand.CommandText = S_PROC_WEBPURCHASE_UPDATEPAYMENTSTATUS;
                MySqlParameter Param = null;
                // Newtonsoft serializes the DataTable as a JSON array with one object per row,
                // keyed by column name, so the procedure receives every row in a single parameter.
                // Renaming a column changes the JSON keys the procedure reads.
                Param = new MySqlParameter("@WebPurchase_billingPayment", JsonConvert.SerializeObject(dt));
                MyCommand.Parameters.Add(Param);
                iRows = MyCommand.ExecuteNonQuery();
                // Commit runs only after the procedure succeeds. If anything throws first, the
                // transaction is disposed without being committed.
                MyTransaction.Commit();
            }
            catch (Exception ee)
            {
                // iRows stays 0 when the failure comes before ExecuteNonQuery returns. A nonzero
                // result with message set means Commit itself threw.
                message = ee.ToString();
                if (MyTransaction != null) { if (MyTransaction != null) { MyTransaction.Dispose(); } }

            }
            finally
            {
                if (MyTransaction != null) { if (MyTransaction != null) { MyTransaction.Dispose(); MyTransaction.Connection.Dispose(); } }
            }
            return iRows;
            
        }
        #region Payment Integration
        public static DataTable GetPaymentoption(MySqlParameter[] Param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_WEBPURCHASE_PAYMENTINTEGRATION_GETPAYMENTOPTION, Param).Tables[0];
            }
        }
        /// <summary>
        /// Returns the affected row count that ExecuteNonQuery reports for the insert procedure.
        /// </summary>
        public static int SavePaymentIntegration(MySqlParameter[] Param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(con, S_PROC_WEBPURCHASE_PAYMENTINTEGRATION_INSERT, Param);
            }
           
        }
        public static DataSet GetPaymentIntegeration(MySqlParameter[] Param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_WEBPURCHASE_PAYMENTINTEGRATION_GET, Param);
            }
            
        }
        public static DataSet GetAllPaymentIntegeration(MySqlParameter[] Param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_WEBPURCHASE_PAYMENTINTEGRATION_GETALL, Param);
            }

        }
        public static int UpdatePaymentIntegeration(MySqlParameter[] Param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(con, S_PROC_WEBPURCHASE_PAYMENTINTEGRATION_UPDATE, Param);
            }
           
        }
        /// <summary>
        /// Returns all result sets of the edit procedure, leaving the caller to pick tables by
        /// index.
        /// </summary>
        public static DataSet FillPaymentIntegerationEdit(MySqlParameter[] Param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_WEBPURCHASE_PAYMENTINTEGRATION_Edit, Param);
            }
            
        }
        #endregion

        public static DataSet Get_PaymentGateway_ProcessData(MySqlParameter[] Param)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_PROC_GETPAYMENTGATEWAY_PROCESSDATA, Param);
            }
            
        }
    }
}
