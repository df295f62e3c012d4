/*
 * Static data-access wrappers for member, enquiry, billing, check-in, coupon and lookup work,
 * where each constant holds a stored procedure name that one or more methods run through
 * SqlHelper. Most read methods open their own DataProvider connection in a using block and return
 * the first table or the whole DataSet, which stays usable after the connection closes. Most write
 * methods take the caller's MySqlTransaction and return a scalar converted to int or long, or an
 * affected-row count. The class keeps no state besides constants, so calls can come in any order,
 * but multi-step work such as billing must share one transaction that the caller commits or rolls
 * back. A few helpers build values without touching the database.
 */
#region Package

using System;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using AldeRix.VelneVik;

using MySql.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

#endregion

namespace AldeRix.VelneVik
{
    #region Member Commoner
    public class MemberCommonDAL : DataProvider
    {
        #region "Constants"

        /// <summary>
        /// Each constant holds the exact stored procedure name passed to SqlHelper as command text.
        /// Renaming a constant changes nothing at run time, but changing its value changes which
        /// routine runs.
        /// </summary>
        private const string S_PROC_GETCHECKINDATA = "Proc_getCheckInData";
        /// <summary>
        /// These two names differ only by an underscore: Checkin_Insert runs the first and
        /// CheckinInsert runs the second. Pick the method by the routine you need, not by its name.
        /// </summary>
        private const string S_PROC_AC_MEMBERTIMESTAMP_INSERT = "proc_Ac_MemberTimeStamp_Insert";
        private const string S_PROC_AC_MEMBERTIMESTAMPINSERT = "proc_Ac_MemberTimeStampInsert";

        /// <summary>
        /// GetFreezeStatus_onDate reads this as an open data reader rather than a DataTable.
        /// </summary>
        private const string S_PROC_GETFREEZESTATUS_ONDATE = "Proc_GetFreezeStatus_OnDate";
        private const string S_PROC_VALIDATEMEMBERSHIP_BYMEMBERPRODUCTINFOID = "Proc_ValidateMembership_ByMemberProductInfoId";

        /// <summary>
        /// MEMBERCOMMON_FIELDS runs this procedure. MEMBERCOMMON_FIELDS_ENQUIRYPOS fetches the POS
        /// field list through S_PROC_ENQUIRYPOSFIELD_GETALL instead.
        /// </summary>
        private const string S_PROC_MEMBERCOMMON_FIELDS = "Proc_MemberCommon_Fields";
        private const string S_PROC_GLOBALPARAMETERS_GETALL = "Proc_GlobalParameters_GetAll";

        private const string S_GYM_COMMON_COUNTRY_GETALL = "gym_common_Country_Getall";
        private const string S_GYM_COMMON_STATE_GETALL = "gym_common_State_Getall";
        private const string S_GYM_COMMON_CITY_GETALL = "gym_common_City_Getall";
        private const string S_CCM_NATIONALITY_GETALL = "ccm_nationality_getAll";
        private const string S_SERVICESINTERESTEDIN_GETALL = "servicesInterestedIn_GetAll";
        /// <summary>
        /// ClientRepNew_GetAll runs this procedure and ClientRep_GetAll runs the next one, so the
        /// method names do not match the procedure names.
        /// </summary>
        private const string S_PROC_CLIENTREPNEW_GETALL = "proc_ClientRepNew_GetAll";
        private const string S_PROC_CLIENTREPNEW1_GETALL = "proc_ClientRepNew1_GetAll";
        /// <summary>
        /// Three insert routines for the member record: InsertMemberCommon runs this one,
        /// InsertMemberCommon_webpurchase the next, and InsertMemberCommon_POS the third.
        /// </summary>
        private const string S_GYM_MEMBERCOMMON_INSERT = "gym_membercommon_insert";
        private const string S_GYM_MEMBERCOMMON_INSERT_ONLINEPUCHASE = "Gym_MemberCommon_Insert_OnlinePuchase";
        private const string S_GYM_MEMBERCOMMON_INSERT_POS = "gym_membercommon_POS_insert";
        private const string S_PROC_ENQUIRYPOSFIELD_GETALL = "Proc_EnquiryPOSField_GetAll";        
        private const string S_GYM_ENQUIRYHISTORY_INSERT = "GYM_ENQUIRYHISTORY_INSERT";
        private const string S_GYM_MEMBERCOMMON_UPDATE = "gym_membercommon_update";
        private const string S_PROC_ENQUIRY_HISTORY_UPDATE = "PROC_ENQUIRY_HISTORY_UPDATE";
        /// <summary>
        /// GetMemberCommonDetails runs this procedure with a date value. GetMemberCommon_Details
        /// runs the next one with only id and tenant.
        /// </summary>
        private const string S_GYM_MEMBER_COMMON_GET = "gym_membercommon_get";
        private const string S_GYM_MEMBERCOMMON_GET_5232014 = "gym_membercommon_get_5232014";
        private const string S_GYM_MEMBER_SURVEY = "getMemberSurvey_forMemberSummary";
        private const string S_GYM_MEMBER_GETPACKAGEDETAILS_ALL = "gym_getMemberPackageDetails_All";
        private const string S_MEMBERCOMMON_GETALL = "memberCommon_GetAll";

        private const string S_Member_Images_Insert = "Member_Images_Insert";
        /// <summary>
        /// CheckDuplicateMobileNo passes two values to this procedure and CheckDuplicateMobileNoNew
        /// passes three. Both methods depend on it.
        /// </summary>
        private const string S_PROC_CHECKDUPLICATEMOBILENO = "Proc_CheckDuplicateMobileNo";
        private const string S_PROC_CHECKDUPLICATEMOBILENOCHANGED_SP = "CheckDuplicateMobileNoChanged_SP";
        private const string S_PROC_CENTER_GETALL_ASSIGNEDTOUSER = "proc_Center_GetAll_AssignedToUser";
        private const string S_PROC_CENTER_GETALL_ASSIGNEDTOUSER_NEW = "proc_Center_GetAll_AssignedToUser_New";
        private const string      S_PROC_GETMEMBER_TYPE = "proc_GetMember_Type";

        private const string S_PROC_REFERREDBY_GETALL = "Proc_Referredby_GetAll";
        private const string S_GYM_GET_TRIALSNEW = "GY_TRIALSNew_GetAll";
        private const string S_PROC_OTHERDATA_SUMMARY = "proc_OtherData_Summary";
        private const string S_PROC_GETLANGUAGEMASTERDROPDOWNWITHTENANT_SP = "GetlanguagemasterDropdownwithtenant_sp";
        private const string S_PROC_get_otpsetting_frompages = "get_otpsetting_frompages";
        private const string S_PROC_get_otpsetting_frompages_rup = "get_otpsetting_frompages_rup";
        private const string S_PROC_get_otpsetting_companylevel = "getotpsetting_companylevel";
        private const string S_proc_mstBillReceiptClosingPeriod_checkifexist = "proc_mstBillReceiptClosingPeriod_checkifexist";
        private const string S_PROC_CHECKDUPLICATEFORPRODUCT = "proc_checkduplicateforproduct";
        private const string S_MEMBERPRODUCTINFO_INSERT = "MemberProductinfo_insert";
        private const string S_MEMBERPRODUCTINFO_INSERT_BULK = "MemberProductinfo_insert_Bulk";
        /// <summary>
        /// This constant has no S_ prefix, unlike its neighbours. Its only user here is
        /// getTenantUserSettings.
        /// </summary>
        private const string USERSETTINGSFORTENANT = "userAccessTemplate_getUserSettings";

        private const string S_PROC_GYMPARAM_GETALL = "proc_gymparam_getall";
        private const string S_GETBILLSANDPAYMENTSNUMBERINGFORMAT = "GetBillsandPaymentsNumberingFormat";
        /// <summary>
        /// Numbering routines for bills, payments and receipt links. Each can be called with or
        /// without a transaction. GetNextNumberForReceiptMaster is the method that runs the
        /// payments one.
        /// </summary>
        private const string S_GETNEXTNUMBERFORBILLS = "GetNextNumberForBills";
        private const string S_GETNEXTNUMBERFORPAYMENTS = "GetNextNumberForPayments";
        private const string S_GETNEXTNUMBERFORRECEIPTLINK = "GetNextNumberForReceiptLink";
        private const string S_BILL_ISERT = "gym_billing_insert";
        private const string S_BILLLINK_INSERT = "gym_billingLink_insert";
        private const string S_BILLADDITIONALPAYMENT_INSERT_WithServiceOwner = "gym_billingAditionalPayment_insert_withServiceOwner";
        private const string S_BILLING_RECEIPT_INSERT = "gym_billingReceipt_insert";
        private const string S_BILLINGPAYMENT_INSERT = "gym_billingPayment_Insert";
        private const string S_BILLING_RECEIPTLINK_INSERT = "gym_billingReceiptLink_insert";

        private const string S_PROC_PAYMENTCHANGEHISTORY = "changepaymentdetailshistory_insert";
        private const string S_PREPAID_DEPOSIT_AMOUNT_TRANSACTION_INSERT = "proc_prepaid_deposit_amount_transaction_insert";
        private const string S_GYM_MEMBERCOMMON_BALANCE_UPDATE = "proc_update_gym_membercommon_balance";

        private const string S_PROC_ReceiptAdditionalPayment = "PROC_ReceiptAdditionalPayment";
        /// <summary>
        /// Run by pdcDetails_insert inside the caller's transaction.
        /// </summary>
        private const string PDC_Details_Insert = "pdcDetails_insert";

        private const string S_GYM_MEMBERSHIP_TYPE_GETALL = "Gym_membership_type_getall";
        /// <summary>
        /// The text is close to S_GYM_MEMBER_COMMON_GET and S_GYM_MEMBERCOMMON_GET_DATA, but this
        /// is a separate routine. GetMemberDetails is the method that runs it.
        /// </summary>
        private const string S_Gym_MemberCommon_Get = "Gym_MemberCommon_Get";
        private const string S_GROUP_GET_UNIQUEGROUPID = "GROUP_GET_UNIQUEGROUPID";
        private const string S_GROUP_INSERT = "group_insert";
        private const string S_CONTRACT_UPDATE = "proc_contract_update";

        private const string S_PROC_GETMEMBERDETAILS = "proc_GetMemberDetails";
        private const string S_GYM_MEMBERCOMMON_GET_DATA = "Gym_MemberCommon_Get_Data";

        private const string S_BILLING_RECEIPT_INSERT_splitpaymentLink = "gym_billingReceipt_insert_splitpaymentLink";

        private const string S_PROC_GETQUOTE_BYMEMBERID = "proc_GetQuote_ByMemberID";

        private const string S_PROC_UPDATE_ENQUIRYCLIENTREPLOG_DATE = "PROC_Update_EnquiryClientrepLog_Date";
        private const string S_PROC_GETCLIENTREP_ROUNDROBIN = "Proc_GetClientRep_RoundRobin";

        /// <summary>
        /// GetNameOfOrganization and GetNameClientTypecorporate both run this procedure, so they
        /// differ only in the parameters their callers pass.
        /// </summary>
        private const string S_PROC_GYM_GETNAMEOFORGANISATION_SP = "gym_getNameofOrganisation_sp";
        private const string S_PROC_GETMEMBERCOMMONBYID = "GetMemberCommonByID";

        private const string S_PROC_CHECKDUPLICATENATIONALID = "Proc_CheckDuplicateNationalId";
        private const string S_PROC_CHECKDUPLICATENATIONALIDWITHTYPE = "Proc_CheckDuplicateNationalIdwithtype";
        private const string S_PRODUCTTYPE_GETALL_ACTIVE_NONACTIVE = "producttype_getall_active_nonactive";
        private const string S_GetCouponsForMember = "GetCouponsForMember";
        private const string S_SetCouponRedeem = "SetCouponRedeem";
        private const string S_checkCouponCode = "checkCouponCode";
        private const string S_PROC_INSERT_ADDITIONALPAYMENT_TAX_LOG = "proc_insert_additionalpayment_tax_log";
        private const string S_PROC_INSERT_MEMBERSHIP_TAX_LOG = "proc_insert_membership_tax_log";

        # region ------------------------MemberSetting----------

        /// <summary>
        /// Run by GetMemberByIds, which sends one id-list string as its only value. Search by the
        /// value, not the constant name, when tracing calls.
        /// </summary>
        private const string S_proc_getmemberidsDetail = "deamon_proc_aws_sync_member";
        private const string S_proc_getUploaddataominisearch = "proc_getUploadDataOnOminiSearch";

        # region ---------------------ElasticSearchIndexDAL----------
        /// <summary>
        /// ElasticSearch_GetMemberDetails reads a member by id, with or without a transaction.
        /// DAL_ElasticSearch_ErrorLog stores a member id, response text and operation type.
        /// </summary>
        private const string S_PROC_ELASTICSEARCH_GETMEMBERDETAILS = "ElasticSearch_GetmemberDetails_ByCommonId";
        private const string S_PROC_ELASTICSEARCH_ERRORLOG = "proc_ElasticSearch_Errorlog";
        #endregion ---------------------ElasticSearchIndexDAL----------
        #endregion ----------------------------------------

        private const string S_OVERLAPPINGPRODUCT_UPDATE = "proc_overlappingproduct_update";

        #endregion

        public static int Contract_Update(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Convert.ToInt32 returns 0 when the procedure selects no row (a null scalar) and
            // throws InvalidCastException on a DBNull cell. A 0 result can therefore mean a real
            // zero or nothing selected.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_CONTRACT_UPDATE, param));
        }

        public static DataTable Get_Group_UniqueGroupID(MySqlTransaction tran, int Tenantid)
        {
            // Tenantid is sent as a plain value rather than a named MySqlParameter, so only its
            // position in the call identifies it. Tables[0] throws if the procedure returns no
            // result set.
            return SqlHelper.ExecuteDataset(tran, S_GROUP_GET_UNIQUEGROUPID, Tenantid).Tables[0];
        }

        public static DataTable GetMemberDetails(MySqlParameter[] param, MySqlTransaction tran = null)
        {
            // With no transaction, the method opens and disposes its own connection. With one, the
            // read runs on the transaction's connection and sees rows the caller wrote earlier in
            // that transaction but has not committed.
            if (tran == null)
            {
                using (var connection = GetConnection())
                {
                    // Returning inside the using block still disposes the connection. The
                    // DataTable stays valid because a DataSet is filled and then disconnected from
                    // its source.
                    return SqlHelper.ExecuteDataset(connection, S_Gym_MemberCommon_Get, param).Tables[0];
                }
            }
            else
            {
                return SqlHelper.ExecuteDataset(tran, S_Gym_MemberCommon_Get, param).Tables[0];
            }
        }

        public static DataTable GetAll_Gym_MembershipType(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Returns only the first result set; any further tables the procedure selects are
                // dropped.
                return SqlHelper.ExecuteDataset(connection, S_GYM_MEMBERSHIP_TYPE_GETALL, param).Tables[0];
            }
        }

        public static int pdcDetails_insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Runs inside the caller's transaction and never commits, so whether the row persists
            // depends on the caller's later commit or rollback.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, PDC_Details_Insert, param));
        }

        public static int group_insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            // The first column of the first row is converted to int; a value above Int32.MaxValue
            // makes Convert.ToInt32 throw OverflowException.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_GROUP_INSERT, param));
        }

        #region "insert PrepaidReceipt ,Additional Payment"

        public static int ReceiptAdditionalPayment_Insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Same transaction-bound scalar pattern as the billing inserts below, so the caller
            // can group this row with them under one commit.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PROC_ReceiptAdditionalPayment, param));
        }

        #endregion

        #region "update balance amount "

        public static int Update_gym_membercommon_balance(MySqlTransaction tran, MySqlParameter[] param)
        {
            // If the caller runs this in the same transaction as the receipt and payment inserts,
            // a rollback undoes the balance change together with them.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_GYM_MEMBERCOMMON_BALANCE_UPDATE, param));
        }

        #endregion

        #region "Insert_Prepaid_Deposit_Amount_Transaction"

        public static int Insert_Prepaid_Deposit_Amount_Transaction(MySqlTransaction tran, MySqlParameter[] param)
        {
            // The deposit transaction row is written on the caller's transaction. A null scalar
            // comes back as 0 rather than an error.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PREPAID_DEPOSIT_AMOUNT_TRANSACTION_INSERT, param));
        }
        #endregion

        #region "Insert_ChangePaymentHistory_insert"
        public static int Insert_ChangePaymentHistory_insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Records a payment change on the caller's transaction. Nothing is committed here.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PROC_PAYMENTCHANGEHISTORY, param));
        }
        #endregion

        #region BillingReceiptLink_insert
        public static int BillingReceiptLink_insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Links a receipt row on the caller's transaction. The returned int is the procedure's
            // first scalar.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_BILLING_RECEIPTLINK_INSERT, param));
        }
        #endregion

        #region Insert_BillingPayment
        public static int Insert_BillingPayment(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Payment row insert on the caller's transaction, returning the procedure's scalar as
            // int.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_BILLINGPAYMENT_INSERT, param));
        }
        #endregion

        #region BillingReceipt_insert
        public static int BillingReceipt_insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            // This method and BillingReceipt_insert_splitpaymentLink differ here only in the
            // procedure they run. Which parameters each expects is set by that procedure.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_BILLING_RECEIPT_INSERT, param));
        }

        public static int BillingReceipt_insert_splitpaymentLink(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Split-payment receipt insert, bound to the caller's transaction like the plain
            // receipt insert above.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_BILLING_RECEIPT_INSERT_splitpaymentLink, param));
        }
        #endregion

        #region Insert_BillingAdditionalPaymentWithServiceOwner
        public static int Insert_BillingAdditionalPaymentWithServiceOwner(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Additional-payment insert on the caller's transaction; the scalar is converted to
            // int with the same null-to-0 rule.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_BILLADDITIONALPAYMENT_INSERT_WithServiceOwner, param));
        }
        #endregion

        #region GetNextNumberForBillsandPayments
        public static DataTable GetNextNumberForBillsandPayment(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // This overload reads the next bill number on its own connection, outside any
                // transaction. Use the transaction overload when the number must be read on the
                // same connection as the bill insert that uses it.
                return SqlHelper.ExecuteDataset(connection, S_GETNEXTNUMBERFORBILLS, param).Tables[0];
            }
        }
        public static DataTable GetNextNumberForBillsandPayment(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Runs on the transaction's connection, so the read sees earlier uncommitted writes of
            // the same transaction.
            return SqlHelper.ExecuteDataset(tran, S_GETNEXTNUMBERFORBILLS, param).Tables[0];
        }
        #endregion

        #region GetNextNumberForReceiptMaster

        public static DataTable GetNextNumberForReceiptMaster(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Despite the method name, this runs the payments numbering procedure
                // (GetNextNumberForPayments).
                return SqlHelper.ExecuteDataset(connection, S_GETNEXTNUMBERFORPAYMENTS, param).Tables[0];
            }
        }
        public static DataTable GetNextNumberForReceiptMaster(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Transaction-bound version of the payments number read; the only difference is the
            // connection it executes on.
            return SqlHelper.ExecuteDataset(tran, S_GETNEXTNUMBERFORPAYMENTS, param).Tables[0];
        }
        #endregion

        #region GetNextNumberForReceiptLinkMaster

        public static DataTable GetNextNumberForReceiptLinkMaster(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Both overloads run the receipt-link numbering procedure. They differ only in whether
            // the read joins the caller's transaction.
            return SqlHelper.ExecuteDataset(tran, S_GETNEXTNUMBERFORRECEIPTLINK, param).Tables[0];
        }
        public static DataTable GetNextNumberForReceiptLinkMaster(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, S_GETNEXTNUMBERFORRECEIPTLINK, param).Tables[0];
            }
        }
        #endregion

        #region GetbillsandpaymentsNumberingFormat

        public static DataTable GetbillsandpaymentsNumberingFormat(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Returns the first table of the numbering-format procedure, read on a fresh
                // connection.
                return SqlHelper.ExecuteDataset(connection, S_GETBILLSANDPAYMENTSNUMBERINGFORMAT, param).Tables[0];
            }
        }

        public static DataTable GetbillsandpaymentsNumberingFormat(MySqlParameter[] param, MySqlTransaction tran)
        {
            // The transaction comes after param here, the reverse of most transaction overloads in
            // this class, so argument order matters when calling it.
            return SqlHelper.ExecuteDataset(tran, S_GETBILLSANDPAYMENTSNUMBERINGFORMAT, param).Tables[0];
        }
        #endregion

        #region Insert_Bills
        public static int Insert_Bills(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Bill header insert on the caller's transaction, returning the procedure's scalar as
            // int.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_BILL_ISERT, param));
        }
        #endregion

        #region Method to get country code

        public static string GetCountryCode(int tenantId)
        {
            // Starts empty and is returned unchanged when the tenant has no SMS provider settings
            // row.
            string countryCode = "";
            DataTable dtSMSProviderSettings = new DataTable();

            // The tenant id is bound by the name @tenantid rather than by position.
            MySqlParameter[] param = { new MySqlParameter("@tenantid", tenantId) };

            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                // The connection is disposed before the table is read; the filled DataTable no
                // longer needs it.
                dtSMSProviderSettings = SqlHelper.ExecuteDataset(conn, "proc_SMSProvider_Settings_getallfortenant", param).Tables[0];
            }

            if (dtSMSProviderSettings.Rows.Count > 0)
            {
                // Only the first row is used. A DBNull countryCode becomes an empty string through
                // ToString, and any value is lowercased, so "AB" is returned as "ab". A result
                // without a countryCode column makes the indexer throw ArgumentException.
                countryCode = dtSMSProviderSettings.Rows[0]["countryCode"].ToString().ToLower();
            }
            return countryCode;
        }
        #endregion

        #region Method to get dataTable to be sent as a parameter to MobileOtp provider

        public static DataTable GetMembDatatable(string Mobileno)
        {
            // Builds a one-column, one-row table that holds the number as given. Columns.Add with
            // only a name creates a string column.
            DataTable dt = new DataTable();
            dt.Columns.Add("Mobileno");
            DataRow dr;
            dr = dt.NewRow();
            dr["Mobileno"] = Mobileno;
            dt.Rows.Add(dr);
            return dt;
        }
        #endregion

        #region Method to get Random Number

        public static string GetRandomNumber()
        {
            // Draws four bytes from the cryptographic generator and reduces them modulo 999999999.
            using (var random = RandomNumberGenerator.Create())
            {
                byte[] bytes = new byte[4];
                random.GetBytes(bytes);
                // The uint ranges from 0 to 4294967295, so the result ranges from 0 to 999999998
                // with no zero padding. For example, 2000000005 % 999999999 = 7, which returns
                // "7", so callers cannot assume a fixed length.
                return (BitConverter.ToUInt32(bytes, 0) % 999999999).ToString();
            }
        }
        #endregion

        #region Method to convert string in Unicode
        public static string GetUnicodeMessage(string strMessage)
        {
            // Big-endian UTF-16 gives two bytes per basic-plane character, high byte first, so "A"
            // becomes 00 41. Characters outside that plane take four bytes as a surrogate pair. A
            // null message makes GetBytes throw ArgumentNullException.
            byte[] byteAaray = Encoding.BigEndianUnicode.GetBytes(strMessage);
            // BitConverter.ToString produces uppercase hex pairs joined by dashes, such as
            // "00-41".
            string ss = BitConverter.ToString(byteAaray);
            // Removing the dashes leaves "0041": four hex digits per basic-plane character. An
            // empty message gives an empty string.
            ss = ss.Replace("-", "");
            return ss;
        }

        #endregion

        #region BillsLink_insert

        public static int Insert_BillingLink(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Single bill-link insert on the caller's transaction. Insert_BillingLink_Bulk below
            // takes a whole statement instead of parameters.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_BILLLINK_INSERT, param));
        }

        #endregion

        # region  BillsLink_Insert_Bulk

        /// <summary>
        /// DL for bulk bill link insert
        /// </summary>
        public static int Insert_BillingLink_Bulk(MySqlTransaction tran, string _insertquery)
        {
            // Executes _insertquery as plain command text on the caller's transaction, so the
            // statement text is the whole contract. The result is ExecuteNonQuery's affected-row
            // count, which for a multi-row insert counts every inserted row.
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(tran, CommandType.Text, _insertquery));
        }

        #endregion

        #region "GetAllDataTables for gymparam_getall"

        public static DataSet gymparam_getall(string Class,string tenantId)
        {
            using (var connection = GetConnection())
            {
                // Class and tenantId are sent as plain values in that order. The whole DataSet is
                // returned so callers choose among its tables.
                return SqlHelper.ExecuteDataset(connection, S_PROC_GYMPARAM_GETALL, Class, tenantId);
            }
        }

        #endregion

        /// <summary>
        /// DataAccess Layer for getting tenant Usersettings
        /// </summary>
        public static DataTable getTenantUserSettings(string userid, string companyid, string tenantId)
        {
            using (var connection = DataProvider.GetConnection())
            {
                // Values go in the order userid, companyid, tenantId, and only the first result
                // set is returned.
                return SqlHelper.ExecuteDataset(connection, USERSETTINGSFORTENANT, userid, companyid, tenantId).Tables[0];
            }
        }

        #region "GetAllDataTables for OtherData_Summary"
        public static DataSet OtherData_Summary(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Returns every result set the summary procedure selects, not just the first.
                return SqlHelper.ExecuteDataset(connection, S_PROC_OTHERDATA_SUMMARY, param);
            }
        }

        #endregion

        public static MySqlDataReader GetCheckinData(MySqlParameter[] param)
        {
            // No connection is opened or disposed here because the helper receives only the
            // connection string. The caller must read and dispose the returned reader.
            return SqlHelper.ExecuteReader(GetConnectionString(), S_PROC_GETCHECKINDATA, param);
        }

        public static MySqlDataReader GetFreezeStatus_onDate(MySqlParameter[] param)
        {
            // Same open-reader pattern as GetCheckinData; the caller handles disposal.
            return SqlHelper.ExecuteReader(GetConnectionString(), S_PROC_GETFREEZESTATUS_ONDATE, param);
        }

        public static MySqlDataReader ValidateMembership_ByMemberProductInfoId(MySqlParameter[] param)
        {
            // Returns an open reader. The caller must dispose it after reading the validation
            // rows.
            return SqlHelper.ExecuteReader(GetConnectionString(), S_PROC_VALIDATEMEMBERSHIP_BYMEMBERPRODUCTINFOID, param);
        }

        public static int Checkin_Insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Returns ExecuteNonQuery's affected-row count rather than a scalar id, so 0 means the
            // procedure changed no rows.
            return SqlHelper.ExecuteNonQuery(tran, S_PROC_AC_MEMBERTIMESTAMP_INSERT, param);
        }

        public static int CheckinInsert(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Same shape as Checkin_Insert, but runs the other timestamp procedure.
            return SqlHelper.ExecuteNonQuery(tran, S_PROC_AC_MEMBERTIMESTAMPINSERT, param);
        }
        public static DataSet MEMBERCOMMON_FIELDS_ENQUIRYPOS(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Returns the whole DataSet, unlike MEMBERCOMMON_FIELDS below, which keeps only
                // Tables[0].
                return SqlHelper.ExecuteDataset(connection, S_PROC_ENQUIRYPOSFIELD_GETALL, param);
            }
        }
        #region "Get from proc_MemberCommon_Fields"
        public static DataTable MEMBERCOMMON_FIELDS(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Any tables after the first that the procedure selects are discarded.
                return SqlHelper.ExecuteDataset(connection, S_PROC_MEMBERCOMMON_FIELDS, param).Tables[0];
            }
        }

        #endregion

        public static DataTable GlobalParameters_GetAll(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Fresh-connection read that returns only the first result set.
                return SqlHelper.ExecuteDataset(connection, S_PROC_GLOBALPARAMETERS_GETALL, param).Tables[0];
            }
        }

        #region "Get Country/State/City"
        public static DataTable Country_Getall()
        {
            using (var connection = GetConnection())
            {
                // Called with no parameter values at all.
                return SqlHelper.ExecuteDataset(connection, S_GYM_COMMON_COUNTRY_GETALL).Tables[0];
            }
        }

        public static DataTable State_Getall(int countrycode)
        {
            using (var connection = GetConnection())
            {
                // The country code is the only value sent. City_GetAll follows the same pattern
                // with a state code.
                return SqlHelper.ExecuteDataset(connection, S_GYM_COMMON_STATE_GETALL, countrycode).Tables[0];
            }
        }

        public static DataTable City_GetAll(int statecode)
        {
            using (var connection = GetConnection())
            {
                // Sends only the state code and returns the first table.
                return SqlHelper.ExecuteDataset(connection, S_GYM_COMMON_CITY_GETALL, statecode).Tables[0];
            }
        }

        public static DataTable ClientRepNew_GetAll(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                 // Runs proc_ClientRepNew_GetAll. ClientRep_GetAll below runs the "New1"
                 // procedure.
                 return SqlHelper.ExecuteDataset(connection, S_PROC_CLIENTREPNEW_GETALL, param).Tables[0];
            }
        }

        public static DataTable ClientRep_GetAll(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Runs proc_ClientRepNew1_GetAll, whatever the method name suggests.
                return SqlHelper.ExecuteDataset(connection, S_PROC_CLIENTREPNEW1_GETALL, param).Tables[0];
            }
        }
        #endregion

        public static DataTable nationality_getAll()
        {
            using (var connection = GetConnection())
            {
                // Called with no parameter values and returns the first table.
                return SqlHelper.ExecuteDataset(connection, S_CCM_NATIONALITY_GETALL).Tables[0];
            }
        }

        public static DataTable servicesInterestedIn_GetAll(string tenantid)
        {
            using (var connection = GetConnection())
            {
                // The tenant id goes in as a string value.
                return SqlHelper.ExecuteDataset(connection, S_SERVICESINTERESTEDIN_GETALL, tenantid).Tables[0];
            }
        }

        public static int InsertMemberCommon(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Returns the first column of the first row as int, inside the caller's transaction. A
            // procedure that selects nothing yields 0.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_GYM_MEMBERCOMMON_INSERT, param));
        }

        public static int InsertMemberCommon_webpurchase(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Online-purchase variant of the member insert, with the same transaction and scalar
            // rules.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_GYM_MEMBERCOMMON_INSERT_ONLINEPUCHASE, param));
        }

        public static int InsertMemberCommon_POS(MySqlTransaction tran, MySqlParameter[] param)
        {
            // POS variant of the member insert, with the same transaction and scalar rules.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_GYM_MEMBERCOMMON_INSERT_POS, param));
        }

        public static int InsertEnquiryHistory(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Enquiry history insert on the caller's transaction, returning the procedure's
            // scalar.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_GYM_ENQUIRYHISTORY_INSERT, param));
        }

        public static int UpdateMemberCommon(MySqlTransaction tran, MySqlParameter[] param)
        {
            // This update returns a scalar rather than an affected-row count, unlike
            // UpdateEnquiryHistory below.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_GYM_MEMBERCOMMON_UPDATE, param));
        }

        public static int UpdateEnquiryHistory(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Returns the affected-row count from ExecuteNonQuery.
            return SqlHelper.ExecuteNonQuery(tran, S_PROC_ENQUIRY_HISTORY_UPDATE, param);
        }

        public static DataTable mstBillReceiptClosingPeriod_checkifexist(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // The returned table's rows carry the procedure's existence check; this method
                // passes them through unchanged.
                return SqlHelper.ExecuteDataset(connection, S_proc_mstBillReceiptClosingPeriod_checkifexist, param).Tables[0];
            }
        }

        #region "Get MEMBER COMMON DETAILS"

        public static DataTable GetMemberCommonDetails(int memberCommonId, string tenantid, DateTime CurrentDate)
        {
            using (var connection = GetConnection())
            {
                // Values go in the order id, tenant, date. The date is whatever the caller passes,
                // so the caller decides what "current" means.
                return SqlHelper.ExecuteDataset(connection, S_GYM_MEMBER_COMMON_GET, memberCommonId, tenantid, CurrentDate).Tables[0];
            }
        }

        public static DataTable GetMemberCommon_Details(int memberCommonId, string tenantid)
        {
            using (var connection = GetConnection())
            {
                // Sends only id and tenant, with no date, to the other member-get procedure.
                return SqlHelper.ExecuteDataset(connection, S_GYM_MEMBERCOMMON_GET_5232014, memberCommonId, tenantid).Tables[0];
            }
        }

        #endregion

        #region "Get MEMBER SURVEY RESULT"
        public static DataTable GetMemberSurvey(int memberCommonId, string guid)
        {
            using (var connection = GetConnection())
            {
                // Values go in the order member id, guid.
                return SqlHelper.ExecuteDataset(connection, S_GYM_MEMBER_SURVEY, memberCommonId, guid).Tables[0];
            }
        }

        #endregion

        #region "Get package details"

        public static DataSet Get_MemberPackages_All(int memberCommonId, int tenantid)
        {
            using (var connection = GetConnection())
            {
                // Returns the whole DataSet, so callers pick among the package tables themselves.
                return SqlHelper.ExecuteDataset(connection, S_GYM_MEMBER_GETPACKAGEDETAILS_ALL, memberCommonId, tenantid);
            }
        }

        #endregion

        #region "MemberCommon_GetAll"

        public static DataTable MemberCommon_GetAll(int memberCommonId, int tenantid, string userid)
        {
            using (var connection = GetConnection())
            {
                // Values go in the order member id, tenant id, user id; only the first table is
                // kept.
                return SqlHelper.ExecuteDataset(connection, S_MEMBERCOMMON_GETALL, memberCommonId, tenantid, userid).Tables[0];
            }
        }

        #endregion

        #region "Image Insert using proc 'Member_Images_Insert'"

        public static long Member_Images_Insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Converted to long, so scalars above Int32.MaxValue are kept. This overload joins the
            // caller's transaction.
            return Convert.ToInt64(SqlHelper.ExecuteScalar(tran, S_Member_Images_Insert, param));
        }

        public static long Member_Images_Insert(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Without a transaction, the insert runs on its own connection and does not roll
                // back with any work the caller does elsewhere.
                return Convert.ToInt64(SqlHelper.ExecuteScalar(connection, S_Member_Images_Insert, param));
            }
        }
        #endregion

        #region "CheckDuplicateMobileNo "
        public static DataTable CheckDuplicateMobileNoNew(int tenantid, string MobileNo, string Memberid)
        {
            using (var connection = GetConnection())
            {
                // Passes Memberid as a third value. CheckDuplicateMobileNo sends the same
                // procedure only tenant and number.
                return SqlHelper.ExecuteDataset(connection, S_PROC_CHECKDUPLICATEMOBILENO, tenantid, MobileNo, Memberid).Tables[0];
            }
        }

        public static DataSet CheckDuplicateMobileNoChanged(int tenantid, string Memberid)
        {
            using (var connection = GetConnection())
            {
                // Returns the whole DataSet rather than one table.
                return SqlHelper.ExecuteDataset(connection, S_PROC_CHECKDUPLICATEMOBILENOCHANGED_SP, tenantid, Memberid);
            }
        }

        public static DataTable CheckDuplicateMobileNo(int tenantid, string MobileNo)
        {
            using (var connection = GetConnection())
            {
                // Two-value call to the same procedure that CheckDuplicateMobileNoNew uses with
                // three values.
                return SqlHelper.ExecuteDataset(connection, S_PROC_CHECKDUPLICATEMOBILENO, tenantid, MobileNo).Tables[0];
            }
        }

        #endregion

        #region "Get_Center_AssignedToUser_GetAll"
        public static DataSet Center_AssignedToUser_GetAll(string userId, string tenantCity, string accountManager, string PRMClass, string tenantid, string tenantState, int pageid)
        {
            using (var connection = GetConnection())
            {
                // Seven values in a fixed order ending with pageid. Swapping any two strings still
                // compiles, so keep the call order aligned with the procedure.
                return SqlHelper.ExecuteDataset(connection, S_PROC_CENTER_GETALL_ASSIGNEDTOUSER, userId, tenantCity, accountManager, PRMClass, tenantid, tenantState, pageid);
            }
        }

        //New for Items in Centers page
        public static DataSet Center_AssignedToUser_GetAll_New(string userId, string tenantCity, string accountManager, string PRMClass, string tenantid, string tenantState)
        {
            // Same as the method above without pageid, against the "_New" procedure.
            using (var connection = GetConnection())
            {
                return SqlHelper.ExecuteDataset(connection, S_PROC_CENTER_GETALL_ASSIGNEDTOUSER_NEW, userId, tenantCity, accountManager, PRMClass, tenantid, tenantState);
            }
        }
        #endregion
        #region GetMemberType
        public static DataTable GetMemberType(int memberCommonId)
        {
            using (var connection = GetConnection())
            {
                // Sends only the member id and returns the first table.
                return SqlHelper.ExecuteDataset(connection, S_PROC_GETMEMBER_TYPE, memberCommonId).Tables[0];
            }
        }

        #endregion
        #region "GetReferredBy "

        public static DataTable GetReferredBy(int tenantId, string text)
        {
            // Gets its connection from GetReadReplicaConnection_or_Connection_menu instead of
            // GetConnection, so which server answers depends on that DataProvider factory.
            using (var connection = GetReadReplicaConnection_or_Connection_menu())
            {
                return SqlHelper.ExecuteDataset(connection, S_PROC_REFERREDBY_GETALL, tenantId, text).Tables[0];
            }
        }
        #endregion
        #region "GET_TRIALS"
        public static DataSet GET_TRIALS(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Returns the whole DataSet from the trials procedure.
                return SqlHelper.ExecuteDataset(connection, S_GYM_GET_TRIALSNEW, param);
            }
        }

        #endregion
        #region "GetLanguageDropdown"
        public static DataTable GetlanguageList(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Returns the first table of the language dropdown procedure.
                return SqlHelper.ExecuteDataset(connection, S_PROC_GETLANGUAGEMASTERDROPDOWNWITHTENANT_SP, param).Tables[0];
            }
        }
        #endregion
        #region "CheckSKipOTP"
        public static DataTable CheckOTPskipsettings(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // This method and the two below it differ only in the OTP-settings procedure they
                // run; each returns that procedure's first table.
                return SqlHelper.ExecuteDataset(connection, S_PROC_get_otpsetting_frompages, param).Tables[0];
            }
        }
        public static DataTable CheckOTPskipsettings_checkbox(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Runs the "_rup" variant of the page OTP settings procedure.
                return SqlHelper.ExecuteDataset(connection, S_PROC_get_otpsetting_frompages_rup, param).Tables[0];
            }
        }
        public static DataTable CheckOTPskipsettings_CompanyLevel(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Runs the company-level OTP settings procedure.
                return SqlHelper.ExecuteDataset(connection, S_PROC_get_otpsetting_companylevel, param).Tables[0];
            }
        }
        #endregion
        #region CheckDuplicate_ForProduct

        public static DataTable CheckDuplicate_ForProduct(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // The duplicate check's result comes back as rows; this method does not interpret
                // them.
                return SqlHelper.ExecuteDataset(connection, S_PROC_CHECKDUPLICATEFORPRODUCT, param).Tables[0];
            }
        }
        #endregion
        #region "MemberProductinfo_insert "

        public static long Insert_MemberProductinfo(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Converted to long, inside the caller's transaction.
            return Convert.ToInt64(SqlHelper.ExecuteScalar(tran, S_MEMBERPRODUCTINFO_INSERT, param));
        }
        public static DataTable Insert_MemberProductinfo_Bulk(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Returns a DataTable rather than a scalar, so the bulk insert reports its results as
            // rows.
            return SqlHelper.ExecuteDataset(tran, S_MEMBERPRODUCTINFO_INSERT_BULK, param).Tables[0];
        }

        public static long Overlappingproduct_update(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Overlap update on the caller's transaction, returning the scalar as long.
            return Convert.ToInt64(SqlHelper.ExecuteScalar(tran, S_OVERLAPPINGPRODUCT_UPDATE, param));
        }

        #endregion

        public static DataTable FunGetMemberDetails(MySqlParameter[] param)
        {
            using (var connection = GetConnection_Read())
            {
                // Uses GetConnection_Read rather than GetConnection, so the connection source is
                // set by that DataProvider method.
                return SqlHelper.ExecuteDataset(connection, S_PROC_GETMEMBERDETAILS, param).Tables[0];
            }
        }

        public static DataTable Get_Gym_Membercommon_Data(MySqlParameter[] param)
        {
            using (var connection = GetConnection_Read())
            {
                // Also reads through GetConnection_Read.
                return SqlHelper.ExecuteDataset(connection, S_GYM_MEMBERCOMMON_GET_DATA, param).Tables[0];
            }
        }

        public static DataTable FunGetMemberQuote(MySqlParameter[] param)
        {
            // The empty table is always replaced on success, and any exception propagates, so
            // callers never receive this default.
            var ret = new DataTable();
            try
            {
                using (var connection = GetConnection())
                {
                    ret = SqlHelper.ExecuteDataset(connection, S_PROC_GETQUOTE_BYMEMBERID, param).Tables[0];
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return ret;
        }

        public static DataSet GetClientRep_RoundRobin(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Returns the whole DataSet from the round-robin procedure.
                return SqlHelper.ExecuteDataset(connection, S_PROC_GETCLIENTREP_ROUNDROBIN, param);
            }
        }

        public static int Update_EnquiryClientRepLog_Date(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Returns the affected-row count, bound to the caller's transaction.
            return SqlHelper.ExecuteNonQuery(tran, S_PROC_UPDATE_ENQUIRYCLIENTREPLOG_DATE, param);
        }

        #region "GetNameOfOrganisation"

        public static DataTable GetNameOfOrganization(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Same procedure as GetNameClientTypecorporate; the param array decides the
                // result.
                return SqlHelper.ExecuteDataset(connection, S_PROC_GYM_GETNAMEOFORGANISATION_SP, param).Tables[0];
            }
        }
        #endregion
        #region "GetNameOfOrganisation"

        public static DataTable GetNameClientTypecorporate(MySqlParameter[] param)
        {
            using (var connection = GetConnection())
            {
                // Identical call to GetNameOfOrganization.
                return SqlHelper.ExecuteDataset(connection, S_PROC_GYM_GETNAMEOFORGANISATION_SP, param).Tables[0];
            }
        }
        #endregion
        #region FunGet_MEMBERCOMMON_BY_MEMBERID
        public static DataTable MEMBERCOMMON_BY_MEMBERID(int memberid)
        {
            using (var connection = GetConnection())
            {
                // Sends only the member id and returns the first table.
                return SqlHelper.ExecuteDataset(connection, S_PROC_GETMEMBERCOMMONBYID, memberid).Tables[0];
            }
        }
        #endregion
        #region Fun_CheckDuplicateNationalIdwtihType
        public static DataTable CheckDuplicateNationalId(int companyid,int tenantid, string Memberid, string NationalId)
        {
            using (var connection = GetConnection())
            {
                // Values go in the order companyid, tenantid, Memberid, NationalId.
                return SqlHelper.ExecuteDataset(connection, S_PROC_CHECKDUPLICATENATIONALID,companyid, tenantid, Memberid, NationalId).Tables[0];
            }
        }

        public static DataTable CheckDuplicateNationalIdwtihType(string NationalIDType ,string NationalId)
        {
            using (var connection = GetConnection())
            {
                // The type comes before the national id in the value order.
                return SqlHelper.ExecuteDataset(connection, S_PROC_CHECKDUPLICATENATIONALIDWITHTYPE, NationalIDType, NationalId).Tables[0];
            }
        }
        #endregion

        #region Masters_Get_Producttype

        public static DataTable Producttype_getall_active_nonactive(int memberid, int tenantid)
        {
            using (var connection = DataProvider.GetConnection())
            {
                // Values go in the order member id, tenant id.
                return SqlHelper.ExecuteDataset(connection, S_PRODUCTTYPE_GETALL_ACTIVE_NONACTIVE, memberid, tenantid).Tables[0];
            }
        }
        #endregion

        #region Offer_Method

        public static DataTable GetCouponsForMember(int memberID)
        {
            using (var connection = GetConnection())
            {
                // Sends only the member id and returns the first table of available coupons.
                return SqlHelper.ExecuteDataset(connection, S_GetCouponsForMember, memberID).Tables[0];
            }
        }
        public static DataTable SetCouponRedeem(int AssignCodeID, int memberid, decimal couponBillamount, DateTime redeemDate, int invoiceId, int redeemby)
        {
            using (var connection = GetConnection())
            {
                // Redemption runs on a fresh connection, outside any transaction the caller holds,
                // and returns the procedure's first result set.
                return SqlHelper.ExecuteDataset(connection, S_SetCouponRedeem, AssignCodeID, memberid, couponBillamount, redeemDate, invoiceId, redeemby).Tables[0];
            }
        }
        public static DataTable checkCouponCode(string couponCode)
        {
            using (var connection = GetConnection())
            {
                // The coupon code goes in as the only value.
                return SqlHelper.ExecuteDataset(connection, S_checkCouponCode, couponCode).Tables[0];
            }
        }
        #endregion

        #region "to save Tax & Fee" 

        public static int Save_Tax_For_AdditionalPayment(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Tax log insert on the caller's transaction, returning the scalar as int.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PROC_INSERT_ADDITIONALPAYMENT_TAX_LOG, param));
        }

        public static int Save_Tax_For_MemberShip(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Membership tax log insert, with the same transaction and conversion rules.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PROC_INSERT_MEMBERSHIP_TAX_LOG, param));
        }

        #endregion

        #region MemberSeting 
        #region --------proc_getmemberidsDetail -------------
        public static DataSet GetMemberByIds(string idList)
        {
            using (var connection = GetConnection())
            {
                // idList is a single string; its format is whatever the procedure parses.
                return SqlHelper.ExecuteDataset(connection, S_proc_getmemberidsDetail, idList);
            }
        }
        #endregion --------proc_getmemberidsDetail -------------

        public static DataTable GetUploadDataOminiSearch(string tenantid)
        {
            using (var connection = GetConnection())
            {
                // Sends the tenant id as a string and returns the first table.
                return SqlHelper.ExecuteDataset(connection, S_proc_getUploaddataominisearch,tenantid).Tables[0];
            }

        }

        #region --------------ElasticSearchIndexDAL-------------


        public static DataTable ElasticSearch_GetMemberDetails(int MemberId, MySqlTransaction tran = null)
        {
            // Same connection choice as GetMemberDetails: its own connection when tran is null,
            // otherwise the transaction's connection.
            if (tran == null)
            {
                using (var connection = GetConnection())
                {
                    return SqlHelper.ExecuteDataset(connection, S_PROC_ELASTICSEARCH_GETMEMBERDETAILS, MemberId).Tables[0];
                }
            }
            else
            {
                return SqlHelper.ExecuteDataset(tran, S_PROC_ELASTICSEARCH_GETMEMBERDETAILS, MemberId).Tables[0];
            }
        }
        public static int DAL_ElasticSearch_ErrorLog(int MemberId, string response, string opType)
        {
            using (var connection = GetConnection())
            {
                // Opens its own connection, so the log row is written independently of any
                // transaction the caller holds. Returns the affected-row count.
                return SqlHelper.ExecuteNonQuery(connection, S_PROC_ELASTICSEARCH_ERRORLOG, MemberId, response, opType);
            }
        }
        #endregion --------------ElasticSearchIndexDAL-------------
        #endregion

    }
    #endregion
}
