/*
 * Reads purchase data from MySQL stored procedures: membership packages by product type, with and
 * without eligible campaigns, tax details, a duplicate contract group count, stock by key fob,
 * purchased membership details and base membership checks. Each method gets a connection from
 * DataProvider, runs one procedure through SqlHelper, and returns a DataSet, its first table or a
 * scalar. Nothing is shared between calls except the procedure name constants.
 */
using System;
using System.Data;
using System.Linq;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
using Newtonsoft.Json;

namespace AldeRix.VelneVik
{
    /// <summary>
    /// Stateless: each method is static and builds its own connection and parameters.
    /// </summary>
    public class purchase : DataProvider
    {
        private const string S_PROC_PURCHASE_GETPRODUCTPACKAGEBYPRODUCTTYPE = "proc_purchase_getProductPackageByProductType_ElligibleCampaign";
        private const string S_PROC_PURCHASE_GETPRODUCTPACKAGEBYPRODUCTTYPE_OFFLINE = "proc_purchase_getProductPackageByProductType_Offline";

        private const string S_PROC_CHECKDUPLICATECONTRACTGROUP = "proc_checkDuplicateContractGroup";
        private const string S_PROC_GETSTOCKBYKEYFOBID = "proc_GetStockByKeyfobID";
        private const string S_PROC_GETMEMBERSHIPPURCHASEDDETAIL_WITHHOSTUSERID = "Proc_getMembershipPurchasedDetail_WithHostUserId";
        private const string S_PROC_GETPRODUCTBASEMEMBERSHIP = "Proc_GetProductbasememberShip";
        private const string S_PROC_GETPRODUCTBASEMEMBERSHIP_Centralized = "Proc_GetProductbasememberShip_Centralized";

        private const string S_PROC_GETTAXCOMPLIANCEDETAILS_CENTRALIZED = "Proc_GetAllTaxDetails_ByCompanyId";
        private const string S_PROC_GETTAXCOMPLIANCEDETAILS_BYTENANT = "Proc_GetAllTaxDetails_ByTenantId";
        /// <summary>
        /// Builds eight named parameters, including the eligible campaigns as JSON, and returns
        /// every result set of the package procedure.
        /// </summary>
        public static DataSet GetMemberships(int IntPriTenantID, string IntPriProductTypeID, DataTable ObjPriElligibleCampDt, int IntPriMemberID, bool IsAgreement, string Now, int IntPriAgreementGraceDays, string StrPriShowOnWebsite)
        {
            DataSet ds = new DataSet();
            MySqlParameter[] objMySqlParameter = new MySqlParameter[8];

            // An empty ShowOnWebsite is turned into null before its parameter is built.
            if (StrPriShowOnWebsite == "")
            {
                StrPriShowOnWebsite = null;
            }
            // Renames the column in the caller's table, which keeps the new name afterwards. If
            // the table has no camp_campaignid column, this line throws.
            ObjPriElligibleCampDt.Columns["camp_campaignid"].ColumnName = "id";
            string jsonString = JsonConvert.SerializeObject(ObjPriElligibleCampDt);

            try
            {
                objMySqlParameter[0] = new MySqlParameter("@TenantID", IntPriTenantID);
                // A null or empty product type is sent as database NULL, not as an empty string.
                objMySqlParameter[1] = new MySqlParameter("@ProductType", (string.IsNullOrEmpty(IntPriProductTypeID)) ? (object)DBNull.Value : (object)IntPriProductTypeID);
                objMySqlParameter[2] = new MySqlParameter("@ElligibleCampaignIDs", jsonString);
                objMySqlParameter[3] = new MySqlParameter("@MemberID", IntPriMemberID);
                objMySqlParameter[4] = new MySqlParameter("@IsAgreement", IsAgreement);
                // A null Now is likewise sent as database NULL.
                objMySqlParameter[5] = new MySqlParameter("@Now", (Now == null) ? (object)DBNull.Value : (object)Now);
                objMySqlParameter[6] = new MySqlParameter("@AgreementGraceDays", IntPriAgreementGraceDays);
                objMySqlParameter[7] = new MySqlParameter("@ShowOnWebsite", (StrPriShowOnWebsite == "") ? (object)DBNull.Value : (object)StrPriShowOnWebsite);

                MySqlConnection sqlCon = DataProvider.GetConnection();
                ds = SqlHelper.ExecuteDataset(sqlCon, "Proc_purchase_getproductpackagebyproducttype_elligiblecampaign", objMySqlParameter);
                sqlCon.Close();

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                objMySqlParameter = null;
            }

            return ds;
        }
        /// <summary>
        /// Runs the by-tenant tax procedure with parameters the caller builds, and returns all
        /// result sets.
        /// </summary>
        public static DataSet GetTaxDetails(MySqlParameter[] param)
        {
            MySqlConnection conn = DataProvider.GetConnection();
            return SqlHelper.ExecuteDataset(conn, purchase.S_PROC_GETTAXCOMPLIANCEDETAILS_BYTENANT, param);
        }
        /// <summary>
        /// Offline variant: only tenant and product type, with explicitly typed parameters.
        /// </summary>
        public static DataSet GetMemberships_Offline(int IntPriTenantID, string IntPriProductTypeID)
        {
            DataSet ds = new DataSet();
            MySqlParameter[] objMySqlParameter = new MySqlParameter[2];

            try
            {
                objMySqlParameter[0] = new MySqlParameter("@TenantID", MySqlDbType.Int32);
                // The product type parameter is declared as VarChar with size 10.
                objMySqlParameter[1] = new MySqlParameter("@ProductType", MySqlDbType.VarChar, 10);
                objMySqlParameter[0].Value = IntPriTenantID;
                objMySqlParameter[1].Value = IntPriProductTypeID;
                using (MySqlConnection sqlCon = DataProvider.GetConnection())
                {
                    ds = SqlHelper.ExecuteDataset(sqlCon, S_PROC_PURCHASE_GETPRODUCTPACKAGEBYPRODUCTTYPE_OFFLINE, objMySqlParameter);
                }

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                objMySqlParameter = null;
            }

            return ds;
        }

        /// <summary>
        /// This method used to check duplicate ContractGroupName.
        /// </summary>
        /// <param name="CenterID"></param>
        /// <param name="ContractGroupName"></param>
        /// <returns></returns>
        public static int CheckDuplicateContractGroupName(int CenterID, string ContractGroupName)
        {
            int count = 0;

            try
            {
                using (MySqlConnection conn = DataProvider.GetConnection())
                {
                    // The direct cast unboxes, so it only succeeds when the procedure's scalar
                    // comes back as a 32-bit integer. A null result throws.
                    count = (int)SqlHelper.ExecuteScalar(conn, S_PROC_CHECKDUPLICATECONTRACTGROUP, new MySqlParameter("@ContractGroupName", ContractGroupName), new MySqlParameter("@CenterID", CenterID));
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return count;

        }

        /// <summary>
        /// This method is used to get Stock details from keyfobid
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable FunGetStockByKeyFobID(MySqlParameter[] param)
        {
            DataTable dataTable=new DataTable();
            try
            {
                using (MySqlConnection conn = DataProvider.GetConnection())
                {
                    // Returns only the first result set; a procedure that returns none makes
                    // Tables[0] throw.
                    dataTable = SqlHelper.ExecuteDataset(conn, S_PROC_GETSTOCKBYKEYFOBID, param).Tables[0];
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return dataTable;
        }

        /// <summary>
        /// THis is used to get contract details 
        /// </summary>
        /// <param name="memberproductinfoids"></param>
        /// <returns></returns>

        public static DataTable GetMemberDetails_WithHostUserid(string memberproductinfoids)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            { return SqlHelper.ExecuteDataset(conn, S_PROC_GETMEMBERSHIPPURCHASEDDETAIL_WITHHOSTUSERID, memberproductinfoids).Tables[0]; }
        }

        /// <summary>
        /// This method is used to check basemembership available for member
        /// </summary>
        /// <param name="Memberid"></param>
        /// <param name="productids"></param>
        /// <returns></returns>
        public static DataTable CheckBaseMemberShipAvailable(int Memberid, string productids)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            { return SqlHelper.ExecuteDataset(conn, S_PROC_GETPRODUCTBASEMEMBERSHIP,Memberid, productids).Tables[0]; }
        }
        /// <summary>
        /// Same call shape as CheckBaseMemberShipAvailable, but it runs the centralized procedure.
        /// </summary>
        public static DataTable CheckBaseMemberShipAvailableCentralized(int Memberid, string productids)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            { return SqlHelper.ExecuteDataset(conn, S_PROC_GETPRODUCTBASEMEMBERSHIP_Centralized, Memberid, productids).Tables[0]; }
        }
    }
}
