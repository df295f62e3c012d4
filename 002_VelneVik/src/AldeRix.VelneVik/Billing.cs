/*
 * Data access for bills, sessions, receipts and payment settings. Each method pairs one fixed
 * procedure name with parameters and calls SqlHelper. Most methods open their own connection from
 * DataProvider.GetConnection inside a using block. The MySqlTransaction overloads run on the
 * caller's transaction, so several updates commit or roll back together, and one overload runs on
 * a connection the caller supplies. Two payment lookups close their connection in a finally block.
 * BillDetails, BillHistory, SessionDetails and SessionHistory build their single parameter from an
 * int; the rest take a prepared MySqlParameter array.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace AldeRix.VelneVik
{
    /// <summary>
    /// summary description for Billing
    /// </summary>
    public class Billing : DataProvider {
        #region Constants
        /// <summary>
        /// Procedure names, each used by the method of matching purpose below. Both
        /// UpdateBalanceInBilling overloads share one name.
        /// </summary>
        private const string S_PROC_BILLDETAILS = "Proc_billDetails";
        private const string S_PROC_BILLHISTORY = "Proc_billHistory";
        private const string S_PROC_BILLOWNER_UPDATE = "Proc_billOwner_update";
        private const string S_PROC_SESSIONDETAILS = "Proc_SessionDetails";
        private const string S_PROC_SESSIONHISTORY = "Proc_SessionHistory";
        private const string S_PROC_SESSIONOWNER_UPDATE = "Proc_SessionOwner_update";
        private const string S_PROC_SESSIONOWNER_GETALL = "proc_SessionOwnerNew_GetAll";
        private const string S_PROC_UPDATEBALANCEINBILLING = "Proc_UpdateBalanceInBilling";
        private const string S_PROC_UPDATEEXTERNALBILLINGNO = "Proc_UpdateExternalBillingNo";
        private const string S_PROC_UPDATEEXTERNALRECEIPTNO = "Proc_UpdateExternalReceiptNo";
        private const string S_PROC_INSERT_BILLTRANSACTION = "Proc_Insert_BillTransaction";
        private const string S_PROC_UPDATE_BILLTRANSACTION = "Proc_Update_BillTransaction";
        private const string S_PROC_GET_RECEIPTPAYMENTS = "Proc_Get_ReceiptPayments";
        private const string S_PROC_UPDATEBILLDETAILS = "proc_UpdateBillDetails";
        private const string S_PROC_UPDATEBILLDETAILSRECEIPT_STATIC = "proc_UpdateBillDetailsReceipt_Static";
        private const string S_PROC_UPDATEBILLDETAILS_FREEZE = "proc_UpdateFreezeDetails";
        private const string S_PROC_GETCREDITDEBITPAYMENTSETTINGS = "Proc_GetCreditDebitPaymentSettings";
        #endregion
        #region PublicMethods
        public static DataTable BillDetails(int BillNo)
        {
            // The using block disposes the connection after the return value is computed. The
            // DataTable lives in memory, so it stays readable afterwards.
            using (MySqlConnection dbConn = DataProvider.GetConnection())
            {
                // The parameter name is fixed here, so callers pass only the number. For example,
                // BillDetails(1024) sends @BillNo = 1024.
                MySqlParameter[] param =  {
                        new MySqlParameter("@BillNo", BillNo)
             				} ;
                // Only the first result set is returned. If there is no result set, Tables[0]
                // throws IndexOutOfRangeException.
                return SqlHelper.ExecuteDataset(dbConn, S_PROC_BILLDETAILS, param).Tables[0];
            }
        }
        //#Billing Details Ends Here...

        public static DataTable BillHistory(int billNo)
        {
            using (MySqlConnection dbConn = DataProvider.GetConnection())
            {
                MySqlParameter[] param =  {
                        new MySqlParameter("@BillNo", billNo)
             				} ;
                return SqlHelper.ExecuteDataset(dbConn, S_PROC_BILLHISTORY, param).Tables[0];
            }
        }
        //#Bill History Ends Here...
        public static DataTable BillOwner_Update(MySqlParameter[] param)
        {
            using (MySqlConnection dbConn = DataProvider.GetConnection())
            {
                // Although this is an update, it goes through ExecuteDataset, so the procedure's
                // first result set comes back to the caller.
                return SqlHelper.ExecuteDataset(dbConn, S_PROC_BILLOWNER_UPDATE, param).Tables[0];
            }
        }
        //#Bill Owner Update Ends Here...

        //#Session Details Starts Here...
        public static DataTable SessionDetails(int MemberProductInfoId)
        {
            using (MySqlConnection dbConn = DataProvider.GetConnection())
            {
                // This is keyed by member product info id rather than bill number. SessionHistory
                // builds the same parameter for the history procedure.
                MySqlParameter[] param =  {
                        new MySqlParameter("@MemberProductInfoId", MemberProductInfoId)
             				} ;
                return SqlHelper.ExecuteDataset(dbConn, S_PROC_SESSIONDETAILS, param).Tables[0];
            }
        }
        //#Session Details Ends Here...

        //#Session History Starts Here...
        public static DataTable SessionHistory(int MemberProductInfoId)
        {
            using (MySqlConnection dbConn = DataProvider.GetConnection())
            {
                MySqlParameter[] param =  {
                        new MySqlParameter("@MemberProductInfoId", MemberProductInfoId)
             				} ;
                return SqlHelper.ExecuteDataset(dbConn, S_PROC_SESSIONHISTORY, param).Tables[0];
            }
        }
        //#Session History Ends Here...

        //#Session Owner GetAll Starts Here...
        public static DataTable SessionOwnerGetAll(MySqlParameter[] param)
        {
            using (MySqlConnection dbConn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(dbConn, S_PROC_SESSIONOWNER_GETALL, param).Tables[0];
            }
        }
        //#Session Owner GetAll Ends Here...
        public static DataTable SessionOwner_Update(MySqlParameter[] param)
        {
            using (MySqlConnection dbConn = DataProvider.GetConnection())
            {
                // Same shape as BillOwner_Update: the caller's array goes in and the first result
                // table comes out.
                return SqlHelper.ExecuteDataset(dbConn, S_PROC_SESSIONOWNER_UPDATE, param).Tables[0];
            }
        }

        //Receipt Details Starts here

        //Update BillingBalance
        public static int UpdateBalanceInBilling(MySqlTransaction tran, MySqlParameter[] param)
        {
           // This runs on the caller's transaction, so the update commits or rolls back with the
           // caller's other steps. The caller owns the connection and the commit.
           return SqlHelper.ExecuteNonQuery(tran, S_PROC_UPDATEBALANCEINBILLING, param);
        }

        public static int UpdateBalanceInBilling(MySqlConnection con, MySqlParameter[] param)
        {
            // This runs on a connection the caller supplies and leaves it open. The caller decides
            // when to release it.
            return SqlHelper.ExecuteNonQuery(con, S_PROC_UPDATEBALANCEINBILLING, param);
        }

        //Update BillingBalance Ends Here
        //Update External Bill No

        public static int UpdateExternalBillNo(MySqlParameter[] param)
        {
            // Any exception is rethrown, so a returned 0 means the call completed and reported no
            // affected rows.
            int retVal = 0;
            try
            {
                using (MySqlConnection dbConn = DataProvider.GetConnection())
                {
                    // The connection is disposed when the using block ends, before retVal is
                    // returned.
                    retVal = SqlHelper.ExecuteNonQuery(dbConn, S_PROC_UPDATEEXTERNALBILLINGNO, param);
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return retVal;
        }
        //Update External Bill No Ends Here
        //Update External Receipt No

        public static int UpdateExternalReceiptNo(MySqlParameter[] param)
        {
            // Same flow as UpdateExternalBillNo, but against the receipt-number procedure.
            int retVal = 0;
            try
            {
                using (MySqlConnection dbConn = DataProvider.GetConnection())
                {
                    retVal = SqlHelper.ExecuteNonQuery(dbConn, S_PROC_UPDATEEXTERNALRECEIPTNO, param);
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return retVal;
        }
        //Update External Receipt No Ends Here
        //Insert BillTransaction Starts Here

       

        public static int InsertBillTransaction(MySqlParameter[] param, MySqlTransaction tran)
        {
            int retVal = 0;
            try
            {
                // ExecuteScalar yields the first column of the first row, which Convert.ToInt32
                // turns into an int. A returned 57 (int, long or "57") gives 57 and a null result
                // gives 0, while DBNull throws InvalidCastException. This method takes the
                // transaction second, unlike UpdateBalanceInBilling.
                retVal = Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PROC_INSERT_BILLTRANSACTION, param));
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return retVal;
        }
        public static int InsertUpdateBillTransaction(MySqlParameter[] param, MySqlTransaction tran)
        {
            int retVal = 0;
            try
            {
                // This runs the update procedure and returns the affected-row count, on the
                // caller's transaction.
                retVal = SqlHelper.ExecuteNonQuery(tran, S_PROC_UPDATE_BILLTRANSACTION, param);
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return retVal;
        }
        public static DataTable GetReceiptPayments(MySqlParameter[] param)
        {
            DataTable dtreceipts = new DataTable();
            using (MySqlConnection dbConn = DataProvider.GetConnection())
            {
                // The empty table created above is replaced by this query's first result table
                // before it is returned.
                dtreceipts = SqlHelper.ExecuteDataset(dbConn, S_PROC_GET_RECEIPTPAYMENTS,param).Tables[0];
            }

            return dtreceipts;
        }

        //Insert BillTransaction Ends Here
        //Receipt Details Ends Here
        //UpdateBillDetails Starts Here
        public static int UpdateBillDetailsInBilling(MySqlTransaction tran, MySqlParameter[] param)
        {
            // The procedure's scalar result is returned, not a row count, converted as in
            // InsertBillTransaction, so a null result gives 0.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PROC_UPDATEBILLDETAILS, param));
        }

        //#UpdateBillDetails for static
        public static int UpdateBillDetailsInReceipt_Static(MySqlParameter[] param)
        {
            using (MySqlConnection dbConn = DataProvider.GetConnection())
            {
                // This uses its own connection rather than a caller's transaction, so it is not
                // part of any transaction the transaction-based billing calls are using.
                return SqlHelper.ExecuteNonQuery(dbConn, S_PROC_UPDATEBILLDETAILSRECEIPT_STATIC, param);
            }
        }

        public static int UpdateBillDetailsInFreeze(MySqlTransaction tran, MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(tran, S_PROC_UPDATEBILLDETAILS_FREEZE, param);
        }
        public static DataTable GetBillingPaymentByBillid(MySqlParameter[] _param)
        {
            DataTable dtBillPayment = new DataTable();
            MySqlConnection Conn = new MySqlConnection();
            try
            {
                // Conn starts as an unopened placeholder, so the finally block has an object to
                // close even if GetConnection throws. Closing a connection that never opened does
                // nothing.
                Conn = DataProvider.GetConnection();
                dtBillPayment = SqlHelper.ExecuteDataset(Conn, "Get_BillingPayment_ByBillid", _param).Tables[0];

            }
            finally
            {
                // This runs whether or not the query succeeds, releasing the connection obtained
                // above.
                Conn.Close();
            }
            return dtBillPayment;
        }
        public static DataTable GetMemberProductInfoByBillid(MySqlParameter[] _param)
        {
            DataTable dtMemberProductInfo = new DataTable();
            MySqlConnection Conn = new MySqlConnection();
            try
            {
                Conn = DataProvider.GetConnection();
                // Same close-in-finally shape as GetBillingPaymentByBillid, against the member
                // product info lookup.
                dtMemberProductInfo = SqlHelper.ExecuteDataset(Conn, "getmemberproductinfo_bybillingid", _param).Tables[0];

            }
            finally
            {
                Conn.Close();
            }
            return dtMemberProductInfo;
        }

        public static string getCreditDebitPaymentModeSetting(MySqlParameter[] param)
        {
            // ExecuteScalar returns the first column of the first row. Convert.ToString turns a
            // null result into an empty string and any other value into its text form.
            return Convert.ToString(SqlHelper.ExecuteScalar(DataProvider.GetConnection(), S_PROC_GETCREDITDEBITPAYMENTSETTINGS, param));
        }

        #endregion
    }
}
