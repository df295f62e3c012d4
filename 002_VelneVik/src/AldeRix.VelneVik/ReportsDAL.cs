/*
 * Runs the application's report stored procedures on MySQL and returns their results as DataSets,
 * DataTables, a data reader or an affected-row count. Each public method is static. It takes the
 * caller's MySqlParameter array and pairs it with one procedure name held in a private constant,
 * so the procedure decides which tables and columns come back. Most reads go through
 * GetReadReplicaConnection_or_Connection, two lookups use its _menu variant, and the three calls
 * that write use GetConnection; these getters are not defined in this class, so they come from the
 * DataProvider base. Most calls delegate to SqlHelper, but three build a MySqlDataAdapter
 * themselves to set a command timeout. The class keeps no state between calls, so its methods can
 * be called in any order.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace AldeRix.VelneVik
{
    /// <summary>
    /// Summary description for ReportsDAL    
    /// Datetime: 16-Jul-2020
    /// Modified_Datetime: 31-Jul-2020
    /// Scope: Common methods for Reports
    /// </summary>
    public class ReportsDAL : DataProvider
    {
        /// <summary>
        /// Each constant is the exact stored procedure name sent as command text, so renaming a
        /// procedure in the database means changing only its constant here.
        /// </summary>
        private const string S_PROC_EXPORT_TOEXCEL_RIGHTS_BYCENTER = "Proc_Export_ToExcel_Rights_ByCenter";
        //Summery Report
        private const string S_PROC_SUMMERYREPORT = "proc_SummeryReport";
        //Summery Report Testing
        private const string S_PROC_SUMMERYREPORT_FIRST = "proc_SummeryReport_First";
        /// <summary>
        /// The First and Scroll procedures are not run through SqlHelper;
        /// SummeryReport_GetAll_First and SummeryReport_GetAll_Scroll build their own adapter so
        /// they can apply a 60 second command timeout.
        /// </summary>
        private const string S_PROC_SUMMERYREPORT_SCROLL = "proc_SummeryReport_Scroll";
        //Summery Report MPWD
        private const string S_PROC_SUMMERYREPORT_MPWD = "proc_SummeryReport_MPWD";
        //Client Date Base Report
        private const string S_PROC_CLIENTDATABASEREPORT_NEW = "Proc_ClientDatabaseReport_New_Dynamic";
        /// <summary>
        /// Used by ClientDatabaseReportData_Export; the on-screen report uses the constant above,
        /// so the export and display versions are separate procedures.
        /// </summary>
        private const string S_PROC_CLIENTDATABASEREPORT_NEW_Export = "Proc_ClientDatabaseReport_New_Dynamic_Export";
        /// <summary>
        /// Run by OptionalParam_Insert through ExecuteNonQuery on GetConnection, unlike the report
        /// reads around it.
        /// </summary>
        private const string S_PROC_OPTIONALPARAM_INSERT = "Proc_OptionalParam_Insert";
        /// <summary>
        /// Read by Get_DataByAccountManager through the replica-or-primary getter.
        /// </summary>
        private const string S_PROC_ACCOUNTMANAGER_WISEDATA = "proc_accountmanager_wisedata";


        //Client Database No Filter Condition        
        private const string S_PROC_CLIENTDATABASEREPORT_NEW_NOFILTER = "Proc_ClientDatabaseReport_New_NoFilter";
        /// <summary>
        /// Used by ClientDatabaseReportData_NoFilter_Export, the export partner of the no-filter
        /// procedure above.
        /// </summary>
        private const string S_PROC_CLIENTDATABASEREPORT_NEW_NOFILTER_Export = "proc_ClientDatabaseReport_New_NoFilter_Export";

        //Class Commision Report
        private const string S_PROC_CLASSCOMMISIONREPORT = "proc_classcommisionreport_New";
        /// <summary>
        /// Used by GetClassCommission_export, which keeps only the first result set of this
        /// procedure.
        /// </summary>
        private const string S_PROC_CLASSCOMMISIONREPORT_EXPORT = "proc_classcommisionreport_New_Export";
        /// <summary>
        /// This constant and the next are run through GetReadReplicaConnection_or_Connection_menu
        /// rather than the getter the other reports use.
        /// </summary>
        private const string S_PROC_GetPageAccessTemplates = "proc_GetPageAccessTemplates";
        private const string S_PROC_GetActiveCompanyUsersTenantWise = "proc_GetActiveCompanyUsersTenantWise";
        /// <summary>
        /// Although its name contains Insert, Save_EmailQueue runs this procedure through
        /// ExecuteDataset on GetConnection, so any rows it selects come back to the caller as
        /// tables.
        /// </summary>
        private const string S_EligibleMemberForCampaignRequest_Insert_EmailQueue = "proc_EligibleMemberForCampaignRequest_Insert_EmailQueue";
        //Commision Report
        private const string s_proc_proc_classappointment_commission_calculation = "proc_ClassAppointment_Commission_Calculation";
        //Commision Report
        private const string s_proc_proc_appointment_commission_calculation = "proc_Appointment_Commission_Calculation";
        //CenterwiseProductSalesReport
        private const string S_PROC_CENTERWISEPRODUCTSALES_REPORT = "proc_centerwiseProductsales_report";
        //MMC - Monthwise Client Count Analysis Report 
        private const string S_PROC_MMC_DATA_ANALYSIS = "PROC_MMC_DATA_ANALYSIS ";
        //MonthWiseData Report
        private const string S_PROC_MONTHWISE_DATA = "Proc_Monthwise_Data";
        //CenterWiseData Report
        private const string S_PROC_CENTERWISE_DATA = "Proc_Centerwise_Data";

        //MonthWiseData With Collection Report
        private const string S_PROC_MONTHWISE_COLLECTION_DATA = "Proc_Monthwise_Collection_DATA";
        //CenterWiseData With Collection Report
        private const string S_PROC_CENTERWISE_COLLECTION_DATA = "Proc_Centerwise_Collection_Data";
        //ClassFillDropDown
        private const string S_PROC_GETDATADROPDOWN_SP = "GETDATADROPDOWN_SP";
        //ClassAttendanceReport
        private const string S_PROC_CLASSATTENDANCEREPORT_SP = "ClassAttendenceReport_Sp";
        //ClassAttendanceReport_DropDown
        private const string S_PROC_CLASSATTENDANCEREPORT_DROPDOWN_SP = "CLASSATTENDANCEREPORT_DROPDOWN_SP";
        //ClassTurnOutReport
        private const string S_PROC_PROC_CLASSTURNOUT_REPORT = "Proc_ClassTurnOut_Report";
        //FillDropDownR&R
        private const string S_PROC_GETFILTERFORTYPEANDADDITIONALPAYMENT = "getFilterForTypeAndAdditionalPayment";
        //ReportsR&R
        private const string S_PROC_GET_RRFC_REPORT = "Proc_Get_RRFC_Report";
        //MemberStatusReportDropDown
        private const string S_PROC_MEMBERSTATUSREPORT_DROPDOWN_SP = "MEMBERSTATUSREPORT_DROPDOWN_SP";
        //MemberStatusReport
        private const string S_PROC_GETMEMBERSTATUSREPORT = "GetMemberStatusReport";
        //MemberExpiryReport
        private const string S_PROC_GETMEMBEREXPIRYREPORT = "Proc_Member_Expiry_GetAll";
        //ShiftMasterForFill
        private const string S_PROC_GETSHIFTMASTER = "proc_getShift_forUser";
        /// <summary>
        /// Read by GetShiftMasterForFilter, while the constant above feeds GetShiftMaster.
        /// </summary>
        private const string S_PROC_GETSHIFTMASTER_FORFILTER = "proc_getShiftOverTime";
        //SubShiftMasterFetchDataByShiftId
        private const string S_PROC_GETSUBSHIFTBYSHIFTID = "proc_getSubShift_forUser";
        //FillDepartment
        private const string S_PROC_GETDEPARTMENT = "Proc_Departments_GetAll";
        //StaffAttendanceReport
        private const string S_PROC_GETSTAFFATTENDANCEDATA = "proc_staffattendancereport_getall_jdoe";
        //StaffAttendanceReport_Export
        private const string S_PROC_GETSTAFFATTENDANCEDATA_EXPORT = "proc_staffattendancereport_getall_export";
        //StaffAttendanceReport_Update
        private const string S_PROC_STAFFATTENDANCEDATA_UPDATE = "proc_Ac_StaffAttendanceReport_Update";
        //StaffAttendanceReport_History
        private const string S_PROC_GETSTAFFATTENDANCEDATA_HISTORY = "proc_staffattendancereport_getall_history";
        /// <summary>
        /// Used by GetAssignedShift, which reads through the same getter as the other staff
        /// attendance lookups.
        /// </summary>
        private const string S_PROC_GETASSIGNEDSHIFT = "proc_getAssignedShift_SAR";


        //MultipleFormsList

        private const string S_PROC_FORMS_LIST_CENTER = "proc_forms_list_center";
        /// <summary>
        /// This constant and the two after it back Forms_FilterCenter, Forms_ByTenantAccess and
        /// Forms_ByCenterFilter, one procedure per method.
        /// </summary>
        private const string S_PROC_FORMS_FILTERCENTER = "proc_forms_filterCenter";
        private const string S_PROC_FORMS_BYTENANTACCESS = "proc_forms_bytenantaccess";
        private const string S_PROC_FORMS_CENTERFILTER = "proc_forms_CenterFilter";
        //RenewalsDone
        private const string S_PROC_CENTER_GETALL_ASSIGNEDTOUSER_RENEWALSDONE = "proc_Center_GetAll_AssignedToUser_RenewalsDone";
        /// <summary>
        /// Run by RenewalsDone_GetData with CommandTimeout 0 through a hand-built adapter rather
        /// than SqlHelper.
        /// </summary>
        private const string S_PROC_RENEWALSDONE_FILTER = "proc_renewalsdone_filter";
        /// <summary>
        /// Run by RenewalsDone_ExportToExcel through SqlHelper, so it does not get the zero timeout
        /// set for the on-screen filter.
        /// </summary>
        private const string S_PROC_RENEWALSDONE_FILTER_EXPORT = "Proc_RenewalsDone_Filter_Export";

        //Multiple Forms
        private const string S_PROC_FORMS_GETALL_ASSIGNEDTOUSER = "proc_Forms_GetAll_AssignedToUser";
        /// <summary>
        /// Used by Forms_Details; Forms_DefaultValues uses the constant above.
        /// </summary>
        private const string S_PROC_FORMS_DETAILS = "proc_Forms_Details";

        //Multiple Forms Students Summary
        private const string S_PROC_FORMS_GETALL_ASSIGNEDTOUSER_Summary = "proc_Forms_GetAll_AssignedToUser_Summary";
        /// <summary>
        /// The summary pair mirrors the Forms pair above, with a separate export procedure below.
        /// </summary>
        private const string S_PROC_FORMS_DETAILS_SUMMARY = "proc_Forms_Details_Summary";
        /// <summary>
        /// Used by Forms_Details_Summary_Export.
        /// </summary>
        private const string S_PROC_FORMS_DETAILS_SUMMARY_Export = "proc_Forms_Details_Summary_export";


        /// <summary>
        /// To get All Summery Report Data 
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataSet SummeryReport_GetAll(MySqlParameter[] param)
        {
            // The dataset is produced on the connection returned by
            // GetReadReplicaConnection_or_Connection, not on con; con is disposed when the using
            // block exits after the return value has been computed.
            using (MySqlConnection con = GetConnection())
            {
                return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_SUMMERYREPORT, param);
            }
        }

        /// <summary>
        /// Builds its own adapter so it can set a timeout. param must not be null because the loop
        /// below walks it; an empty array calls the procedure with no arguments.
        /// </summary>
        public static DataSet SummeryReport_GetAll_First(MySqlParameter[] param)
        {
            DataSet ds = new DataSet();
            try
            {
                using (MySqlDataAdapter sda = new MySqlDataAdapter(S_PROC_SUMMERYREPORT_FIRST, GetReadReplicaConnection_or_Connection()))
                {
                    // CommandTimeout is in seconds. If the procedure is still running after 60
                    // seconds, Fill fails with an exception, which reaches the caller.
                    sda.SelectCommand.CommandTimeout = 60;
                    // Without StoredProcedure, the adapter would send the procedure name as SQL
                    // text and would not bind the parameters as procedure arguments.
                    sda.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    foreach (var item in param)
                    {
                        // Only each parameter's name and value are copied into new parameters, and
                        // the type is inferred from the value. Direction, size and type set on the
                        // caller's array are not carried over, and nothing is written back to that
                        // array. A null Value becomes DBNull.Value, so for example an end date
                        // passed as null reaches the procedure as SQL NULL.
                        sda.SelectCommand.Parameters.AddWithValue(item.ParameterName, item.Value == null ? DBNull.Value : item.Value);
                    }
                    // Fill opens the connection if it is closed and closes it again afterward.
                    // Each result set becomes a table named Table, Table1 and so on. For example,
                    // a procedure that selects totals and then detail rows yields ds.Tables[0] and
                    // ds.Tables[1].
                    sda.Fill(ds);
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
            // If the procedure returns no result set, the DataSet has zero tables, so callers must
            // check Tables.Count before indexing it.
            return ds;
        }

        /// <summary>
        /// Follows the same steps as SummeryReport_GetAll_First, with the same 60 second limit,
        /// against the Scroll procedure. The two share no state, so either can be called first.
        /// </summary>
        public static DataSet SummeryReport_GetAll_Scroll(MySqlParameter[] param)
        {
            DataSet ds = new DataSet();
            try
            {
                using (MySqlDataAdapter sda = new MySqlDataAdapter(S_PROC_SUMMERYREPORT_SCROLL, GetReadReplicaConnection_or_Connection()))
                {
                    sda.SelectCommand.CommandTimeout = 60;
                    sda.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    foreach (var item in param)
                    {
                        sda.SelectCommand.Parameters.AddWithValue(item.ParameterName, item.Value == null ? DBNull.Value : item.Value);
                    }
                    sda.Fill(ds);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
            return ds;
        }

        /// <summary>
        /// Goes through SqlHelper, so it runs under whatever timeout SqlHelper's command uses
        /// rather than the 60 seconds set above.
        /// </summary>
        public static DataSet SummeryReportMPWD_GetAll(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_SUMMERYREPORT_MPWD, param);
        }

        /// <summary>
        /// To get Client Date Base Report Data 
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataSet ClientDatabaseReportData_GetAll(MySqlParameter[] param)
        {
            // Passes the caller's array straight to SqlHelper, so parameter names must match the
            // procedure's argument names.
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_CLIENTDATABASEREPORT_NEW, param);
        }

        /// <summary>
        /// To get Client Date Base Report No Filetr Condition Data 
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataSet ClientDatabaseReportData_NoFilter_GetAll(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_CLIENTDATABASEREPORT_NEW_NOFILTER, param);
        }

        /// <summary>
        /// Export partner of ClientDatabaseReportData_NoFilter_GetAll; each runs its own procedure.
        /// </summary>
        public static DataSet ClientDatabaseReportData_NoFilter_Export(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_CLIENTDATABASEREPORT_NEW_NOFILTER_Export, param);
        }

        /// <summary>
        /// Export partner of ClientDatabaseReportData_GetAll.
        /// </summary>
        public static DataSet ClientDatabaseReportData_Export(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_CLIENTDATABASEREPORT_NEW_Export, param);
        }

        /// <summary>
        /// This is one of the three writes. It runs on GetConnection, not on the read getter,
        /// inside a using block so the connection is disposed after the call. The int is the value
        /// SqlHelper.ExecuteNonQuery returns.
        /// </summary>
        public static int OptionalParam_Insert(MySqlParameter[] param)
        {

            using (MySqlConnection con = GetConnection())
            {
                return SqlHelper.ExecuteNonQuery(con, S_PROC_OPTIONALPARAM_INSERT, param);
            }
        }

        public static DataSet Get_DataByAccountManager(MySqlParameter[] param)
        {
            // Returns every table the account-manager procedure selects, untouched.
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_ACCOUNTMANAGER_WISEDATA, param);
        }
        /// <summary>
        /// To get MonthWise Collection Data 
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataSet Get_MonthWise_Collection_Data(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_MONTHWISE_COLLECTION_DATA, param);
        }

        /// <summary>
        /// Fills the dropdowns for the class turnout screen, whose data comes from
        /// GetDataTable_TOR_DATA below.
        /// </summary>
        public static DataSet Getdropdown_TOR_DATA(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_GETDATADROPDOWN_SP, param);
        }

        public static DataSet GetDataTable_TOR_DATA(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_PROC_CLASSTURNOUT_REPORT, param);
        }
        /// <summary>
        /// Provides the dropdown source for the report GetRRFCReport returns.
        /// </summary>
        public static DataSet Getdropdown_For_RRFR(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_GETFILTERFORTYPEANDADDITIONALPAYMENT, param);
        }
        public static DataSet GetRRFCReport(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_GET_RRFC_REPORT, param);
        }

        public static DataSet Get_Class_Commision_Data(MySqlParameter[] param)
        {
            using (MySqlConnection con = GetConnection())
            {
                // As in SummeryReport_GetAll, the query runs on the replica-or-primary connection,
                // and con is only opened and disposed around it.
                return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), s_proc_proc_classappointment_commission_calculation, param);
            }
        }

        public static DataSet Get_Appointment_Commision_Data(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), s_proc_proc_appointment_commission_calculation, param);
        }

        /// <summary>
        /// Returns the full DataSet for display; the export method below keeps only its first
        /// table.
        /// </summary>
        public static DataSet GetClassCommission(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_CLASSCOMMISIONREPORT, param);
        }
        /// <summary>
        /// Returns only the first result set, and any later tables are dropped. A procedure that
        /// returns none makes Tables[0] throw IndexOutOfRangeException.
        /// </summary>
        public static DataTable GetClassCommission_export(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_CLASSCOMMISIONREPORT_EXPORT, param).Tables[0];
        }
        /// <summary>
        /// Despite its name, this method returns the class attendance report data, not a
        /// connection.
        /// </summary>
        public static DataSet GetClassTableConnection(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_CLASSATTENDANCEREPORT_SP, param);
        }
        public static DataSet Getdropdown_CAR_DATA(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_CLASSATTENDANCEREPORT_DROPDOWN_SP, param);
        }

        /// <summary>
        /// Fills the dropdowns for the report that GetMemberStatusReport returns.
        /// </summary>
        public static DataSet MemberStatus_Getdropdown(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_MEMBERSTATUSREPORT_DROPDOWN_SP, param);
        }

        public static DataSet GetMemberStatusReport(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_GETMEMBERSTATUSREPORT, param);
        }
        public static DataSet GetMemberExpiryReport(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_GETMEMBEREXPIRYREPORT, param);
        }
        /// <summary>
        /// The collection-inclusive version of this report is Get_MonthWise_Collection_Data above;
        /// each calls its own procedure.
        /// </summary>
        public static DataSet Get_MonthWiseData(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_MONTHWISE_DATA, param);
        }
        /// <summary>
        /// To get CenterWiseData Report Data 
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataSet Get_CenterWiseData(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_CENTERWISE_DATA, param);
        }
        /// <summary>
        /// The collection-inclusive partner of Get_CenterWiseData.
        /// </summary>
        public static DataSet Get_CenterWise_Collection_Data(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_CENTERWISE_COLLECTION_DATA, param);
        }

        public static DataSet GetShiftMaster(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_GETSHIFTMASTER, param);
        }
        /// <summary>
        /// Uses a different procedure from GetShiftMaster, so the two can return different shift
        /// columns.
        /// </summary>
        public static DataSet GetShiftMasterForFilter(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_GETSHIFTMASTER_FORFILTER, param);
        }
        /// <summary>
        /// The caller supplies the shift id in param; this method passes it through without
        /// checking it.
        /// </summary>
        public static DataSet GetSubShiftMasterByShiftId(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_GETSUBSHIFTBYSHIFTID, param);
        }
        public static DataSet GetAssignedShift(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_GETASSIGNEDSHIFT, param);
        }
        public static DataSet GetAllDepartment(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_GETDEPARTMENT, param);
        }
        public static DataSet GetStaffAttendanceReportData(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_GETSTAFFATTENDANCEDATA, param);
        }
        public static DataSet GetStaffAttendanceReportData_History(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_GETSTAFFATTENDANCEDATA_HISTORY, param);
        }
        public static DataSet GetStaffAttendanceReportDataExport(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_GETSTAFFATTENDANCEDATA_EXPORT, param);
        }
        /// <summary>
        /// Writes through GetConnection like the other two writes, and returns the count
        /// SqlHelper.ExecuteNonQuery reports.
        /// </summary>
        public static int StaffAttendanceReportUpdate(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteNonQuery(GetConnection(), S_PROC_STAFFATTENDANCEDATA_UPDATE, param);
        }
        /// <summary>
        /// Despite the NotInTenant name, this method runs the procedure held in
        /// S_PROC_FORMS_LIST_CENTER.
        /// </summary>
        public static DataSet Forms_NotInTenant(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_FORMS_LIST_CENTER, param);
        }

        public static DataSet Forms_FilterCenter(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_FORMS_FILTERCENTER, param);
        }

        public static DataSet Forms_ByTenantAccess(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_FORMS_BYTENANTACCESS, param);
        }

        public static DataSet Forms_ByCenterFilter(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_FORMS_CENTERFILTER, param);
        }

        //Get multiple forms
        public static DataSet Forms_DefaultValues(MySqlParameter[] param)
        {
            // Reads the default values; Forms_Details below fetches the matching detail rows with
            // its own parameters.
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_FORMS_GETALL_ASSIGNEDTOUSER, param);
        }

        public static DataSet Forms_Details(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_FORMS_DETAILS, param);
        }

        //Student Summary
        // Get multiple forms
        public static DataSet Forms_DefaultValues_Summary(MySqlParameter[] param)
        {
            // The summary counterpart of Forms_DefaultValues, backed by a separate procedure.
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_FORMS_GETALL_ASSIGNEDTOUSER_Summary, param);
        }

        public static DataSet Forms_Details_Summary(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_FORMS_DETAILS_SUMMARY, param);
        }

        /// <summary>
        /// Export of the summary details through SqlHelper.
        /// </summary>
        public static DataSet Forms_Details_Summary_Export(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_FORMS_DETAILS_SUMMARY_Export, param);
        }
        //FillRenewalsDoneDropDowns
        public static DataSet PopuldateDropdown_RenewalsDone(MySqlParameter[] param)
        {
            // Fills the renewals dropdowns; the filtered data comes from RenewalsDone_GetData.
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_CENTER_GETALL_ASSIGNEDTOUSER_RENEWALSDONE, param);
        }
        //RenewalsDone Data
        public static DataSet RenewalsDone_GetData(MySqlParameter[] param)
        {
            // Follows the same adapter steps as SummeryReport_GetAll_First but has no try block,
            // so exceptions from the loop or Fill propagate to the caller unchanged.
            DataSet ds = new DataSet();

            using (MySqlDataAdapter sda = new MySqlDataAdapter(S_PROC_RENEWALSDONE_FILTER, GetReadReplicaConnection_or_Connection()))
            {
                // A CommandTimeout of 0 sets no time limit, so a slow renewals filter waits until
                // the server finishes instead of failing after a fixed number of seconds.
                sda.SelectCommand.CommandTimeout = 0;
                sda.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                foreach (var item in param)
                {
                    // Copies only names and values, turning null into DBNull.Value; param must not
                    // be null.
                    sda.SelectCommand.Parameters.AddWithValue(item.ParameterName, item.Value == null ? DBNull.Value : item.Value);
                }
                sda.Fill(ds);
            }

            return ds;
        }
        //RenewalsDone ExportToExcel
        public static DataSet RenewalsDone_ExportToExcel(MySqlParameter[] RenewalsDone_Getall)
        {
            // The argument name differs from the other methods, but it is the same MySqlParameter
            // array passed straight to the export procedure.
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_RENEWALSDONE_FILTER_EXPORT, RenewalsDone_Getall);
        }
        public static MySqlDataReader Export_ToExcel_Rights_ByCenter(MySqlParameter[] Param)
        {
            // Returns an open reader instead of a DataSet, so rows are read one at a time. The
            // caller owns the reader and must close or dispose it, because an open MySqlDataReader
            // keeps its connection busy until then.
            return SqlHelper.ExecuteReader(GetReadReplicaConnection_or_Connection(), S_PROC_EXPORT_TOEXCEL_RIGHTS_BYCENTER, Param);
        }

        public static DataTable MonthwiseClientCountAnalysis_Data(MySqlParameter[] param)
        {
            // Keeps only the first result set. If the procedure returns no table, Tables[0] throws
            // IndexOutOfRangeException.
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_MMC_DATA_ANALYSIS, param).Tables[0];
        }

        public static DataSet Get_CenterwiseProductSalesReport_Data(MySqlParameter[] param)
        {
            // Returns every table the product sales procedure selects.
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection(), S_PROC_CENTERWISEPRODUCTSALES_REPORT, param);
        }
        public static DataSet Get_Page_Access_Template(MySqlParameter[] param)
        {
            // Uses the _menu connection getter, so it may read from a different connection than
            // the report methods.
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection_menu(), S_PROC_GetPageAccessTemplates, param);
        }
        public static DataSet Get_Active_Company_Users_TenantWise(MySqlParameter[] param)
        {
            // Also reads through the _menu getter, like Get_Page_Access_Template.
            return SqlHelper.ExecuteDataset(GetReadReplicaConnection_or_Connection_menu(), S_PROC_GetActiveCompanyUsersTenantWise, param);
        }
        public static DataSet Save_EmailQueue(MySqlParameter[] param)
        {
            // Runs on GetConnection because the procedure writes, yet it uses ExecuteDataset, so
            // rows the procedure selects after inserting come back as tables and the caller gets
            // no affected-row count.
            return SqlHelper.ExecuteDataset(GetConnection(), S_EligibleMemberForCampaignRequest_Insert_EmailQueue, param);
        }
    }
}
