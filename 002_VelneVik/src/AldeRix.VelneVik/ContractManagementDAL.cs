/*
 * Gives contract, renewal, cancellation, bank-file and recurring-payment code its MySQL access,
 * with most methods wrapping a single stored procedure named by a constant or a literal. Many
 * write methods take a MySqlTransaction, build a MySqlCommand on tran.Connection, and pass each
 * DataTable argument to the procedure as one JSON string made by JsonConvert. They leave commit
 * and rollback to the caller; StoreDownloadedDataDAL instead creates and commits its own
 * transaction. The other methods hand a caller-built MySqlParameter array to SqlHelper. Reads
 * mostly go through DataProvider.GetConnection_Read and writes through DataProvider.GetConnection.
 * Exceptions from the driver or the procedures reach the caller.
 */
using System;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;

namespace AldeRix.VelneVik
{
    /// <summary>
    /// Mixes static and instance methods, so callers of the cancel, activation, termination and
    /// final-process methods need an instance while the rest are called on the type. Connections
    /// come from the DataProvider base type's GetConnection, GetConnection_Read and GetTransaction.
    /// </summary>
    public class ContractManagementDAL : DataProvider 
    {
        /// <summary>
        /// Stored Procedure to call the members for the renewal
        /// </summary>
        private const string S_GETMEMBERFORRENWAL = "Getmemberforrenwal";
        /// <summary>
        /// Stored Procedure Name
        /// </summary>
        private const string S_GETCONTRACTMASTER = "proc_GetContractMaster";
        /// <summary>
        /// Stored Procedure Name to get the Renewal Data
        /// </summary>
        private const string S_GETRENEWALCONTRACTMASTERS = "proc_GetRenewalContractMasters";
        /// <summary>
        /// Stored Procedute Name to insert the RCC downloaded data
        /// </summary>
        private const string S_INSERTRCCDOWNLOADEDDATA = "Proc_INSERTRCCDOWNLOADEDDATA";
        /// <summary>
        /// Stored Procedute Name for RCC - otp send
        /// </summary>
        private const string S_PROC_GETRCCOTPDETAILS = "Proc_getrccotpdetails";
        /// <summary>
        /// Stored Procedute Name for RCC - otp send - validate
        /// </summary>
        private const string S_PROC_VALIDATEOTPRCC = "PRoc_validateotprcc";
        /// <summary>
        /// Stored Procedute Name to get the BankFile Setting's
        /// </summary>
        private const string S_PROC_GETBANKFILESETTINGDETAILS = "Proc_GetBankfilesettingdetails";
        /// <summary>
        /// Stored Procedute Name to verify the Data before Stroing the Data.
        /// </summary>
        private const string S_PROC_VERIFYDOWNLOADDATABEFORESTORING = "Proc_verifydownloaddatabeforestoring";
        /// <summary>
        /// Stored Procedute Name to verify token
        /// </summary>
        private const string S_PROC_VERIFYUPLOADTOKEN = "Proc_VerifyuploadToken";
        /// <summary>
        /// Stored Procedute Name to Response Code
        /// </summary>
        private const string S_PROC_GETRESPONSECODE_TENANTWISE = "GetResponseCode_TenantWise";
        /// <summary>
        /// Stored Procedute Name for Contract Card Mapping
        /// </summary>
        private const string S_PROC_CONTRACTCARDMAPPING = "proc_ContractCardMapping";
        /// <summary>
        /// Stored Procedute Name to get the Contract Details
        /// </summary>
        private const string S_GETMEMBERCONTRACTDETAILS_SP = "GetMemberContractDetails_sp";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_GETCONTRACTPAYMENTRECURRINGSTATUS = "GetContractpaymentrecurringstatus";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_REQUESTCANCELCONTRACT = "Proc_requestcancelcontract";
        /// <summary>
        /// Stored Procedute Name to get the validate cancel request
        /// </summary>
        private const string S_PROC_VALIDATECANCELREQUEST = "Proc_validateCancelrequest";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_GETMEMBERCONTRACTCONTRACT = "proc_getmembercontractcontract";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_GETPERIODFORCONTRACTACTIVATION = "Proc_getPeriodforcontractActivation";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_GETDEPOSITAMOUNTTOCHARGE = "Proc_GetDepositAmounttocharge";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_VALIDATEDEPOSITISADJUSTED = "Proc_Validatedepositisadjusted";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_CANCELCONTRACTCANCELLATIONREQUEST = "Proc_CancelContractCancellationRequest";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_ACTIVATECONTRACT = "Proc_ActivateContract";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_GETCONTRACTTENANTID = "PROC_GETCONTRACTTENANTID";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_GETCONTRACTCANCELREQUEST = "Proc_getContractCancelRequest";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_CANCELLEDCONTRACT = "Proc_Cancelledcontract";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_UPDATECONTRACTADJUSTDEPOSITBILLID = "Proc_UpdateContractAdjustDepositBillid";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_GETCONTRACTTERMINATIONPERIODFORTENANT = "getContractTerminationperiodforTenant";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_GETRECURRINGMEMBERS_PENDINGPAYMENTS = "proc_GetRecurringMembers_PendingPayments";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_TERMINATIONOFCONTRACT = "Proc_Terminationofcontract";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_GETFUTUREFREEZEADVANCEANDDEFAULTER = "proc_getfutureFreezeadvanceanddefaulter";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_GETCANCELACTIVATECONTRACT = "Proc_getCancelActivateContract";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_LOGRECURRINGOTPBYSENDGRID = "Proc_logrecurringotpbysendgrid";
        /// <summary>
        /// Name of Stored Procedure
        /// </summary>
        private const string S_PROC_UPDATEFINALPROCESSDATE = "Proc_UpdateFinalprocessDate";
        /// <summary>
        /// Name of S.P
        /// </summary>
        private const string S_PROC_getBankFilecollectiondetails = "proc_getBankFilecollectiondetails";
        /// <summary>
        /// Name of S.P
        /// </summary>
        private const string S_PROC_InsertContractMappingWithPlan_sp = "InsertContractMappingWithPlan_sp";
        //Inhouse Recurring
        public static DataTable bankfileDAL(string Tenantid, string clientsearchoption, string clientsearchval, string Date, Int32 startpageindex, Int32 maxcount)
        {
            // Runs the bank file collection procedure for one tenant and returns its first result
            // set as a DataTable. The search option, search value and paging values startpageindex
            // and maxcount go to the procedure unchanged, so any filtering or paging happens in
            // the procedure.
            DataTable table = new DataTable();
            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Connection = con;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = S_PROC_getBankFilecollectiondetails;
                comm.Parameters.Add(new MySqlParameter("@Tenantid", Tenantid));
                // Convert.ToDateTime parses the string with the current culture, so the same text
                // can give different dates on differently configured servers. A null string
                // becomes DateTime.MinValue, and text that cannot be parsed throws FormatException
                // before the command runs.
                comm.Parameters.Add(new MySqlParameter("@FromDate", Convert.ToDateTime(Date)));
                comm.Parameters.Add(new MySqlParameter("@clientsearchoption", clientsearchoption));
                comm.Parameters.Add(new MySqlParameter("@clientsearchval", clientsearchval));
                comm.Parameters.Add(new MySqlParameter("@startpageindex", startpageindex));
                comm.Parameters.Add(new MySqlParameter("@maxcount", maxcount));
                MySqlDataAdapter dataAdptr = new MySqlDataAdapter(comm);
                // The adapter fills a single DataTable, so only the first result set the procedure
                // returns is kept. Fill finds the connection already open and leaves it open until
                // the Close on the next line.
                dataAdptr.Fill(table);
                con.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return table;
        }

        /// <summary>
        /// Sends the whole contract table to CreateContract_SP as one JSON parameter inside the
        /// caller's transaction and returns whatever rows the procedure selects back. A null tran
        /// throws NullReferenceException when its Connection is read. Commit or rollback is left to
        /// the caller.
        /// </summary>
        public static DataTable createContract(MySqlTransaction tran, DataTable dt)
        {
            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                // Binding the command to the transaction's own connection is what makes the
                // procedure's work part of tran, so it is committed or rolled back together with
                // the caller's other steps.
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "CreateContract_SP";
                // Newtonsoft writes a DataTable as a JSON array with one object per row, keyed by
                // column name. For example, two rows with a ContractID column of 1 and 2 become
                // [{"ContractID":1},{"ContractID":2}], and an empty table becomes [].
                comm.Parameters.Add(new MySqlParameter("@contractmaster", JsonConvert.SerializeObject(dt)));
                DataTable resultdata = new DataTable();
                using (var adapter = new MySqlDataAdapter(comm))
                {
                    // Fill finds the transaction's connection already open, so it leaves it open
                    // and the caller can keep using tran after this returns.
                    adapter.Fill(resultdata);
                }
                con.Close();
                return resultdata;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Mirror of createContract that calls UpdateContract_SP with the same single JSON
        /// parameter and returns the procedure's result rows. It runs inside the caller's
        /// transaction, which the caller commits or rolls back.
        /// </summary>
        public static DataTable updateContract(MySqlTransaction tran, DataTable dt)
        {
            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "UpdateContract_SP";
                comm.Parameters.Add(new MySqlParameter("@contractmaster", JsonConvert.SerializeObject(dt)));
                DataTable resultdata = new DataTable();
                using (var adapter = new MySqlDataAdapter(comm))
                {
                    adapter.Fill(resultdata);
                }
                con.Close();
                return resultdata;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Adds contract products and additional-payment rows in one CreateContractProducts_SP call
        /// inside the caller's transaction, each table as its own JSON array. Unlike
        /// insertcontractdetailsDAL, an empty additional-payment table is sent as [] and not as
        /// NULL.
        /// </summary>
        public static int addPPAToContract(MySqlTransaction tran, DataTable dtcontractproducts, DataTable dtadditionalpayment)
        {
            int result = 0;
            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "CreateContractProducts_SP";
                comm.Parameters.Add(new MySqlParameter("p_InsertContractProducts", JsonConvert.SerializeObject(dtcontractproducts)));
                comm.Parameters.Add(new MySqlParameter("p_contractadditionalpayment_type", JsonConvert.SerializeObject(dtadditionalpayment)));
                // The result is the affected-row count the driver reports for the procedure call,
                // not an identifier of any created row.
                result = comm.ExecuteNonQuery();
                con.Close();
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Passes the contract master table as JSON to Proc_insertcontractMaster inside the
        /// caller's transaction and returns the affected-row count the driver reports.
        /// </summary>
        public static int insertcontractmasterDAL(MySqlTransaction tran, DataTable dt)
        {
            int result = 0;
            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "Proc_insertcontractMaster";
                comm.Parameters.Add(new MySqlParameter("@insertContractmaster", JsonConvert.SerializeObject(dt)));
                result = comm.ExecuteNonQuery();
                con.Close();
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Update counterpart of insertcontractmasterDAL: the same JSON-in-transaction pattern
        /// against Proc_UpdateContractmaster, returning the affected-row count.
        /// </summary>
        public static int updatecontractmasterDAL(MySqlTransaction tran, DataTable updatedt)
        {
            int result = 0;
            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "Proc_UpdateContractmaster";
                comm.Parameters.Add(new MySqlParameter("@UpdateContractmaster", JsonConvert.SerializeObject(updatedt)));
                result = comm.ExecuteNonQuery();
                con.Close();
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Read-only lookup on the read connection. The using block disposes the connection once
        /// SqlHelper has returned the filled DataSet.
        /// </summary>
        public static DataSet getmembertokedetailsDAL(MySqlParameter[] param)
        {

            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_GETMEMBERFORRENWAL, param);
        }

        /// <summary>
        /// Writes one additional-payment master record plus its child rows in the caller's
        /// transaction. Every scalar value, including amounts and the created date, is passed as a
        /// string, so conversion and validation happen in the procedure. It differs from
        /// insertaddpaymstDAL only in the procedure name and the extra p_bpap_id parameter.
        /// </summary>
        public static int updateaddpaymstDAL(MySqlTransaction tran, String companyid, String tenantid, String bpap_name, string bpap_status, string bpap_comp_type, string comp_def_amt, string group, string compulsory, string numberoftimes, string Serviceowner, string tallymap, string pickcolor, string pickicon, string bpap_Level, string createdby, string createdDate, string multiplicity, string nonmember_compamt, string bpap_id, DataTable dt_SC_addpaymst)
        {
            int retval = 0;
            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "proc_update_addpaymaster_centralize";
                comm.Parameters.Add(new MySqlParameter("p_companyid", companyid));
                comm.Parameters.Add(new MySqlParameter("p_tenantid", tenantid));
                comm.Parameters.Add(new MySqlParameter("p_bpap_name", bpap_name));
                comm.Parameters.Add(new MySqlParameter("p_bpap_status", bpap_status));
                comm.Parameters.Add(new MySqlParameter("p_bpap_comp_type", bpap_comp_type));
                comm.Parameters.Add(new MySqlParameter("p_comp_def_amt", comp_def_amt));
                comm.Parameters.Add(new MySqlParameter("p_group", group));
                comm.Parameters.Add(new MySqlParameter("p_compulsory", compulsory));
                comm.Parameters.Add(new MySqlParameter("p_numberoftimes", numberoftimes));
                comm.Parameters.Add(new MySqlParameter("p_Serviceowner", Serviceowner));
                comm.Parameters.Add(new MySqlParameter("p_tallymap", tallymap));
                comm.Parameters.Add(new MySqlParameter("p_pickcolor", pickcolor));
                comm.Parameters.Add(new MySqlParameter("p_pickicon", pickicon));
                comm.Parameters.Add(new MySqlParameter("p_bpap_Level", bpap_Level));
                comm.Parameters.Add(new MySqlParameter("p_createdby", createdby));
                comm.Parameters.Add(new MySqlParameter("p_createdDate", createdDate));
                comm.Parameters.Add(new MySqlParameter("p_multiplicity", multiplicity));
                comm.Parameters.Add(new MySqlParameter("p_nonmember_compamt", nonmember_compamt));
                comm.Parameters.Add(new MySqlParameter("p_bpap_id", bpap_id));
                // The child table travels as a JSON array, so an empty table sends [] rather than
                // NULL.
                comm.Parameters.Add(new MySqlParameter("p_dt_SC_addpaymst", JsonConvert.SerializeObject(dt_SC_addpaymst)));
                retval = comm.ExecuteNonQuery();
                con.Close();
                return retval;
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Insert counterpart of updateaddpaymstDAL with the same string-typed parameters minus
        /// p_bpap_id, run in the caller's transaction and returning the affected-row count the
        /// driver reports.
        /// </summary>
        public static int insertaddpaymstDAL(MySqlTransaction tran, String companyid, String tenantid, String bpap_name, string bpap_status, string bpap_comp_type, string comp_def_amt, string group, string compulsory, string numberoftimes, string Serviceowner, string tallymap, string pickcolor, string pickicon, string bpap_Level, string createdby, string createdDate, string multiplicity, string nonmember_compamt, DataTable dt_SC_addpaymst)
        {
            int retval = 0;
            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "proc_insert_addpaymaster_centralize";
                comm.Parameters.Add(new MySqlParameter("p_companyid", companyid));
                comm.Parameters.Add(new MySqlParameter("p_tenantid", tenantid));
                comm.Parameters.Add(new MySqlParameter("p_bpap_name", bpap_name));
                comm.Parameters.Add(new MySqlParameter("p_bpap_status", bpap_status));
                comm.Parameters.Add(new MySqlParameter("p_bpap_comp_type", bpap_comp_type));
                comm.Parameters.Add(new MySqlParameter("p_comp_def_amt", comp_def_amt));
                comm.Parameters.Add(new MySqlParameter("p_group", group));
                comm.Parameters.Add(new MySqlParameter("p_compulsory", compulsory));
                comm.Parameters.Add(new MySqlParameter("p_numberoftimes", numberoftimes));
                comm.Parameters.Add(new MySqlParameter("p_Serviceowner", Serviceowner));
                comm.Parameters.Add(new MySqlParameter("p_tallymap", tallymap));
                comm.Parameters.Add(new MySqlParameter("p_pickcolor", pickcolor));
                comm.Parameters.Add(new MySqlParameter("p_pickicon", pickicon));
                comm.Parameters.Add(new MySqlParameter("p_bpap_Level", bpap_Level));
                comm.Parameters.Add(new MySqlParameter("p_createdby", createdby));
                comm.Parameters.Add(new MySqlParameter("p_createdDate", createdDate));
                comm.Parameters.Add(new MySqlParameter("p_multiplicity", multiplicity));
                comm.Parameters.Add(new MySqlParameter("p_nonmember_compamt", nonmember_compamt));
                comm.Parameters.Add(new MySqlParameter("p_dt_SC_addpaymst", JsonConvert.SerializeObject(dt_SC_addpaymst)));
                retval = comm.ExecuteNonQuery();
                con.Close();
                return retval;
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Creates an incentive plan in the caller's transaction and returns the first column of
        /// the first row the procedure selects. Dates and status go over as strings. The
        /// eligibility table goes over as JSON.
        /// </summary>
        public static int insertsalescomdataDAL(MySqlTransaction tran, String _tenantid, string _startdate, string _enddate, string _planname, string _status, string _createdby, string _createdDate, string _commissionon, DataTable dt_SC_incentiveplan)
        {
            int retval = 0;
            try
            {
                string JSONresult = JsonConvert.SerializeObject(dt_SC_incentiveplan);

                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "proc_insert_incentiveplan";
                comm.Parameters.Add(new MySqlParameter("p_tenantid", _tenantid));
                comm.Parameters.Add(new MySqlParameter("p_startdate", _startdate));
                comm.Parameters.Add(new MySqlParameter("p_enddate", _enddate));
                comm.Parameters.Add(new MySqlParameter("p_planname", _planname));
                comm.Parameters.Add(new MySqlParameter("p_status", _status));
                comm.Parameters.Add(new MySqlParameter("p_createdby", _createdby));
                comm.Parameters.Add(new MySqlParameter("p_createdDate", _createdDate));
                comm.Parameters.Add(new MySqlParameter("p_commissionon", _commissionon));
                comm.Parameters.Add(new MySqlParameter("p_dt_incpln_eli", JSONresult));
                // ExecuteScalar gives null when the procedure returns no rows, which
                // Convert.ToInt32 turns into 0. A DBNull or non-numeric value throws instead.
                retval = Convert.ToInt32(comm.ExecuteScalar());
                con.Close();
                return retval;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Creates a contract with its products and optional additional payments in one
        /// InsertContractMaster_sp call in the caller's transaction. It returns the scalar the
        /// procedure selects, converted to int.
        /// </summary>
        public static int insertcontractdetailsDAL(MySqlTransaction tran, DataTable dtcontractmaster, DataTable dtcontractproducts, DataTable dtadditionalpayment, int tenantid)
        {
            int retval = 0;
            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "InsertContractMaster_sp";
                comm.Parameters.Add(new MySqlParameter("p_insertContractmaster", JsonConvert.SerializeObject(dtcontractmaster)));
                comm.Parameters.Add(new MySqlParameter("p_InsertContractProducts", JsonConvert.SerializeObject(dtcontractproducts)));

                // An empty additional-payment table is sent as SQL NULL instead of the JSON text
                // []. For example, zero rows give NULL, while one row gives a one-element JSON
                // array. A null table throws NullReferenceException here.
                if (dtadditionalpayment.Rows.Count != 0)
                {
                    comm.Parameters.Add(new MySqlParameter("p_contractadditionalpayment_type", JsonConvert.SerializeObject(dtadditionalpayment)));
                }
                else
                {
                    comm.Parameters.Add(new MySqlParameter("p_contractadditionalpayment_type", DBNull.Value));
                }
                comm.Parameters.Add(new MySqlParameter("p_tenantid", tenantid));
                // As with the other scalar calls, no result row yields 0 and a DBNull first column
                // throws InvalidCastException.
                retval = Convert.ToInt32(comm.ExecuteScalar());
                con.Close();
                return retval;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs the contract-plan mapping procedure through SqlHelper on the caller's transaction
        /// and returns its reported row count.
        /// </summary>
        public static int insertcontractmappingdetailswithplanDAL(MySqlTransaction tran, MySqlParameter[] param)
        {
            try
            {
                return SqlHelper.ExecuteNonQuery(tran, S_PROC_InsertContractMappingWithPlan_sp, param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Update twin of insertcontractdetailsDAL. It calls UpdateContractMaster_sp with
        /// p_UpdateContractMaster and p_UpdateContractProducts and uses the same NULL-when-empty
        /// rule for additional payments.
        /// </summary>
        public static int updatecontractdetailsDAL(MySqlTransaction tran, DataTable dtcontractmaster, DataTable dtcontractproducts, DataTable dtadditionalpayment, int tenantid)
        {
            int retval = 0;
            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "UpdateContractMaster_sp";
                comm.Parameters.Add(new MySqlParameter("p_UpdateContractMaster", JsonConvert.SerializeObject(dtcontractmaster)));
                comm.Parameters.Add(new MySqlParameter("p_UpdateContractProducts", JsonConvert.SerializeObject(dtcontractproducts)));

                if (dtadditionalpayment.Rows.Count != 0)
                {
                    comm.Parameters.Add(new MySqlParameter("p_contractadditionalpayment_type", JsonConvert.SerializeObject(dtadditionalpayment)));
                }
                else
                {
                    comm.Parameters.Add(new MySqlParameter("p_contractadditionalpayment_type", DBNull.Value));
                }
                comm.Parameters.Add(new MySqlParameter("p_tenantid", tenantid));
                retval = Convert.ToInt32(comm.ExecuteScalar());
                con.Close();
                return retval;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes only the additional-payment rows for one contract and tenant in the caller's
        /// transaction. Here an empty table is sent as [] and not as NULL, unlike
        /// insertcontractdetailsDAL and updatecontractdetailsDAL.
        /// </summary>
        public static int updatecontractadditionalpaymentDAL(MySqlTransaction tran, DataTable dt_additionalpayment, int tenantid, int ContractID)
        {
            int result = 0;
            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "Proc_ContractAdditionalPayment_Insert";
                comm.Parameters.Add(new MySqlParameter("p_contractadditionalpayment_type", JsonConvert.SerializeObject(dt_additionalpayment)));
                comm.Parameters.Add(new MySqlParameter("p_tenantid", tenantid));
                comm.Parameters.Add(new MySqlParameter("p_ContractID", ContractID));
                result = comm.ExecuteNonQuery();
                con.Close();
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the contract master through GetConnection rather than the read connection used by
        /// most lookups in this class. The using block disposes it once the DataSet is returned.
        /// </summary>
        public static DataSet getcontractmasterDAL(MySqlParameter[] param)
        {

            using (MySqlConnection conn = DataProvider.GetConnection())
                return SqlHelper.ExecuteDataset(conn, S_GETCONTRACTMASTER, param);
        }

        /// <summary>
        /// Reads renewal contract masters, also through GetConnection instead of
        /// GetConnection_Read.
        /// </summary>
        public static DataSet getrenewalcontractmastersDAL(MySqlParameter[] param)
        {

            using (MySqlConnection conn = DataProvider.GetConnection())
                return SqlHelper.ExecuteDataset(conn, S_GETRENEWALCONTRACTMASTERS, param);
        }

        /// <summary>
        /// Applies renewal results in the caller's transaction, tagged with tenant, update time,
        /// user, token and success status, and returns the affected-row count.
        /// updateRenwalData_GetUpdatedData runs the same procedure with the same parameters but
        /// returns its rows instead.
        /// </summary>
        public static int updateRenwalDataDAL(MySqlTransaction tran, DataTable updatedt, int Tenantid, DateTime UpdateDate, int updatedby, String TokeinId, String Successresponse)
        {
            int result = 0;
            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "PROC_UpdatecontractRenwalData";
                comm.Parameters.Add(new MySqlParameter("@UpdateRenwalContractData", JsonConvert.SerializeObject(updatedt)));
                comm.Parameters.Add(new MySqlParameter("@Tenantid", Tenantid));
                comm.Parameters.Add(new MySqlParameter("@UpdatedDate", UpdateDate));
                comm.Parameters.Add(new MySqlParameter("@Updatedby", updatedby));
                comm.Parameters.Add(new MySqlParameter("@tokenId", TokeinId));
                comm.Parameters.Add(new MySqlParameter("@Successresponsestatus", Successresponse));
                result = comm.ExecuteNonQuery();
                con.Close();
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same call as updateRenwalDataDAL, but it keeps the first result set the procedure
        /// selects, so callers can see the updated rows without a second query. Fill leaves the
        /// open transaction connection open.
        /// </summary>
        public static DataTable updateRenwalData_GetUpdatedData(MySqlTransaction tran, DataTable updatedt, int Tenantid, DateTime UpdateDate, int updatedby, String TokeinId, String Successresponse)
        {
            DataTable table = new DataTable();
            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "PROC_UpdatecontractRenwalData";
                comm.Parameters.Add(new MySqlParameter("@UpdateRenwalContractData", JsonConvert.SerializeObject(updatedt)));
                comm.Parameters.Add(new MySqlParameter("@Tenantid", Tenantid));
                comm.Parameters.Add(new MySqlParameter("@UpdatedDate", UpdateDate));
                comm.Parameters.Add(new MySqlParameter("@Updatedby", updatedby));
                comm.Parameters.Add(new MySqlParameter("@tokenId", TokeinId));
                comm.Parameters.Add(new MySqlParameter("@Successresponsestatus", Successresponse));
                MySqlDataAdapter dataAdptr = new MySqlDataAdapter(comm);
                dataAdptr.Fill(table);
                con.Close();
                return table;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region RCC Auto Debit Methods

        /// <summary>
        /// Method to Execute the SP and Insert the Details.
        /// </summary>
        /// <param name="param">Array of Parameter Object</param>
        /// <returns>Int</returns>
        public static int InsertRccRecordsFieldDAL(MySqlParameter[] param)
        {
            // Inserts the downloaded auto-debit records on a fresh write connection, outside any
            // transaction, and returns the procedure's first scalar as an int; no row gives 0.
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return Convert.ToInt32(SqlHelper.ExecuteScalar(conn, S_INSERTRCCDOWNLOADEDDATA, param));
            }
        }

        /// <summary>
        /// Method to Execute the SP
        /// </summary>
        /// <param name="param">Array of Parameter Object</param>
        /// <returns>Dataset</returns>
        public static DataSet getuserDetailsforotpDAL(MySqlParameter[] param)
        {
            // If ExecuteDataset throws, ds is still the empty DataSet created here, since the
            // assignment never completed. It is disposed, and the bare throw keeps the original
            // stack trace.
            DataSet ds = new DataSet();
            try
            {
                using (MySqlConnection conn = DataProvider.GetConnection_Read())
                    ds = SqlHelper.ExecuteDataset(conn, S_PROC_GETRCCOTPDETAILS, param);
            }
            catch (Exception)
            {

                ds.Dispose();
                throw;
            }
            return ds;
        }

        /// <summary>
        /// Method to Execute the SP to validate OTP.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable validateotpDAL(MySqlParameter[] param)
        {
            // Only the first result set is returned. If the procedure selects nothing, Tables[0]
            // throws IndexOutOfRangeException, which the catch passes on after disposing the empty
            // table.
            DataTable dt = new DataTable();
            try
            {
                using (MySqlConnection conn = DataProvider.GetConnection_Read())
                    dt = SqlHelper.ExecuteDataset(conn, S_PROC_VALIDATEOTPRCC, param).Tables[0];
            }
            catch (Exception)
            {
                dt.Dispose();
                throw;
            }
            return dt;
        }

        #endregion

        #region BankFile Methods.
        /// <summary>
        /// Method to Execute the SP to get the bank file collection details.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable getbankfilepDAL(MySqlParameter[] param)
        {
            // Same procedure as bankfileDAL, but the caller supplies the parameter array and the
            // query runs on the read connection. Only the first result set is returned.
            DataTable dt = new DataTable();
            try
            {
                MySqlConnection conn = DataProvider.GetConnection_Read();
                dt = SqlHelper.ExecuteDataset(conn, S_PROC_getBankFilecollectiondetails, param).Tables[0];
            }
            catch (Exception)
            {
                dt.Dispose();
                throw;
            }
            return dt;
        }

        /// <summary>
        /// Method to execute S.P to verify the Recurring data which is needed to store the data.
        /// </summary>
        /// <param name="dt">DataTable Object</param>
        /// <returns>DataSet</returns>
        public static DataSet VerifyRecurringuploaddataDAL(DataTable dt)
        {
            // Runs the bank-file verification procedure with the upload table as one JSON
            // parameter and no transaction. The connection is never opened here: DataAdapter.Fill
            // opens a closed connection itself and closes it again afterwards. Each result set
            // becomes one table in the returned DataSet.
            DataSet resultDataSet = new DataSet();
            try
            {
                MySqlCommand comm = new MySqlCommand();
                comm.Connection = DataProvider.GetConnection();
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "PROC_VerifyBankfileuploadData";
                comm.Parameters.Add(new MySqlParameter("@verifyBankfileuploadData_Type", JsonConvert.SerializeObject(dt)));
                MySqlDataAdapter objAdapter = new MySqlDataAdapter();
                objAdapter.SelectCommand = comm;
                objAdapter.Fill(resultDataSet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
            return resultDataSet;
        }

        /// <summary>
        /// Method to execute the SP.
        /// </summary>
        /// <param name="param">Array of Parameter Object</param>
        /// <returns>Int</returns>
        public static int LogRecurringotpbysendgridDAL(MySqlParameter[] param)
        {
            // Logs an OTP send on a fresh write connection and returns the row count SqlHelper
            // reports.
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(conn, S_PROC_LOGRECURRINGOTPBYSENDGRID, param));
            }
        }
        #endregion

        #region StoreDownloadedData method
        /// <summary>
        /// Method to Store the Records.
        /// </summary>
        /// <returns>If 1 Stored Data Else Something went wrong</returns>
        public static int StoreDownloadedDataDAL(DataTable dt)
        {
            // Stores a downloaded bank file in a transaction this method creates and owns, unlike
            // the methods above that take the caller's. The whole table goes to
            // Proc_StoreDownloadedBankfile as one JSON parameter.
            int retval = 0;
            string JSONresult = "";
            MySqlTransaction tran = null;
            // The transaction is obtained before the try, so a failure here reaches the caller
            // directly and the finally block never runs.
            tran = DataProvider.GetTransaction();
            try
            {
                JSONresult = JsonConvert.SerializeObject(dt);
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = "Proc_StoreDownloadedBankfile";
                MySqlParameter param = new MySqlParameter("p_StoreBankfiledownloadedData", JSONresult);
                comm.Parameters.Add(param);
                retval = comm.ExecuteNonQuery();
                con.Close();
                // The commit depends on the affected-row count. For example, a count of 0 means
                // the method returns 0 without committing, while 3 means it commits and returns 3.
                if (retval > 0)
                {
                    tran.Commit();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs after success and failure alike, so the transaction is disposed and its
                // connection closed whether or not the commit happened.
                if (tran != null)
                {
                    tran.Dispose();
                    tran.Connection.Close();
                }
            }
            return retval;
        }
        #endregion

        #region GetBankFileDetails

        public static DataSet DALGetBankFileDetails(MySqlParameter[] param)
        {
            // Reads the bank file settings on the read connection and returns all of the
            // procedure's result sets.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETBANKFILESETTINGDETAILS, param);
        }

        #endregion

        #region verifydownloaddatabefore

        public static DataSet DALveriystoredownloaddata(MySqlParameter[] param)
        {
            // Runs the pre-storage check for downloaded data on the read connection and returns
            // every result set, leaving the caller to interpret the outcome.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_PROC_VERIFYDOWNLOADDATABEFORESTORING, param);
        }

        #endregion

        #region GetResponseCode_TenantWise
        /// <summary>
        /// Method to get the Response Code
        /// </summary>
        public static DataTable DAL_GetResponseCode(MySqlParameter[] param)
        {
            // Returns only the first result set of the tenant-wise response codes.
            // IndexOutOfRangeException is thrown if the procedure returns none.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETRESPONSECODE_TENANTWISE, param).Tables[0];
        }
        #endregion


        #region VerifyTokenUpload
        public static DataSet DALVerifyuploadTokenSet(MySqlParameter[] param)
        {
            // Checks an upload token on the read connection and returns the full DataSet for the
            // caller to inspect.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_PROC_VERIFYUPLOADTOKEN, param);
        }
        #endregion

        /// <summary>
        /// When a transaction is given, the card-mapping update joins it. Otherwise it runs alone
        /// on a new write connection disposed by the using block. Either way the row count
        /// SqlHelper reports is returned.
        /// </summary>
        public static int UpdateCardmappingwithcontractDAL(MySqlTransaction tran, MySqlParameter[] param)
        {
            if (tran != null)
                return SqlHelper.ExecuteNonQuery(tran, S_PROC_CONTRACTCARDMAPPING, param);
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, S_PROC_CONTRACTCARDMAPPING, param);
            }
        }

        public static int StorefinalDownloadDataDLL(DataTable dt, DateTime InstallmentDate, DateTime createddate, int Createdby)
        {
            return 0;
        }

        public static int StoreSABankFileHistory(DataTable dt)
        {
            int retval = 0;
            MySqlCommand comm = new MySqlCommand();
            MySqlConnection con = null;
            MySqlTransaction tran = DataProvider.GetTransaction();
            con = DataProvider.GetConnection();
            con.Open();
            comm.Transaction = tran;
            comm.Connection = tran.Connection;
            comm.CommandType = CommandType.StoredProcedure;
            comm.CommandText = "Proc_Insert_SAbankfilehistory_type";
            MySqlParameter param = null;
            param = new MySqlParameter("@bankfilehistory", dt);
            con.Close();
            tran.Dispose();
            tran.Connection.Close();
            return retval;
        }

        /// <summary>
        /// Returns the first result set of the member contract details procedure from the read
        /// connection.
        /// </summary>
        public static DataTable getMemberContractDetailsDAL(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_GETMEMBERCONTRACTDETAILS_SP, param).Tables[0];
        }

        /// <summary>
        /// Returns the first result set of the recurring payment status procedure for a contract.
        /// </summary>
        public static DataTable getMemberContractPaymentDetailsDAL(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_GETCONTRACTPAYMENTRECURRINGSTATUS, param).Tables[0];
        }
        /// <summary>
        /// Get Future Advance And freeze Contracts
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataSet GetFutureAdvanceFreeFreezebeforecancelDAL(MySqlParameter[] param)
        {
            // Returns every result set of the future freeze, advance and defaulter check, run on
            // the read connection.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETFUTUREFREEZEADVANCEANDDEFAULTER, param);
        }
        /// <summary>
        /// To check requesting cancel is valid or not
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public  DataTable validatecancelrequestDAL(MySqlParameter[] param)
        {
            // Instance method that returns the first result set of the cancel-request validation,
            // so it needs an object of this class.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_PROC_VALIDATECANCELREQUEST, param).Tables[0];
        }
        /// <summary>
        /// To get MemberDetails ContractDetails
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public  DataSet GetMembercontractDetailsDAL(MySqlParameter[] param)
        {
            // Returns all result sets of the member and contract lookup used in the cancel flow.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETMEMBERCONTRACTCONTRACT, param);
        }
        /// <summary>
        /// To Insert the Cancel request
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public  int RequestforcancelcontractDAL(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Records a cancel request in the caller's transaction when one is passed, otherwise
            // on its own connection. It returns the procedure's scalar as an int, with 0 when no
            // row comes back.
            if (tran != null)
                return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PROC_REQUESTCANCELCONTRACT, param));
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return Convert.ToInt32(SqlHelper.ExecuteScalar(conn, S_PROC_REQUESTCANCELCONTRACT, param));
            }
        }
        /// <summary>
        /// to get period
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public  DataSet getPeriodforActivationcontractDAL(MySqlParameter[] param)
        {
            // Loads the activation period data. On failure the still-empty DataSet is disposed
            // before the exception is passed on.
            DataSet ds = new DataSet();
            try
            {
                using (MySqlConnection conn = DataProvider.GetConnection_Read())
                    ds = SqlHelper.ExecuteDataset(conn, S_PROC_GETPERIODFORCONTRACTACTIVATION, param);
            }
            catch (Exception ex)
            {
                ds.Dispose();
                throw ex;
            }
            return ds;
        }
        /// <summary>
        /// to get amount
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public  DataTable GetdepositamounttochargeDAL(MySqlParameter[] param)
        {
            // Returns the first result set holding the deposit amount to charge.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETDEPOSITAMOUNTTOCHARGE, param).Tables[0];
        }
        /// <summary>
        /// to check cancel request is adjusted or not
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public  DataTable ValidateCancelrequestisadjustedwithdepositDAL(MySqlParameter[] param)
        {
            // Returns the first result set of the check on whether a cancel request was settled
            // against the deposit.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_PROC_VALIDATEDEPOSITISADJUSTED, param).Tables[0];
        }
        /// <summary>
        /// to cancel cancellation request
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public  int CancelContractCancelrequestDAL(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Withdraws a cancellation request, inside the caller's transaction if one is given or
            // on a fresh connection if not, and returns the reported row count.
            if (tran != null)
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(tran, S_PROC_CANCELCONTRACTCANCELLATIONREQUEST, param));
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(conn, S_PROC_CANCELCONTRACTCANCELLATIONREQUEST, param));
            }
        }
        /// <summary>
        /// To activate the contract calls the SP
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public  int ReactivateContractDAL(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Calls the activate-contract procedure with the same transaction-or-own-connection
            // choice as the cancel methods. It returns its scalar result, where no row gives 0.
            if (tran != null)
                return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PROC_ACTIVATECONTRACT, param));
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return Convert.ToInt32(SqlHelper.ExecuteScalar(conn, S_PROC_ACTIVATECONTRACT, param));
            }
        }
        /// <summary>
        /// To Get the TEnantid
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public  DataTable GetContractTenantidDAL(MySqlParameter[] param)
        {
            // Returns the first result set of the contract-to-tenant lookup.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETCONTRACTTENANTID, param).Tables[0];
        }
        /// <summary>
        /// To get the cancelled request
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public  DataSet GetcancelrequestedcontractDAL(MySqlParameter[] param)
        {
            // Uses the SqlHelper overload that takes an explicit CommandType and returns every
            // result set of the cancel-request lookup.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, CommandType.StoredProcedure, S_PROC_GETCONTRACTCANCELREQUEST, param);
        }

        public  int CancelledcontractDAL(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Marks a contract cancelled inside the caller's transaction when given, otherwise on
            // a new write connection, and returns the reported row count.
            if (tran != null)
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(tran, CommandType.StoredProcedure, S_PROC_CANCELLEDCONTRACT, param));
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, S_PROC_CANCELLEDCONTRACT, param));
            }
        }

        public  int UpdatecontractAdjustmentDAL(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Unlike its neighbours, this has no fallback connection, so it only runs inside a
            // transaction the caller supplies.
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(tran, CommandType.StoredProcedure, S_PROC_UPDATECONTRACTADJUSTDEPOSITBILLID, param));
        }

        public  DataTable GetTerminationsettinoftenantDLL()
        {
            // Takes no parameters: the procedure is called bare, and the first result set holds
            // the termination settings for tenants.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_GETCONTRACTTERMINATIONPERIODFORTENANT).Tables[0];
        }

        public DataTable GetMemberForTerminationdll(MySqlParameter[] param)
        {
            // Returns the first result set listing recurring members with pending payments, the
            // input for the termination step below.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETRECURRINGMEMBERS_PENDINGPAYMENTS, param).Tables[0];
        }

        public  int TerminatecontractDAL(MySqlTransaction tran, MySqlParameter[] param)
        {
            // Terminates contracts inside the caller's transaction when given, otherwise on a
            // fresh write connection, and returns the reported row count.
            if (tran != null)
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(tran, CommandType.StoredProcedure, S_PROC_TERMINATIONOFCONTRACT, param));
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, S_PROC_TERMINATIONOFCONTRACT, param));
            }
        }

        public DataSet GetCancelandreactivateDLL(MySqlParameter[] param)
        {
            // Returns every result set of the cancel-and-reactivate lookup from the read
            // connection.
            using (MySqlConnection conn = DataProvider.GetConnection_Read())
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETCANCELACTIVATECONTRACT, param);
        }

        /// <summary>
        /// Updates the final process date inside the caller's transaction and returns the reported
        /// row count. A null tran throws NullReferenceException when its connection is read, so a
        /// transaction is required.
        /// </summary>
        public int UpdatefinalprocessDAL(MySqlTransaction tran, MySqlParameter[] param)
        {
            int retval = 0;

            try
            {
                MySqlCommand comm = new MySqlCommand();
                MySqlConnection con = null;
                con = DataProvider.GetConnection();
                con.Open();
                comm.Transaction = tran;
                comm.Connection = tran.Connection;
                // A 240-second timeout gives the procedure up to four minutes before the driver
                // aborts the command.
                comm.CommandTimeout = 240;
                comm.CommandType = CommandType.StoredProcedure;
                comm.CommandText = S_PROC_UPDATEFINALPROCESSDATE;
                // Adds the caller's parameters in array order. A null array throws
                // NullReferenceException when its Length is read, and an empty array calls the
                // procedure with no arguments.
                for (int i = 0; i < param.Length; i++)
                {
                    comm.Parameters.Add(param[i]);
                }
                retval = comm.ExecuteNonQuery();
                con.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return retval;
        }
    }
}
