/*
 * Reads and writes campaign, member, payment-group and report-request data in MySQL. Most methods
 * pass a caller-built parameter array to a named stored procedure through SqlHelper and return the
 * first result table, the whole DataSet, a scalar or a row count. Read methods open their own
 * connection from the inherited GetConnection. Write methods take the caller's MySqlTransaction,
 * so their changes commit or roll back with the caller's other work. FunValidateCampaign and
 * FunGetMemberDataIlligibleCampaign build multi-statement SQL text and return one table per
 * statement in a fixed order that callers index by position. The eligible-member report path
 * serializes DataTables to JSON for the procedures to read.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using MySql.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace AldeRix.VelneVik
{
    /// <summary>
    /// All members are static, so the class holds no instance state. Connections and transactions
    /// come from the inherited GetConnection, GetConnectionString and GetTransaction. The constants
    /// below hold stored procedure names, though several methods pass a literal procedure name
    /// instead.
    /// </summary>
    public class CampaignDAL : DataProvider
    {

        const string S_CampaignSearch_New = "Proc_CampaignSearch_New_T";
        const string S_PRODUCT_GETALL_New = "product_GetAll";
        const string S_CAMPAIGN_GETALL_New = "campaign_GetAll_New";
        const string S_CAMPAIGN_UPDATE_New = "campaign_update_New";
        const string S_CAMPAIGN_INSERT_New = "campaign_insert_New";
        const string S_GETREFFEREDBY = "Proc_Referredby_GetAll";

        const string S_PROC_GETCAMPAIGNDETAIL = "Proc_GetCampaigndetail";
        const string S_PROC_GETUSERS= "Proc_Getusers";

        const string S_PROC_MEMBERDETAIL_GETALL = "Proc_QuickSearch_Filter_revised_OmniBoxSearch";		
		
		const string S_BPADDPAYMENTGROUPMST_GETALL_NEW = "BPAddPaymentGroupmst_GetAll_New";
        const string S_PROC_BPADDPAYMENTMST_GETALL = "Proc_BPAddPaymentmst_GetAll";


        const string S_GetMemberDetailsDAL = "Proc_GetMemeberdetails";

        const string S_PROC_GETGROUPENQUIRYFORM = "Proc_getGroupenquiryform";
        const string S_PROC_GETCAMPAIGNCRITERIA = "proc_GetCampaignCriteria";
        const string S_CAMAPIGN_GETSINGLE = "camapign_GetSingle";

        const string S_GYM_MEMBERCOMMON_INSERT = "Gym_MemberCommon_Insert_Campaign";

        const string S_PROC_EDITGETGROUPENQUIRYFORM = "Proc_editgetGroupenquiryform";
        const string S_PROC_GETMEMBERDETAILSCAMPAIGN = "Proc_getMemberDetailsCampaign";

        const string S_GYM_MEMBERCOMMON_UPDATE = "Gym_MemberCommon_Update_Campaign";

        /// <summary>
        /// Holds the same procedure name as S_PROC_GETCAMPAIGNCRITERIA, and FunGetCampaignCriteria
        /// uses that name as a literal. GetCampaignAttributesDAL and FunGetCampaignCriteria
        /// therefore run the same procedure.
        /// </summary>
        const string S_PROC_GETCAMPAIGNCRITERIAAttr = "proc_GetCampaignCriteria";
        const string S_PROC_GETORGANAZATION = "Proc_getorganazation";

        const string S_PROC_GETGROUPNAME = "Proc_getgroupname";

        const string S_PROC_ELIGIBILECAMPAIGNMEMBER_GET = "proc_EligibileCampaignMember_Get";

        const string S_PROC_ELIGIBLECAMPAIGNFORMEMBERREQUEST_INSERT = "proc_EligibleCampaignForMemberRequest_Insert";

        const string S_PROC_CAMPAIGN_QUICKSEARCH = "proc_Campaign_QuickSearch";
        const string S_PROC_CAMPAIGNCONTRACTLINKDELETE_SP = "CampaignContractLinkDelete_SP";

        /// <summary>
        /// Fetching campaign search results
        /// </summary>
        public static DataTable getCampaignSearch_New(MySqlParameter[] param)
        {
            // The using block disposes the connection once the DataSet has been filled. Tables[0]
            // keeps only the first result set, so a procedure that returns no result set makes the
            // indexer throw.
            using (MySqlConnection objSqlCon = GetConnection())
            {
                try
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_CampaignSearch_New, param).Tables[0];
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        /// <summary>
        /// Fetching all getrefferdbyDAL
        /// </summary>
        public static DataTable getrefferdbyDAL(MySqlParameter[] param)
        {
            using (MySqlConnection objSqlCon = GetConnection())
            {
                try
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_GETREFFEREDBY, param).Tables[0];
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        /// <summary>
        /// for getting organasation
        /// </summary>
        public static DataTable GetOrganasationDAL(MySqlParameter[] param)
        {
            using (MySqlConnection objSqlCon = GetConnection())
            {
                try
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_PROC_GETORGANAZATION, param).Tables[0];
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        /// <summary>
        /// Returns the first result set of the users procedure. The parameter names and values are
        /// whatever the caller puts in the array.
        /// </summary>
        public static DataTable GetUserDAL(MySqlParameter[] param)
        {
            using (MySqlConnection objSqlCon = GetConnection())
            {
                try
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_PROC_GETUSERS, param).Tables[0];
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        /// <summary>
        /// Fetching all Getall_Product_New
        /// </summary>
        public static DataTable Getall_Product_New(MySqlParameter[] param)
        {
            using (MySqlConnection objSqlCon = GetConnection())
            {
                try
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_PRODUCT_GETALL_New, param).Tables[0];
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        /// <summary>
        /// Fetching all campaigns
        /// </summary>
        public static DataTable Getall_Campaign_New(MySqlParameter[] param)
        {
            using (MySqlConnection objSqlCon = GetConnection())
            {
                try
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_CAMPAIGN_GETALL_New, param).Tables[0];
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Runs on a connection the caller owns and does not dispose it, so the caller controls its
        /// lifetime. The literal procedure name used here differs from the S_CAMAPIGN_GETSINGLE
        /// constant.
        /// </summary>
        public static DataTable GetSingle_Campaign_New(MySqlParameter[] param, MySqlConnection ObjPriCon)
        {
            try
            {
                return SqlHelper.ExecuteDataset(ObjPriCon, "camapign_GetSingle_New", param).Tables[0];
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static int Update_Campaign_New(MySqlTransaction tran, MySqlParameter[] param)
        {
            // ExecuteNonQuery returns the number of affected rows. It runs on the transaction's
            // connection, so the update is only kept if the caller commits.
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(tran, S_CAMPAIGN_UPDATE_New, param));

        }

        public static int Insert_Campaign_New(MySqlTransaction tran, MySqlParameter[] param)
        {
            // ExecuteScalar returns the first column of the first row the procedure selects, such
            // as a new key, converted to int. A null result converts to 0, while a DBNull result
            // makes Convert.ToInt32 throw InvalidCastException.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_CAMPAIGN_INSERT_New, param));

        }


        public static DataSet getcampaignDAL(MySqlParameter[] param)
        {
            using (MySqlConnection objSqlCon = GetConnection())
            {
                // Returns every result set of the detail procedure, so callers pick the tables by
                // index.
                return SqlHelper.ExecuteDataset(objSqlCon, S_PROC_GETCAMPAIGNDETAIL, param);
            }

        }
        /// <summary>
        /// fetching Member details
        /// </summary>
        public static DataSet MemberDetailAutoDAL(MySqlParameter[] param)
        {
            try
            {
                using (MySqlConnection objSqlCon = GetConnection())
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_PROC_MEMBERDETAIL_GETALL, param);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Returns all result sets of the campaign criteria procedure, the same procedure that
        /// FunGetCampaignCriteria calls.
        /// </summary>
        public static DataSet GetCampaignAttributesDAL(MySqlParameter[] param)
        {
            try
            {
                using (MySqlConnection objSqlCon = GetConnection())
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_PROC_GETCAMPAIGNCRITERIAAttr, param);
                }
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Fetching Member Details
        /// </summary>
        public static DataSet getmemberdataDAL(MySqlParameter[] param)
        {
            try
            {
                using (MySqlConnection objSqlCon = GetConnection())
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_PROC_GETMEMBERDETAILSCAMPAIGN, param);
                }
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// fetch additionalpaymentgroups details
        /// </summary>
        public static DataSet BindAdditionalpaymentgroupDAL(MySqlParameter[] param)
        {
            using (MySqlConnection objSqlCon = GetConnection())
            {
                try
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_BPADDPAYMENTGROUPMST_GETALL_NEW, param);
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    // Closing in finally runs before the using block disposes the connection. The
                    // DataSet is already filled by then, so the returned data is unaffected.
                    objSqlCon.Close();
                }
            }
        }

        /// <summary>
        /// fetch additional payment details
        /// </summary>
        public static DataSet BindAdditionalpaymentDAL(MySqlParameter[] param)
        {
            try
            {
                using (MySqlConnection objSqlCon = GetConnection())
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_PROC_BPADDPAYMENTMST_GETALL, param);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }



        /// <summary>
        /// Get Member Details
        /// </summary>
        public static DataSet GetMemberDetailsDAL(MySqlParameter[] Param)
        {
            try
            {
                using (MySqlConnection oMySqlConnection = GetConnection())
                {
                    return SqlHelper.ExecuteDataset(oMySqlConnection, S_GetMemberDetailsDAL, Param);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static DataSet GETGROUPENQUIRYFORMDAL(MySqlParameter[] Param)
        {
            try
            {
                using (MySqlConnection objSqlCon = GetConnection())
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_PROC_GETGROUPENQUIRYFORM, Param);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public static DataSet GETEDITGROUPENQUIRYFORMDAL(MySqlParameter[] Param)
        {
            try
            {
                using (MySqlConnection objSqlCon = GetConnection())
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_PROC_EDITGETGROUPENQUIRYFORM, Param);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }



        public static int SaveInsertMemberCommonDAL(MySqlTransaction tran, MySqlParameter[] param)
        {
            try
            {

                // Runs inside the caller's transaction. It follows the same scalar rule as
                // Insert_Campaign_New: a null first value gives 0 and DBNull throws.
                return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_GYM_MEMBERCOMMON_INSERT, param));
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        public static int UpdateMemberCommonDAL(MySqlTransaction tran, MySqlParameter[] param)
        {
            try
            {
                // Returns the affected row count of the update procedure within the caller's
                // transaction.
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(tran, S_GYM_MEMBERCOMMON_UPDATE, param));
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        public static DataSet GetGroupNameDALAuto(MySqlParameter[] Param)
        {
            try
            {
                using (MySqlConnection objSqlCon = GetConnection())
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, S_PROC_GETGROUPNAME, Param);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        public static DataSet FunGetCampaignCriteria(MySqlParameter[] Param)
        {
            try
            {
                using (MySqlConnection objSqlCon = GetConnection())
                {
                    return SqlHelper.ExecuteDataset(objSqlCon, "proc_GetCampaignCriteria", Param);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        public static DataSet FunValidateCampaign(DataTable ObjPriCampDt, MySqlParameter[] ObjPriParam, MySqlConnection ObjPriCon)
        {
            StringBuilder ObjPriSbuilder = new StringBuilder();
            DataRow ObjPriRow;
            DataSet ObjPriDS = new DataSet();
            try
            {
                // Only the first criteria row is used. An empty table throws here before any SQL
                // is built.
                ObjPriRow = ObjPriCampDt.Rows[0];
                // Temporary tables last for the connection's session, so dropping first lets the
                // batch run again on the same connection without a table-exists error. The
                // backticked name containing # is an ordinary quoted identifier in MySQL.
                ObjPriSbuilder.AppendLine(" Drop temporary table if exists `#tempmembertable`; ");
                ObjPriSbuilder.AppendLine(" Create temporary table `#tempmembertable` as ");
                ObjPriSbuilder.AppendLine(" SELECT ");
                // Age is whole years from TimeStampDiff, and a null birth date gives 0. For
                // example, a birth date one day short of its 24th anniversary gives 23.
                ObjPriSbuilder.AppendLine("IFNULL(TimeStampDiff(year,cast(meco_DateOfBirth as datetime),now()),0) as 'Age',meco_Commonid, ");
                // Gender is cut to its first character when it is non-empty; an empty or null
                // value passes through unchanged.
                ObjPriSbuilder.AppendLine("CASE WHEN LENGTH(meco_Gender) > 0 THEN LEFT(meco_Gender,1) ELSE meco_Gender END meco_Gender, ");
                ObjPriSbuilder.AppendLine("meco_Type, ");
                ObjPriSbuilder.AppendLine("meco_NameofOrg, ");
                ObjPriSbuilder.AppendLine("meco_Occuption, ");
                ObjPriSbuilder.AppendLine("meco_ReferredBy,");
                ObjPriSbuilder.AppendLine("meco_EnquiryType,");
                ObjPriSbuilder.AppendLine("meco_Source,Concat(IFNULL(Ltrim(RTRIM(meco_Firstname)),''), ' ' , IFNULL(Ltrim(Rtrim(meco_Lastname)),'')) AS Name,ifnull(meco_Emailaddress,'') AS meco_Emailaddress,ifnull(meco_DateOfBirth,'') as meco_DateOfBirth  ,ifnull(meco_MobileNo,'') As meco_MobileNo ");
                ObjPriSbuilder.AppendLine(",ifnull(meco_SecondMobileNo,'') as meco_SecondMobileNo ");
                ObjPriSbuilder.AppendLine(",ifnull(meco_OfficeTelno,'') as meco_OfficeTelno ");
                ObjPriSbuilder.AppendLine(",ifnull(meco_enrollmentkey_New,'') As meco_enrollmentkey_New ");
                // The thumbnail path joins tenant, member, photo id and extension. If any part is
                // null (for example, no Member_Images row matched), CONCAT yields null and ifnull
                // substitutes the default image path.
                ObjPriSbuilder.AppendLine(",ifnull(Concat('../Images/Member_Images/',cast(TenantId as char(50)),'/',ltrim(rtrim(cast(MemberId as char(100))))                                                                                           ");
                ObjPriSbuilder.AppendLine(" , '/Thumbnail/',ltrim(rtrim(cast(PhotoId as char(100)))),ImageExtension),'../ffimages/def-img.gif') as FileUpload  ,");
                ObjPriSbuilder.AppendLine("tent_Name,tent_tenantID ");
                ObjPriSbuilder.AppendLine(", concat(IFNULL(Usr.user_FirstName,'') , ' ' , IFNULL(Usr.user_lastname,'') )AS clientrep");
                ObjPriSbuilder.AppendLine(", Usr.user_userId AS clientrepid");
                ObjPriSbuilder.AppendLine(", meco_clienttype AS meco_clienttype");
                ObjPriSbuilder.AppendLine("from gym_membercommon    ");
                ObjPriSbuilder.AppendLine("LEFT OUTER JOIN Member_Images    ");
                ObjPriSbuilder.AppendLine("on meco_Commonid=MemberId");
                ObjPriSbuilder.AppendLine("Left Outer join Tenant");
                ObjPriSbuilder.AppendLine("on meco_tenantid=tent_tenantID    ");
                ObjPriSbuilder.AppendLine("Left join Users Usr ON Usr.user_userid = meco_hostuserid");
                // Only rows for this member and tenant, with status 'Active' or '1', and marked
                // latest or with no latest flag are copied into the temporary table.
                ObjPriSbuilder.AppendLine(" WHERE meco_commonid = @MemberId     ");
                ObjPriSbuilder.AppendLine("and meco_tenantid=@TenantID");
                ObjPriSbuilder.AppendLine("and  ( meco_Status='Active' OR meco_Status='1' )   ");
                ObjPriSbuilder.AppendLine("and (IsLatest = 1 OR IsLatest is NULL);  ");
                // This is the first result table returned to the caller.
                ObjPriSbuilder.AppendLine("SELECT * FROM `#tempmembertable`;");

                // When documents are required, survey ids come from question responses and
                // uploaded form files. UNION drops duplicate (survey, member) pairs. Otherwise a
                // single row with SurveyId 0 keeps the table slot filled.
                if (Convert.ToString(ObjPriRow["RequiredDocs"]) != "")
                {
                    ObjPriSbuilder.AppendLine("Select SURVEY_ID As SurveyId  From");
                    ObjPriSbuilder.AppendLine("(");
                    ObjPriSbuilder.AppendLine("Select  SURVEY_ID ,QR_MBR_ID from  GYM_QUESTION_RESPONSE");
                    ObjPriSbuilder.AppendLine("Left join  GYM_SURVEY");
                    ObjPriSbuilder.AppendLine("on SURVEY_ID=QR_SurveyId");
                    ObjPriSbuilder.AppendLine("where QR_MBR_ID= @MemberId and QR_TENANTID= @TenantID");
                    ObjPriSbuilder.AppendLine("Group by  SURVEY_ID ,QR_MBR_ID");
                    ObjPriSbuilder.AppendLine(" UNION ");
                    ObjPriSbuilder.AppendLine(" select SurveyID, MemberID from UploadedFormFiles where MemberID= @MemberId and TENANTID= @TenantID");
                    ObjPriSbuilder.AppendLine(")OBJ;");
                }
                else
                {
                    ObjPriSbuilder.AppendLine("SELECT 0 `SurveyId`;");
                }



                // The product query runs only when both member-since bounds are positive and
                // ProductType is not "0". Convert.ToInt32 throws on a DBNull bound. It totals
                // valid days and sessions for the one product type given in @Mepi_ProdType and
                // takes the earliest activation date.
                if (Convert.ToInt32(ObjPriRow["MinMemberSince"]) > 0 && Convert.ToInt32(ObjPriRow["MaxMemberSince"]) > 0 && Convert.ToString(ObjPriRow["ProductType"]) != "0")
                {
                    ObjPriSbuilder.AppendLine("Select ObjSum.Mepi_MemberId AS MemberID ,ObjSum.Mepi_ProdType AS ProductType ,ObjSum.NoofSessions AS NoofSession ,ifnull(ObjSum.ValidDays,'0') As ValidDays,cast(ObjActivationDate.ActivationDate as datetime) As ActivationDate from");
                    ObjPriSbuilder.AppendLine("(");
                    ObjPriSbuilder.AppendLine("SELECT Mepi_MemberId, Mepi_ProdType ,SUM(Mepi_ProdValidDays) As ValidDays,SUM(Mepi_NoOfSession)  As NoofSessions   from MemberProductInfo ");
                    ObjPriSbuilder.AppendLine(" WHERE Mepi_tenantId = @TenantId AND Mepi_ProdType = @Mepi_ProdType ");
                    ObjPriSbuilder.AppendLine(" GROUP BY Mepi_MemberId,Mepi_ProdType ");
                    ObjPriSbuilder.AppendLine(" )ObjSum ");
                    ObjPriSbuilder.AppendLine("LEFT OUTER JOIN ");
                    ObjPriSbuilder.AppendLine(" ( ");
                    ObjPriSbuilder.AppendLine(" SELECT Mepi_MemberId,Mepi_ProdType,MIN(cast(Mepi_ActivationDate as datetime)) AS ActivationDate FROM MemberProductInfo ");
                    ObjPriSbuilder.AppendLine(" WHERE Mepi_tenantId= @TenantId AND Mepi_ProdType = @Mepi_ProdType ");
                    ObjPriSbuilder.AppendLine(" GROUP BY Mepi_MemberId,Mepi_ProdType ");
                    ObjPriSbuilder.AppendLine(" )ObjActivationDate ");
                    ObjPriSbuilder.AppendLine(" ON objsum.Mepi_MemberId = ObjActivationDate.Mepi_MemberId ");
                    ObjPriSbuilder.AppendLine(" AND ");
                    ObjPriSbuilder.AppendLine(" objsum.Mepi_ProdType = ObjActivationDate.Mepi_ProdType ");
                    ObjPriSbuilder.AppendLine(" where ObjSum.Mepi_MemberId = @MemberId ;");
                }
                else
                {
                    // The placeholder reads the temporary table with a false condition, so this
                    // slot holds an empty table rather than a row of zeros.
                    ObjPriSbuilder.AppendLine("SELECT 0 FROM `#tempmembertable` WHERE 1=2;");
                }


                // The criterion is compared as a string. A DBNull value becomes "", which is not
                // "0", so the real count still runs in that case.
                if (Convert.ToString(ObjPriRow["NoOfBills"]) != "0")
                {
                    ObjPriSbuilder.AppendLine("SELECT COUNT(*) as 'NoOfBills' FROM Billing WHERE Bill_MemberCommonID = @MemberId and Bill_Status <> 'cancelled';");
                }
                else
                {
                    ObjPriSbuilder.AppendLine("SELECT 0 `NoOfBills` ;");
                }


                // The referral count runs only when ReferredByCount is non-zero and the string
                // form of ReferredBy exactly matches "false", a case-sensitive comparison.
                // FIND_IN_SET matches meco_type against a comma-separated list, so "A,B" in
                // @RefferedBySource counts members whose type is B.
                if (Convert.ToString(ObjPriRow["ReferredByCount"]) != "0" && Convert.ToString(ObjPriRow["ReferredBy"]) == "false")
                {
                    ObjPriSbuilder.AppendLine("SELECT COUNT(*) as 'NoOfRefferedBY' FROM gym_memberCommon where meco_ReferredBy= @MemberID AND FIND_IN_SET(meco_type, @RefferedBySource);");
                }
                else
                {
                    ObjPriSbuilder.AppendLine("SELECT 0 `NoOfRefferedBY`;");
                }

                // Revenue sums the amounts paid, skipping bounced or returned cheques, cancelled
                // payments and cancelled bills. A member with no payments gets 0 through ifnull.
                if (Convert.ToString(ObjPriRow["MinRevenue"]) != "0" && Convert.ToString(ObjPriRow["MaxRevenue"]) != "0")
                {
                    ObjPriSbuilder.AppendLine("SELECT cast(ifnull(SUM(Bipy_AmountPaid),'0') as decimal(14,4))AS TotalRevenue  FROM BillingPayment LEFT JOIN Billing");
                    ObjPriSbuilder.AppendLine("ON  bill_billingId=Bipy_BillNo");
                    ObjPriSbuilder.AppendLine("WHERE   Bipy_ChequeStatus NOT IN('Bounced','return to customer')");
                    ObjPriSbuilder.AppendLine("AND Bipy_Status <> 'cancel' AND  Bill_Status<>'cancelled'");
                    ObjPriSbuilder.AppendLine("AND Bill_MemberCommonID = @MemberId;");
                }
                else
                {
                    ObjPriSbuilder.AppendLine("SELECT 0 `TotalRevenue`;");
                }

                // The inner query groups by the session count, so each distinct Mepi_NoOfSession
                // value is summed once. For example, products with 10, 10 and 5 sessions give 15,
                // not 25.
                if (Convert.ToString(ObjPriRow["MinSession"]) != "0" && Convert.ToString(ObjPriRow["MaxSession"]) != "0")
                {
                    ObjPriSbuilder.AppendLine("Select  ifnull(SUM(Mepi_NoOfSession),'0') As  NoofSessions  FROM");
                    ObjPriSbuilder.AppendLine("(");
                    ObjPriSbuilder.AppendLine("Select  Min(Cast(Mepi_ActivationDate as datetime))  As ActivationDate, Mepi_NoOfSession  from  MemberProductInfo");
                    ObjPriSbuilder.AppendLine("where Mepi_MemberId=@MemberId and Mepi_tenantId=@TenantId");
                    ObjPriSbuilder.AppendLine("Group  by Mepi_NoOfSession");
                    ObjPriSbuilder.AppendLine(")OBJ;");
                }
                else
                {
                    ObjPriSbuilder.AppendLine("SELECT 0 `NoofSessions`;");
                }


                // The whole batch runs as one text command. Statements that only drop or create
                // the temporary table yield no result set, so the seven SELECTs become the seven
                // returned tables, in order.
                ObjPriDS = SqlHelper.ExecuteDataset(ObjPriCon, CommandType.Text, Convert.ToString(ObjPriSbuilder), ObjPriParam);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Clearing the locals has no effect on the DataSet being returned.
                ObjPriRow = null;
                ObjPriSbuilder = null;

            }

            return ObjPriDS;


        }
        public static DataSet FunGetMemberDataIlligibleCampaign(MySqlParameter[] ObjPriParam, MySqlConnection ObjPriCon)
        {
            StringBuilder ObjPriSbuilder = new StringBuilder();
            DataSet ObjPriDS = new DataSet();
            try
            {
                // Age here comes from the day count since birth passed through FROM_DAYS, rather
                // than from TimeStampDiff. A null birth date gives 0.
                ObjPriSbuilder.AppendLine(" SELECT IFNULL(EXTRACT(YEAR FROM (FROM_DAYS(DATEDIFF(NOW(),meco_DateOfBirth)))),0) + 0 as 'Age', meco_Gender, meco_Type, meco_NameofOrg, meco_Occuption, meco_ReferredBy, meco_EnquiryType, meco_Source, Concat(IFNULL(Ltrim(RTRIM(meco_Firstname)),''), ' ' , IFNULL(Ltrim(Rtrim(meco_Lastname)),'')) AS 'Name', meco_Emailaddress, meco_DateOfBirth, meco_MobileNo, meco_SecondMobileNo, meco_Type, meco_OfficeTelno, meco_clienttype FROM gym_memberCommon where (meco_Commonid= @MemberId) AND ( meco_Status='Active' OR meco_Status='1' ) ;");
                ObjPriSbuilder.AppendLine("Select SURVEY_ID As SurveyId From");
                ObjPriSbuilder.AppendLine("(");
                ObjPriSbuilder.AppendLine("Select  SURVEY_ID ,QR_MBR_ID from  GYM_QUESTION_RESPONSE");
                ObjPriSbuilder.AppendLine("Left join  GYM_SURVEY");
                ObjPriSbuilder.AppendLine("on SURVEY_ID=QR_SurveyId");
                ObjPriSbuilder.AppendLine("where (QR_MBR_ID= @MemberId ) and (@TenantID IS NULL OR QR_TENANTID= @TenantID)");
                ObjPriSbuilder.AppendLine("Group by  SURVEY_ID ,QR_MBR_ID");
                ObjPriSbuilder.AppendLine(" UNION ");
                // Only the uploaded-files side also accepts a null @MemberId, which matches files
                // for every member.
                ObjPriSbuilder.AppendLine(" select SurveyID, MemberID from UploadedFormFiles where (@MemberId IS NULL  OR  MemberID= @MemberId) and (@TenantID IS NULL OR TENANTID= @TenantID)");
                ObjPriSbuilder.AppendLine(")OBJ;");
                // There is no product-type filter here, so the caller receives totals and the
                // earliest activation for each product type the member holds.
                ObjPriSbuilder.AppendLine("SELECT Mepi_MemberId MemberID, Mepi_ProdType ProductType,SUM(ifnull(Mepi_ProdValidDays,0)) As ValidDays,SUM(Mepi_NoOfSession)  As NoofSessions,MIN(cast(Mepi_ActivationDate as datetime)) AS ActivationDate   from MemberProductInfo ");
                ObjPriSbuilder.AppendLine(" WHERE (Mepi_MemberId= @MemberId ) AND (@TenantID IS NULL OR Mepi_tenantId=@TenantId)");
                ObjPriSbuilder.AppendLine(" GROUP BY Mepi_MemberId,Mepi_ProdType; ");
                ObjPriSbuilder.AppendLine("SELECT COUNT(*) as 'NoOfBills' FROM Billing WHERE (@TenantID IS NULL OR bill_tenantid = @TenantId) AND  (Bill_MemberCommonID = @MemberId ) and Bill_Status <> 'cancelled';");
                // Grouping by meco_type lets the caller apply the referral-source list itself,
                // since this batch has no FIND_IN_SET filter.
                ObjPriSbuilder.AppendLine("SELECT COUNT(*)as 'NoOfRefferedBY',meco_type FROM gym_memberCommon where (meco_ReferredBy= @MemberID ) GROUP BY meco_type;");
                ObjPriSbuilder.AppendLine(" SELECT cast(ifnull(SUM(Bipy_AmountPaid),'0') as decimal(14,4))AS TotalRevenue  FROM BillingPayment LEFT JOIN   Billing");
                ObjPriSbuilder.AppendLine("ON  bill_billingId=Bipy_BillNo");
                ObjPriSbuilder.AppendLine("WHERE (@TenantID IS NULL OR Bill_tenantid = @TenantId) AND   Bipy_ChequeStatus NOT IN('Bounced','return to customer')");
                ObjPriSbuilder.AppendLine("AND Bipy_Status <> 'cancel' AND  Bill_Status<>'cancelled'");
                ObjPriSbuilder.AppendLine("AND (Bill_MemberCommonID= @MemberId);");
                // This uses the same distinct-session summing as the gated version, with the
                // result cast to decimal.
                ObjPriSbuilder.AppendLine("Select  Cast(ifnull(SUM(Mepi_NoOfSession),'0') as decimal(14,4))As  NoofSessions  FROM");
                ObjPriSbuilder.AppendLine("(");
                ObjPriSbuilder.AppendLine("Select  Min(cast(Mepi_ActivationDate as datetime))  As ActivationDate, Mepi_NoOfSession  from  MemberProductInfo");
                ObjPriSbuilder.AppendLine("where (Mepi_MemberId= @MemberId ) and (@TenantID IS NULL OR Mepi_tenantId= @TenantId)");
                ObjPriSbuilder.AppendLine("Group  by Mepi_NoOfSession");
                ObjPriSbuilder.AppendLine(")OBJ;");
                ObjPriDS = SqlHelper.ExecuteDataset(ObjPriCon, CommandType.Text, Convert.ToString(ObjPriSbuilder), ObjPriParam);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ObjPriSbuilder = null;

            }

            return ObjPriDS;


        }

    
    /// <summary>
    /// Builds the four report parameters and returns a data reader opened from the connection
    /// string. The caller must read and dispose the reader, because the connection stays in use
    /// until then.
    /// </summary>
    public static MySqlDataReader FunGetReportRequests(int IntPriStatus, int IntPriCenterID,string StrPriParameters, int IntPriReportType)
    {
        MySqlDataReader ObjPriDR;
        MySqlParameter[] ParamArr = new MySqlParameter[4];
        try
        {
            ParamArr[0] = new MySqlParameter("@Status", MySqlDbType.Int32);
            ParamArr[1] = new MySqlParameter("@CenterID", MySqlDbType.Int32);
            ParamArr[2] = new MySqlParameter("@ReportType", MySqlDbType.Int32);
            ParamArr[3] = new MySqlParameter("@Parameters", SqlDbType.Xml);

            ParamArr[0].Value = IntPriStatus;
            ParamArr[1].Value = IntPriCenterID;
            ParamArr[2].Value = IntPriReportType;
            // Assigning Value replaces whatever the constructor stored, so the parameters string
            // is sent exactly as passed.
            ParamArr[3].Value = StrPriParameters;

            ObjPriDR= SqlHelper.ExecuteReader(DataProvider.GetConnectionString(), "proc_GetRequestedReport", ParamArr);
        }
        catch (Exception ex)
        {
            
            throw ex;
        }
        return ObjPriDR;
    }


    /// <summary>
    /// Uses the same four parameters as FunGetReportRequests but returns only the first result
    /// table, running on a connection taken from GetConnection.
    /// </summary>
    public static DataTable FunGetReportRequests_Datatable(int IntPriStatus, int IntPriCenterID, string StrPriParameters, int IntPriReportType)
    {
        MySqlParameter[] ParamArr = new MySqlParameter[4];

        try
        {
            ParamArr[0] = new MySqlParameter("@Status", MySqlDbType.Int32);
            ParamArr[1] = new MySqlParameter("@CenterID", MySqlDbType.Int32);
            ParamArr[2] = new MySqlParameter("@ReportType", MySqlDbType.Int32);
            ParamArr[3] = new MySqlParameter("@Parameters", SqlDbType.Xml);

            ParamArr[0].Value = IntPriStatus;
            ParamArr[1].Value = IntPriCenterID;
            ParamArr[2].Value = IntPriReportType;
            ParamArr[3].Value = StrPriParameters;
        return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), "proc_GetRequestedReport", ParamArr).Tables[0];
            
        }
        catch (Exception ex)
        {

            throw ex;
        }
       
    }



    /// <summary>
    /// Calls the procedure through its own data adapter rather than SqlHelper, which lets it set a
    /// 300-second command timeout for a long query. Fill adds every result set to the returned
    /// DataSet.
    /// </summary>
    public static DataSet FunGetEligibleCampaignMembers(int IntPriTenantID,int IntPriCampaignID)
    {
        DataSet ObjPriDs = new DataSet();

        try
        {
            using (MySqlConnection ObjPriCon = DataProvider.GetConnection())
            {
                ObjPriCon.Open();
                using (MySqlDataAdapter ObjPriAdapt = new MySqlDataAdapter(S_PROC_ELIGIBILECAMPAIGNMEMBER_GET, ObjPriCon))
                {
                    ObjPriAdapt.SelectCommand.CommandType = CommandType.StoredProcedure;
                    ObjPriAdapt.SelectCommand.CommandTimeout = 300;
                    // The parameter names carry no @ prefix and are written to match the
                    // procedure's own p_ parameter names.
                    ObjPriAdapt.SelectCommand.Parameters.Add(new MySqlParameter("p_TenantID", IntPriTenantID));
                    ObjPriAdapt.SelectCommand.Parameters.Add(new MySqlParameter("p_CampaignID", IntPriCampaignID));
                    ObjPriAdapt.Fill(ObjPriDs);
                }
            }
        }
        catch (Exception ex)
        {

            throw ex;
        }
        return ObjPriDs;
    }


    /// <summary>
    /// Returns the affected row count from the insert procedure, run within the caller's
    /// transaction.
    /// </summary>
    public static int FunSaveEligibleCampaignForMemberRequestInsert(MySqlParameter[] ObjPriParam, MySqlTransaction ObjPriTran)
    {
        int IntPriResult= 0;
        try
        {
            IntPriResult = SqlHelper.ExecuteNonQuery(ObjPriTran, S_PROC_ELIGIBLECAMPAIGNFORMEMBERREQUEST_INSERT, ObjPriParam);
        }
        catch (Exception ex)
        {
            throw ex;
        }

        return IntPriResult;
    }

    public static void FunCancelReportRequest(int IntPriRequestID)
    {
        try
        {
            // Cancels the report request with the given id; nothing is returned to the caller.
            SqlHelper.ExecuteNonQuery(DataProvider.GetConnection(), "proc_ReportRequest_Cancel",
                new MySqlParameter("@RequestID", IntPriRequestID));
        }
        catch (Exception ex)
        {
            
            throw ex;
        }
    }


    /// <summary>
    /// Sends all rows of ObjPriDt to the eligible-member insert procedure in one call, under a
    /// transaction this method creates and owns. It commits on success, rolls back on failure and
    /// then rethrows, and finally disposes the transaction and its connection.
    /// </summary>
    public static void FunProcessEligibleCampaignMember_Report(DataTable ObjPriDt)
    {
        MySqlTransaction ObjPriTran = null;

        try
        {
            // An empty table does nothing at all: no transaction is opened and no call is made.
            if (ObjPriDt.Rows.Count > 0)
            {
                ObjPriTran = DataProvider.GetTransaction();

                // Json.NET writes the DataTable as a JSON array with one object per row, keyed by
                // column name, and this array is passed as a single string parameter.
                MySqlParameter ParamXML = new MySqlParameter("p_ObjPriXML", JsonConvert.SerializeObject(ObjPriDt));

                MySqlCommand SqlCmd = new MySqlCommand("proc_EligibleCampaignMember_Insert");
                SqlCmd.CommandType = CommandType.StoredProcedure;
                SqlCmd.Transaction = ObjPriTran;
                SqlCmd.Connection = ObjPriTran.Connection;
                // A timeout of 0 lets the command run with no time limit.
                SqlCmd.CommandTimeout = 0;
                SqlCmd.Parameters.Add(ParamXML);
                SqlCmd.ExecuteNonQuery();
                

                if (ObjPriTran != null)
                {
                    // The commit happens only while the connection is still open.
                    if (ObjPriTran.Connection.State != ConnectionState.Closed)
                    {
                        ObjPriTran.Commit();
                    }
                }
            }
        }
        catch (System.Data.SqlClient.SqlException SqlEx)
        {
            if (ObjPriTran != null)
            {
                if (ObjPriTran.Connection.State != ConnectionState.Closed)
                {
                    ObjPriTran.Rollback();
                }
            }

            throw SqlEx;
        }
        catch (Exception Ex)
        {
            // Other failures land here. The transaction is rolled back if its connection is still
            // open, and the exception then goes back to the caller.
            if (ObjPriTran != null)
            {
                if (ObjPriTran.Connection.State != ConnectionState.Closed)
                {
                    ObjPriTran.Rollback();
                }
            }

            throw Ex;
        }
        finally
        {
            // Runs on every path after a transaction was obtained, releasing the transaction and
            // the connection it was bound to.
            if (ObjPriTran != null)
            {
                ObjPriTran.Dispose();
                ObjPriTran.Connection.Dispose();
            }
        }
    }

    /// <summary>
    /// Returns one page of generated eligible members for a request, starting at IntPriStartIndex
    /// and limited by IntPriMaxRows, from the first result table.
    /// </summary>
    public static DataTable FunGetGeneratedEligibleMembeForCampaign(int RequestID,int IntPriStartIndex, Int32? IntPriMaxRows)
    {
        MySqlParameter[] ParamArr = new MySqlParameter[3];
        try
        {
            ParamArr[0] = new MySqlParameter("@SrlNo", MySqlDbType.Int32);
            ParamArr[1] = new MySqlParameter("@StarIndex", MySqlDbType.Int32);
            ParamArr[2] = new MySqlParameter("@MaximumRows", MySqlDbType.Int32);

            ParamArr[0].Value = RequestID;
            ParamArr[1].Value = IntPriStartIndex;
            ParamArr[2].Value = IntPriMaxRows;

            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), "proc_GetAllEligibleMemberForCampaign_Excel", ParamArr).Tables[0];
        }
        catch (Exception ex)
        {
            
            throw ex;
        }
    }


    public static void CampaignContractLinkDelete(MySqlTransaction tran, MySqlParameter[] _param)
    {
        // Runs the delete procedure inside the caller's transaction; any result set it returns is
        // discarded.
        SqlHelper.ExecuteDataset(tran, S_PROC_CAMPAIGNCONTRACTLINKDELETE_SP, _param);        
    }

    /// <summary>
    /// Inserts contract products and additional payments for a campaign in one procedure call. The
    /// command runs on tran.Connection under tran, so the inserts stay pending until the caller
    /// commits. Returns the affected row count.
    /// </summary>
    public static int InsertCampaignContractDetails(MySqlTransaction tran,DataTable dtcontractproducts, DataTable dtadditionalpayment, int campaignid, int tenantid)
    {
            int Result = 0;
            // Each table is sent as a JSON array of row objects. For example, a single row with
            // ProductId 5 becomes [{"ProductId":5}].
            string JSONString_Param = JsonConvert.SerializeObject(dtcontractproducts);
            string JSONString_Param1 = JsonConvert.SerializeObject(dtadditionalpayment);


        MySqlConnection myConnection = null;
        try
        {
            MySqlCommand cmd = new MySqlCommand();
            myConnection = DataProvider.GetConnection();
            myConnection.Open();
            cmd.Transaction = tran;
            cmd.Connection = tran.Connection;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "InsertCampaignContractDetails_SP";
            cmd.Parameters.Add(new MySqlParameter("p_DT_Products", JSONString_Param));
            cmd.Parameters.Add(new MySqlParameter("p_DT_AdditionalPayment", JSONString_Param1));
            cmd.Parameters.Add(new MySqlParameter("p_campaignid", campaignid));
            cmd.Parameters.Add(new MySqlParameter("p_tenantid", tenantid));

            Result = cmd.ExecuteNonQuery();
            myConnection.Close();
            return Result;

        }
        catch (Exception SqlEx)
        {
            throw SqlEx;
        }
        finally
        {
            if (myConnection != null)
                myConnection.Close();
        }

    }

        #region Campaign Details on Campaign ID
        /// <summary>
        /// Returns the first result table of the campaign detail procedure for the campaign id that
        /// the caller passes in _param.
        /// </summary>
        public static DataTable GetCampaignDetails_byCampaignId(MySqlParameter[] _param)
        {
            using (MySqlConnection objSqlCon = GetConnection())
            {
                return SqlHelper.ExecuteDataset(objSqlCon, "GetCampaignDetails_ByCampaignID", _param).Tables[0];
            }
        }
        #endregion

    }
}
