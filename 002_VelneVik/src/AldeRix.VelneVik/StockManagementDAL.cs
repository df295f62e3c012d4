/*
 * Wraps the stock module's stored procedures as static methods that each run one procedure and
 * return a DataSet, its first DataTable, a row count, or a scalar converted to a number. Read and
 * report methods open their own connection through the inherited GetConnection. Several insert and
 * update methods instead run on a MySqlTransaction supplied by the caller and never commit, so the
 * caller must commit or roll back once all its calls are done. JSON arrives either as a string the
 * caller has already built or as a DataTable that FunSaveBatchData or
 * FunGet_Lot_Information_Adjust serializes with Json.NET. Every catch block rethrows the caught
 * exception, so any failure reaches the caller.
 */
using System;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using AldeRix.FFBusinessEntity;

namespace AldeRix.VelneVik
{
    /// <summary>
    /// Stock Management DAL
    /// </summary>
    public class StockManagementDAL : DataProvider
    {
        #region Constants

        /// <summary>
        /// Stored procedure names. Each method passes one of these to SqlHelper or to a
        /// MySqlCommand as the command text, so a value must match the procedure name in the
        /// database exactly. If a value no longer matches a procedure, the call fails at run time,
        /// not at compile time.
        /// </summary>
        private const string s_proc_stockcategory_insert = "stock_category_insert";
        private const string s_proc_stockcategory_update = "stock_category_update";
        private const string s_proc_stockcategory_getsingle = "stock_category_getsingle";
        private const string s_proc_stockcategory_getall = "stock_category_getall";

        /// <summary>
        /// Subcategory procedures follow the same insert, update, get-single and get-all split as
        /// the category procedures above. Each has a wrapper method of the same shape below.
        /// </summary>
        private const string s_proc_stocksubcategory_insert = "stock_subcategory_insert";
        private const string s_proc_stocksubcategory_update = "stock_subcategory_update";
        private const string s_proc_stocksubcategory_getsingle = "stock_subcategory_getsingle";
        private const string s_proc_stocksubcategory_getall = "stock_subcategory_getall";

        private const string s_proc_stockattribute_insert = "stock_attribute_insert";
        private const string s_proc_stockattribute_update = "stock_attribute_update";
        private const string s_proc_stockattribute_getsingle = "stock_attribute_getsingle";
        private const string s_proc_stockattribute_getall = "stock_attribute_getall";
        /// <summary>
        /// The user and Inward-user attribute lists are separate procedures, reached through
        /// stockattributegetalluser and stockattributegetallInwarduser. Changing one procedure
        /// therefore does not change the other list.
        /// </summary>
        private const string s_StockAttributegetAll_user = "StockAttributegetAll_user";
        private const string S_STOCKATTRIBUTEGETALL_INWARD_USER = "StockAttributegetAll_Inward_user";
        private const string s_proc_stockattribute_getallForGrid = "Stock_Attribute_getAllForGrid";

        private const string s_proc_stockattributevalues_insert = "stock_attributevalues_insert";
        private const string s_proc_stockattributevalues_update = "stock_attributevalues_update";
        private const string s_proc_stockattributevalues_getsingle = "stock_attributevalues_getsingle";
        private const string s_proc_stockattributevalues_getall = "stock_attributevalues_getall";
        /// <summary>
        /// The grid variants of the attribute and attribute-value lists are separate procedures
        /// from the plain get-all ones, so each can return its own set of columns.
        /// </summary>
        private const string s_proc_stockattributevalues_getallForGrid = "Stock_AttributeValues_GetAllForGrid";

        //For Edit SKU
        private const string s_proc_editsku_dropdown_category = "stock_categorydropdown_editsku";
        private const string s_proc_editsku_dropdown_subcategory = "stock_subcategorydropdown_editsku";
        private const string s_proc_editsku_dropdown_sku = "stock_skudropdown_editsku";
        private const string s_proc_editsku_getallsku = "editsku_getallsku";
        /// <summary>
        /// Lot-level current stock for one SKU. getlot_currentstock_byskuid keeps only the first
        /// result set this procedure returns.
        /// </summary>
        private const string s_proc_sku_lotcurrentstock_getbyskuid = "Stock_Lot_CurrentStock_getBySKUId";

        /// <summary>
        /// Category, subcategory and stock lookups for the general screens. The next block repeats
        /// them as separate Inward procedures, so editing a general procedure leaves its Inward
        /// counterpart as it was.
        /// </summary>
        private const string s_Proc_AllCategory_Get = "Proc_AllCategory_Get";
        private const string s_Proc_AllSubCategory_Get = "Proc_AllSubCategory_Get";
        private const string s_Proc_AllStock_Get = "Proc_AllStock_Get";
        private const string S_PROC_SKUDETAILS_GETALL = "Proc_SkuDetails_GetAll";

        private const string s_Proc_AllCategory_Inward_Get = "Proc_AllCategory_Inward_Get";
        private const string s_Proc_AllSubCategory_Inward_Get = "Proc_AllSubCategory_Inward_Get";
        private const string s_Proc_AllStock_Inward_Get = "Proc_AllStock_Inward_Get";
        private const string S_PROC_STOCK_FOR_INWARD_GETALL = "Proc_Stock_For_Inward_GetAll";
        private const string S_PROC_SKUDETAILS_Inward_GETALL = "Proc_SkuDetails_Inward_GetAll";

        /// <summary>
        /// Inward stock has a listing procedure and a separate export procedure, used by
        /// InwardStock_GetAll and InwardStock_GetAll_Export.
        /// </summary>
        private const string S_PROC_INWARDSTOCK_GETALL = "Proc_InwardStock_GetAll";
        private const string S_PROC_INWARDSTOCK_GETALL_EXPORT = "Proc_InwardStock_GetAll_Export";
        private const string S_PROC_CENTERS_GETALL = "Proc_Centers_GetAll";
        private const string S_PROC_CENTERS_GETALLNEW = "Proc_Centers_GetAll_New";

        private const string s_proc_editsku_getallcenters = "editsku_getcenters";
        /// <summary>
        /// These write procedures are run by methods that take the caller's MySqlTransaction:
        /// Stock_Insert, Stock_DeFaultConfiguration_Insert, Stock_AssignCenter,
        /// DynamicAttribute_Insert and Sku_Images_Insert. Their effects commit or roll back
        /// together with the rest of the caller's work.
        /// </summary>
        private const string S_PROC_STOCK_INSERT = "Proc_Stock_Insert";
        private const string S_PROC_STOCK_DEFAULTCONFIGURATION_INSERT = "Proc_Stock_DeFaultConfiguration_Insert";
        private const string S_PROC_STOCK_ASSIGNCENTER = "Proc_Stock_AssignCenter";
        private const string S_PROC_DYNAMICATTRIBUTE_INSERT = "Proc_DynamicAttribute_Insert";
        private const string S_SKU_IMAGES_INSERT = "Sku_Images_Insert";

        private const string S_PROC_DYNAMICATTRIBUTE_GETALL = "Proc_DynamicAttribute_GetAll";

        /// <summary>
        /// Run by editsku_skuupdate on the caller's transaction, never on a connection of its own.
        /// </summary>
        private const string s_proc_editsku_update = "stock_update_editsku";

        private const string S_PROC_GETCENTERWISESUBCATEGORY = "proc_GetCenterWiseSubCategory";
        private const string S_PROC_GETSKUNAMEBYSUBCATEGORY = "proc_GetSKUNameBySubCategory";
        private const string S_PROC_STOCKPRODUCTLINKINSERT = "proc_StockProductLinkInsert";
        private const string S_PROC_GETSTOCKPRODUCTLINK = "proc_Stock_ProductGroupSummary";

        /// <summary>
        /// Run by editsku_assignedcenter_markinactive on the caller's transaction, so the center
        /// change and the edit-SKU update can commit or roll back as one unit.
        /// </summary>
        private const string s_proc_markinactiveassignedcenters_byskuid = "stock_assigncenter_markinactive_byskuid";
        private const string s_proc_editsku_getdynamicattribute = "Stock_AttributeData_editsku";

        private const string S_PROC_OUTWARDSTOCK_MEMBERSHIP = "proc_OutwardStock_Membership";
        private const string S_SKU_ALLOCATED_MEMBERSHIP_GETALL = "Sku_Allocated_Membership_GetAll";
        private const string S_GROUP_ALLOCATED_MEMBERSHIP_GETALL = "Group_Allocated_Membership_GetAll";
        private const string S_PROC_STOCK_MEMBERSHIPNAME_GETALL = "Proc_Stock_MembershipName_GetAll";

        private const string S_PROC_GETSTOCKSUBCATEGORY = "proc_GetStockSubCategory";
        private const string S_PROC_GETSTOCKCURRENTDROPDOWNS = "proc_GetStockCurrentDropdowns";
        /// <summary>
        /// The _New variant receives the caller's full parameter array. The older procedure is
        /// called with a company code and user id that FunStockCurrent_Sku_FillDropdowns builds
        /// itself.
        /// </summary>
        private const string S_PROC_GETSTOCKCURRENTDROPDOWNS_NEW = "proc_GetStockCurrentDropdowns_New";
        /// <summary>
        /// Two procedures whose names differ only by an underscore.
        /// FunGetStockOutwardDropdowns_Filters uses the first and
        /// FunGetStockOutwardDropdownsFilters uses the second, so keep each method paired with its
        /// own constant.
        /// </summary>
        private const string S_PROC_GETSTOCKOUTWARDDROPDOWNS_FILTERS = "proc_GetStockOutwardDropdowns_Filters";
        private const string S_PROC_GETSTOCKOUTWARDDROPDOWNSFILTERS = "proc_GetStockOutwardDropdownsFilters";
        private const string S_PROC_CURRENTSTOCK_GETALL = "Proc_CurrentStock_GetAll";
        /// <summary>
        /// The on-screen current-stock search (FunGetStockCurrentReport) and its export
        /// (FunGetStockCurrentReport_Export) take different parameter lists in a different order.
        /// See those methods before changing either procedure.
        /// </summary>
        private const string S_PROC_GETSTOCKCURRENTSEARCHDATA = "Proc_Stock_CurrentStock";
        private const string S_PROC_STOCK_CURRENTSTOCK_EXPORT = "Proc_Stock_CurrentStock_Export";
        private const string S_PROC_STOCK_VIEWADJUSTMENT_EXPORT = "Proc_Stock_ViewAdjustment_Export";

        //Stock Return
        private const string s_proc_stockreturn_membershiptype = "stockreturn_membershiptype_dropdown";
        /// <summary>
        /// Stock-return dropdown procedures. Each wrapper in the Stock Return region returns only
        /// the first table these produce.
        /// </summary>
        private const string s_proc_stockreturn_membership = "stockreturn_membership_dropdown";
        private const string s_proc_stockreturn_category = "stockreturn_category_dropdown";
        private const string s_proc_stockreturn_subcategory = "stockreturn_subcategory_dropdown";
        private const string s_proc_stockreturn_sku = "stockreturn_sku_dropdown";
        private const string s_proc_stockreturn_getoutward = "stockreturn_getoutworddetails";
        private const string S_PROC_STOCKOUTWARDDETILS_GETALL = "Proc_StockOutwardDetils_GetAll";

        //To show Outward, Inward, Adjustment reports
        private const string S_PROC_STOCK_OUTWARD_SKUWISE_REPORT = "Proc_Stock_Outward_SKUWise_Report";
        /// <summary>
        /// Outward and inward reports come in SKU-wise and date-wise procedures. Each has a wrapper
        /// that takes a caller-built parameter array and returns the whole DataSet.
        /// </summary>
        private const string S_PROC_STOCK_OUTWARD_DATEWISE_REPORT = "Proc_Stock_Outward_DateWise_Report";
        private const string S_PROC_STOCK_INWARD_SKUWISE_REPORT = "Proc_Stock_Inward_SKUWise_Report";
        private const string S_PROC_STOCK_INWARD_DATEWISE_REPORT = "Proc_Stock_Inward_DateWise_Report";
        private const string S_PROC_GETSTOCKINWARDDROPDOWNSFILTERS = "proc_GetStockInwardDropdownsFilters";
        private const string S_STOCK_ADDITIONALFIELD_GETALL = "Stock_AdditionalField_getAll";

        /// <summary>
        /// View Adjustment is called with four Int32 values (company, center and two paging
        /// numbers). Its export procedure is called with only company and center.
        /// </summary>
        private const string S_PROC_STOCK_VIEWADJUSTMENT = "Proc_Stock_ViewAdjustment";
        private const string S_PROC_STOCK_ATRRIBUTEVALUE_GETALL = "proc_Stock_AtrributeValue_GetAll";

        /// <summary>
        /// Stock group procedures: search, save, product lookup, product linking, list, and group
        /// details used by GroupDetails_Get.
        /// </summary>
        private const string S_PROC_STOCKGROUP_SEARCH = "proc_StockGroup_Search";
        private const string S_PROC_STOCK_GROUPSAVE = "proc_Stock_GroupSave";
        private const string S_PROC_STOCK_GETPRODUCTGROUP = "proc_Stock_GetProductGroup";
        private const string S_PROC_STOCK_LINKGROUPTOPRODUCT = "proc_Stock_LinkGroupToProduct";
        private const string S_PROC_STOCKGROUP_GETALL = "proc_StockGroup_GetAll";
        private const string S_PROC_GROUPDETAILS_GET = "Proc_GroupDetails_Get";


        private const string S_PROC_SKU_LOTDETAILS = "Proc_Sku_LotDetails";
        /// <summary>
        /// Called from two places. StockAdjust_Information passes a ready JSON string through
        /// SqlHelper, and FunGet_Lot_Information_Adjust serializes a DataTable itself and fills
        /// through a MySqlDataAdapter.
        /// </summary>
        private const string S_PROC_LOT_INFORMATION_ADJUST = "PROC_Lot_Information_Adjust";
        private const string S_PROC_STOCK_ADJUSTMENT_DATEWISE_REPORT = "Proc_Stock_Adjustment_DateWise_Report";
        private const string S_PROC_STOCK_ADJUSTMENT_SKUWISE_REPORT = "Proc_Stock_Adjustment_SKUWise_Report";
        private const string S_PROC_STOCK_ADJUSTMENT_SKWISE_EXPORTTOEXCEL = "Proc_Stock_Adjustment_SKUWise_Exporttoexcel";
        private const string S_PROC_STOCK_TRANSACTIONS = "Proc_Stock_Transactions";
        private const string S_PROC_STOCK_ASSIGNCENTER_EDITSKU = "Proc_Stock_AssignCenter_EditSku";
        private const string S_PROC_INWARDSTOCK_INSERT = "Proc_InwardStock_Insert";
        private const string S_PROC_STOCKRETURN_INSERT = "Proc_Stockreturn_Insert";
        /// <summary>
        /// Inward, return and adjustment inserts. InwardStock_Insert and StockAdjust_Insert each
        /// run on a connection of their own, not on a caller transaction.
        /// </summary>
        private const string S_STOCKADJUST_INSERT = "StockAdjust_Insert";
        #endregion
        
        /// <summary>
        /// Runs Proc_Stock_Insert on the caller's transaction and converts the scalar result to
        /// int. A null scalar becomes 0, while DBNull makes Convert.ToInt32 throw
        /// InvalidCastException. Nothing is committed here, so the row stays pending until the
        /// caller commits that same transaction.
        /// </summary>
        public static int Stock_Insert(MySqlTransaction tran, MySqlParameter[] Param)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PROC_STOCK_INSERT, Param));
        }
        /// <summary>
        /// Same pattern as Stock_Insert, for the default-configuration procedure. Pass the same
        /// transaction to both so the two writes commit or roll back together.
        /// </summary>
        public static int Stock_DeFaultConfiguration_Insert(MySqlTransaction tran, MySqlParameter[] Param)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PROC_STOCK_DEFAULTCONFIGURATION_INSERT, Param));
        }
        #region Methods


        /// <summary>
        /// save the stock cateogry
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static int stockcategoryinsert(MySqlParameter[] Param)
        {
            // Each call gets a connection and returns the insert procedure's scalar result as int,
            // with the same conversion rules as Stock_Insert. No caller transaction is involved,
            // so each call stands on its own.
            using (MySqlConnection conn = GetConnection())
            {
                return Convert.ToInt32(SqlHelper.ExecuteScalar(GetConnection(), s_proc_stockcategory_insert, Param));
            }
        }
        /// <summary>
        /// save the stock sub cateogry
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static int stocksubcategoryinsert(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Same shape as stockcategoryinsert. The int comes from the subcategory
                // procedure's scalar result, not from a row count.
                return Convert.ToInt32(SqlHelper.ExecuteScalar(GetConnection(), s_proc_stocksubcategory_insert, Param));
            }
        }
        /// <summary>
        /// save the stock attribute
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static int stockattributeinsert(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // The attribute insert returns the procedure's scalar result as int. A DBNull
                // scalar throws rather than yielding 0.
                return Convert.ToInt32(SqlHelper.ExecuteScalar(GetConnection(), s_proc_stockattribute_insert, Param));
            }
        }
        /// <summary>
        /// save the stock attribute values
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static int stockattributevaluesinsert(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // The attribute-value insert works like the other standalone inserts: it uses its
                // own connection and returns the scalar as int.
                return Convert.ToInt32(SqlHelper.ExecuteScalar(GetConnection(), s_proc_stockattributevalues_insert, Param));
            }
        }

        /// <summary>
        /// Unlike the other inserts, this runs ExecuteNonQuery, so the Int64 returned is the
        /// affected-row count widened from int. It runs on the caller's transaction and does not
        /// commit.
        /// </summary>
        public static Int64 Sku_Images_Insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            return Convert.ToInt64(SqlHelper.ExecuteNonQuery(tran, S_SKU_IMAGES_INSERT, param));
        }

        /// <summary>
        /// update the stock cateogry
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static int stockcategoryupdate(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Returns the affected-row count that ExecuteNonQuery reports for the update
                // procedure. A result of 0 means the procedure reported no rows changed.
                return SqlHelper.ExecuteNonQuery(GetConnection(), s_proc_stockcategory_update, Param);
            }
        }
        /// <summary>
        /// update the stock sub cateogry
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static int stocksubcategoryupdate(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Subcategory update: same row-count result as stockcategoryupdate, on a
                // connection of its own.
                return SqlHelper.ExecuteNonQuery(GetConnection(), s_proc_stocksubcategory_update, Param);
            }
        }
        /// <summary>
        /// update the stock attribute
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static int stockattributeupdate(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Attribute update returns the reported row count. No transaction spans this call,
                // so each update stands alone.
                return SqlHelper.ExecuteNonQuery(GetConnection(), s_proc_stockattribute_update, Param);
            }
        }
        /// <summary>
        /// update the stock attribute values
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static int stockattributevaluesupdate(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Attribute-value update. Same contract as the other update wrappers: own
                // connection, row count returned.
                return SqlHelper.ExecuteNonQuery(GetConnection(), s_proc_stockattributevalues_update, Param);
            }
        }

        /// <summary>
        /// The parameter array comes before the transaction here, the reverse of Stock_Insert's
        /// order. The update runs on the caller's transaction and returns its row count without
        /// committing.
        /// </summary>
        public static int editsku_skuupdate(MySqlParameter[] Param, MySqlTransaction tran)
        {
            return SqlHelper.ExecuteNonQuery(tran, s_proc_editsku_update, Param);
        }

        /// <summary>
        /// Takes its arguments in the same order as editsku_skuupdate. Running both on one
        /// transaction makes the SKU update and the center deactivation commit or roll back as a
        /// unit.
        /// </summary>
        public static int editsku_assignedcenter_markinactive(MySqlParameter[] Param, MySqlTransaction tran)
        {
            return SqlHelper.ExecuteNonQuery(tran, s_proc_markinactiveassignedcenters_byskuid, Param);
        }

        /// <summary>
        /// get the stock cateogry by id
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet stockcategorygetsingle(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Returns the whole DataSet from the get-single procedure, including any empty
                // table. Reading the row is up to the caller.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockcategory_getsingle, Param);
            }
        }
        /// <summary>
        /// get the stock sub cateogry by id
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet stocksubcategorygetsingle(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Subcategory lookup by the caller's parameters. The DataSet is returned as the
                // procedure produced it.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stocksubcategory_getsingle, Param);
            }
        }
        /// <summary>
        /// get the stock attribute by id
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet stockattributegetsingle(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Single attribute lookup. The result is a disconnected DataSet, so it stays
                // readable after the connection is disposed.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockattribute_getsingle, Param);
            }
        }
        /// <summary>
        /// get the stock attribute values by id
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet stockattributevaluesgetsingle(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Single attribute-value lookup. Same shape as the other get-single wrappers.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockattributevalues_getsingle, Param);
            }
        }

        /// <summary>
        /// Gets the centers list
        /// </summary>
        /// <param name="Param">Parameter's</param>
        /// <returns></returns>
        public static DataSet Centers_GetAll(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Both center lists take caller-built parameters. The _New method below runs a
                // different procedure with the same calling shape, so choose the method by the
                // procedure wanted.
                return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_CENTERS_GETALL, Param);
            }
        }


        public static DataSet Centers_GetAll_New(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_CENTERS_GETALLNEW, Param);
            }
        }

        /// <summary>
        /// get all the stock cateogry
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet stockcategorygetall(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Returns the full category list DataSet, with whatever filters the caller's
                // parameters carry.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockcategory_getall, Param);
            }
        }
        /// <summary>
        /// get all the stock sub cateogry
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet stocksubcategorygetall(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Full subcategory list. Filtering depends entirely on the parameters the caller
                // built.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stocksubcategory_getall, Param);
            }
        }
        /// <summary>
        /// get all the stock attribute
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet stockattributegetall(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Full attribute list. The grid and user variants below are separate procedures.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockattribute_getall, Param);
            }
        }

        public static DataSet stockattributegetalluser(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // User-scoped attribute list. The Inward variant below has the same signature but
                // a different procedure.
                return SqlHelper.ExecuteDataset(GetConnection(), s_StockAttributegetAll_user, Param);
            }
        }

        public static DataSet stockattributegetallInwarduser(MySqlParameter[] Param) {
            using (MySqlConnection conn = GetConnection()) {
                // Inward-user attribute list, returned as the whole DataSet.
                return SqlHelper.ExecuteDataset(GetConnection(), S_STOCKATTRIBUTEGETALL_INWARD_USER, Param);
            }
        }

        /// <summary>
        /// Additional Field get All
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet SORAdditionalField_getAll(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Runs Stock_AdditionalField_getAll and returns its DataSet unchanged.
                return SqlHelper.ExecuteDataset(GetConnection(), S_STOCK_ADDITIONALFIELD_GETALL, Param);
            }
        }

        /// <summary>
        /// get all the stock attribute for grid
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet stockattributegetallforgrid(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Attribute list for a grid. This is a separate procedure from
                // stockattributegetall, so its columns can differ.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockattribute_getallForGrid, Param);
            }
        }
        /// <summary>
        /// get all the stock attribute values
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet stockattributevaluesgetall(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // All attribute values, returned as the procedure's DataSet.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockattributevalues_getall, Param);
            }
        }
        /// <summary>
        /// get all the stock attribute values for grid
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet stockattributevaluesgetallforgrid(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Attribute values for a grid, from their own procedure.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockattributevalues_getallForGrid, Param);
            }
        }

        /// <summary>
        /// Category Get
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet AllCategory_Get(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // General category lookup. The Inward screens use AllCategory_Inward_Get instead,
                // which runs a different procedure.
                return SqlHelper.ExecuteDataset(GetConnection(), s_Proc_AllCategory_Get, Param);
            }
        }
        /// <summary>
        /// SubCategory Get By CategoryId
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet AllSubCategory_Get(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // General subcategory lookup. The caller's parameters decide which subcategories
                // come back.
                return SqlHelper.ExecuteDataset(GetConnection(), s_Proc_AllSubCategory_Get, Param);
            }
        }
        /// <summary>
        /// Stock Get By SubCategoryId and Filter
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet AllStock_Get(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // General stock lookup with the caller's filter parameters.
                return SqlHelper.ExecuteDataset(GetConnection(), s_Proc_AllStock_Get, Param);
            }
        }

        public static DataTable SkuDetails_GetAll(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Returns only the first result set. Tables[0] throws IndexOutOfRangeException
                // when the procedure produces no result set at all, so an empty list needs the
                // procedure to still return an empty result.
                return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_SKUDETAILS_GETALL, Param).Tables[0];
            }
        }


        /// <summary>
        /// Inward Category Get
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet AllCategory_Inward_Get(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Inward category lookup. Same shape as AllCategory_Get, but against the Inward
                // procedure.
                return SqlHelper.ExecuteDataset(GetConnection(), s_Proc_AllCategory_Inward_Get, Param);
            }
        }
        /// <summary>
        /// Inward SubCategory Get By CategoryId
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet AllSubCategory_Inward_Get(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Inward subcategory lookup, separate from the general one.
                return SqlHelper.ExecuteDataset(GetConnection(), s_Proc_AllSubCategory_Inward_Get, Param);
            }
        }
        /// <summary>
        /// Inward Stock Get By SubCategoryId and Filter
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet AllStock_Inward_Get(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Inward stock lookup, returned as a DataSet.
                return SqlHelper.ExecuteDataset(GetConnection(), s_Proc_AllStock_Inward_Get, Param);
            }
        }

        /// <summary>
        /// Stock Get for Inward
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet Stock_For_Inward_GetAll(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Stock rows for the inward screen, returned as the whole DataSet.
                return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_STOCK_FOR_INWARD_GETALL, Param);
            }
        }

        public static DataTable SkuDetails_Inward_GetAll(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Same first-table rule as SkuDetails_GetAll, but against the Inward SKU details
                // procedure.
                return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_SKUDETAILS_Inward_GETALL, Param).Tables[0];
            }
        }

        public static DataSet InwardStock_GetAll(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Runs on the connection from the using block, which is disposed when the method
                // returns. The DataSet it returns is disconnected, so it stays usable after that.
                return SqlHelper.ExecuteDataset(conn, S_PROC_INWARDSTOCK_GETALL, Param);
            }
        }

        public static DataSet InwardStock_GetAll_Export(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Export counterpart of InwardStock_GetAll, running its own procedure with the
                // caller's parameters.
                return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_INWARDSTOCK_GETALL_EXPORT, Param);
            }
        }

        /// <summary>
        /// get all the Edit Sku
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet editsku_getallsku(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Lists SKUs for the edit-SKU screen. The dropdown and center methods below feed
                // the same screen.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_editsku_getallsku, Param);
            }
        }
        /// <summary>
        /// get all the Edit Sku centers
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet editsku_getallcenters(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Centers for the edit-SKU screen, returned as a DataSet.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_editsku_getallcenters, Param);
            }
        }

        /// <summary>
        /// get all the Edit Sku  Dynamic Attributes
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet editsku_getalldynamicattribute(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Dynamic attribute data for the edit-SKU screen.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_editsku_getdynamicattribute, Param);
            }
        }

        public static DataTable getlot_currentstock_byskuid(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Current stock per lot for a SKU. Only the first table is returned, and a
                // procedure without a result set makes Tables[0] throw.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_sku_lotcurrentstock_getbyskuid, Param).Tables[0];
            }
        }

        public static int Stock_AssignCenter_EditSku(MySqlTransaction ObjTran, MySqlParameter[] Param)
        {
            // Runs on the caller's transaction and returns the affected-row count. Unlike
            // Stock_AssignCenter, it takes a parameter array rather than a JSON string.
            return SqlHelper.ExecuteNonQuery(ObjTran, S_PROC_STOCK_ASSIGNCENTER_EDITSKU, Param);
        }

        public static int Stock_AssignCenter(MySqlTransaction ObjTran, string objJSON)
        {
            // Passes the JSON text as a plain value to the SqlHelper overload that takes values
            // instead of MySqlParameter objects, so no parameter name is set here. The string must
            // be the single argument the procedure takes. The scalar result is converted to int
            // under the caller's transaction.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(ObjTran, S_PROC_STOCK_ASSIGNCENTER, objJSON));
        }

        public static int DynamicAttribute_Insert(MySqlTransaction ObjTran, string objJSON)
        {
            // Same value-passing form as Stock_AssignCenter: one JSON string, the caller's
            // transaction, and a scalar converted to int.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(ObjTran, S_PROC_DYNAMICATTRIBUTE_INSERT, objJSON));
        }
        public static int InwardStock_Insert(string objJSON)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Standalone inward insert: the JSON string goes in as a plain value on a
                // connection of its own, and the scalar comes back as int.
                return Convert.ToInt32(SqlHelper.ExecuteScalar(conn, S_PROC_INWARDSTOCK_INSERT, objJSON));
            }
        }

        public static int StockAdjust_Insert(string objJSON)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Sends the adjustment JSON as a plain value and returns the affected-row count,
                // not a scalar.
                return SqlHelper.ExecuteNonQuery(conn, S_STOCKADJUST_INSERT, objJSON);
            }
        }

        public static DataTable StockAdjust_Information(string objJSON)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Same procedure as FunGet_Lot_Information_Adjust, but fed a ready JSON string and
                // read through SqlHelper. Only the first table is returned.
                return SqlHelper.ExecuteDataset(conn, S_PROC_LOT_INFORMATION_ADJUST, objJSON).Tables[0];
            }
        }
        /// <summary>
        /// get all the Edit Sku Category Dropdown
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet editsku_category_dropdown(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Edit-SKU category dropdown. Returns the whole DataSet rather than a single
                // table.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_editsku_dropdown_category, Param);
            }
        }
        /// <summary>
        /// get all the Edit Sku SubCategory Dropdown
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet editsku_subcategory_dropdown(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Edit-SKU subcategory dropdown, with the caller supplying whatever filter the
                // procedure expects.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_editsku_dropdown_subcategory, Param);
            }
        }
        /// <summary>
        /// get all the Edit Sku Sku Dropdown
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet editsku_skuname_dropdown(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Edit-SKU SKU-name dropdown, returned as a DataSet.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_editsku_dropdown_sku, Param);
            }
        }
        /// <summary>
        /// get all the Dynamic Attributes
        /// </summary>
        /// <param name="Param"></param>
        /// <returns></returns>
        public static DataSet DynamicAttribute_GetAll(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // All dynamic attributes, as a DataSet.
                return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_DYNAMICATTRIBUTE_GETALL, Param);
            }
        }

        #region Stock Return
        /// <summary>
        /// Each stock-return dropdown returns only its procedure's first table. As with the other
        /// Tables[0] methods, a procedure that yields no result set makes the call throw instead of
        /// returning an empty table.
        /// </summary>
        public static DataTable stockreturn_membershiptype_dropdown(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockreturn_membershiptype, Param).Tables[0];
            }
        }
        public static DataTable stockreturn_membership_dropdown(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockreturn_membership, Param).Tables[0];
            }
        }
        public static DataTable stockreturn_category_dropdown(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockreturn_category, Param).Tables[0];
            }
        }
        public static DataTable stockreturn_subcategory_dropdown(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockreturn_subcategory, Param).Tables[0];
            }
        }
        public static DataTable stockreturn_sku_dropdown(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockreturn_sku, Param).Tables[0];
            }
        }
       
        public static DataTable stockreturn_getoutwarddetails(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Outward details for a stock return, as the first table of the procedure's
                // result.
                return SqlHelper.ExecuteDataset(GetConnection(), s_proc_stockreturn_getoutward, Param).Tables[0];
            }
        }
        #endregion

        public static DataTable FunGetCenterWiseSubCategory(int IntPriCenterCode)
        {
            MySqlParameter[] Param = new MySqlParameter[1];
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    Param[0] = new MySqlParameter("@IntPriCenterID", MySqlDbType.Int32);
                    Param[0].Value = IntPriCenterCode;

                    return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_GETCENTERWISESUBCATEGORY, Param).Tables[0];
                }
            }
            catch (Exception ex)
            {
                // Rethrows the caught exception so the caller sees the failure. The finally block
                // below still runs first.
                throw ex;
            }
            finally
            {
                // Clearing the local array does not change the result, because the table was
                // already taken as the return value before the finally runs.
                Param = null;
            }
        }

        /// <summary>
        /// Load SKU Based on Center and Subcategory
        /// </summary>
        /// <param name="IntPriCenterID"></param>
        /// <param name="IntPriSubCategoryID"></param>
        /// <returns></returns>
        public static DataTable FunGetSKUNameBySubCategory(int IntPriCenterID, int IntPriSubCategoryID)
        {
            // Two Int32 parameters, center first and subcategory second, each paired with its
            // value by index below.
            MySqlParameter[] Param = new MySqlParameter[2];
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    Param[0] = new MySqlParameter("@IntPriCenterID", MySqlDbType.Int32);
                    Param[1] = new MySqlParameter("@IntPriSubCategoryID", MySqlDbType.Int32);

                    Param[0].Value = IntPriCenterID;
                    Param[1].Value = IntPriSubCategoryID;

                    return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_GETSKUNAMEBYSUBCATEGORY, Param).Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Param = null;
            }
        }

        /// <summary>
        /// Builds four header parameters and passes the link table, procedure name, type name,
        /// caller's transaction and those parameters to Helper.FunSaveBatchData, returning the int
        /// that call gives. This class's own FunSaveBatchData is not used; that one opens and
        /// commits its own transaction, while this path stays on the caller's.
        /// </summary>
        public static int FunStockProductLinkInsert(int IntPriTenantCode, int IntPriProductCode, int IntPriCreatedBy,
                                                                               DataTable ObjPriStockLinkDt, MySqlTransaction ObjPriTran)
        {
            MySqlParameter[] Param = new MySqlParameter[4];
            try
            {
                Param[0] = new MySqlParameter("@IntPriTenantCode", IntPriTenantCode);
                Param[1] = new MySqlParameter("@IntPriProductCode", IntPriProductCode);
                Param[2] = new MySqlParameter("@IntPriCreatedBy", IntPriCreatedBy);
                // The created date is sent as text from the local clock: two-digit day,
                // abbreviated month name and four-digit year, joined by hyphens. The month name
                // follows the current thread culture, so the text can vary with that culture.
                Param[3] = new MySqlParameter("@DatPriCreatedDate", System.DateTime.Now.ToString("dd-MMM-yyyy"));

                return Helper.FunSaveBatchData(ObjPriStockLinkDt, S_PROC_STOCKPRODUCTLINKINSERT, "dbo.Type_StockProductLinking", ObjPriTran, Param);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Parameters use the name-and-value constructor, so their types come from the int
        /// arguments. Product comes first and tenant second, matching the method's argument order.
        /// </summary>
        public static DataTable FunGetStockProductLinkData(int IntPriProductCode,int IntPriTenantCode)
        {
            MySqlParameter[] Param = new MySqlParameter[2];
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    Param[0] = new MySqlParameter("@IntPriProductCode", IntPriProductCode);
                    Param[1] = new MySqlParameter("@IntPriTenantCode", IntPriTenantCode);

                    return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_GETSTOCKPRODUCTLINK, Param).Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Param = null;
            }
        }



        /// <summary>
        /// get all the citys
        /// </summary>
        /// <returns></returns>
        public static DataTable FunGetCityAll(int? IntPriCityCode, string StrPriCityName, int? IntPriStateCode, int? IntPriCountryCode,string StrpriStdCode)
        {
            // Starts as an empty table so the variable is never null. The return is reached only
            // if the query succeeds, because exceptions are rethrown.
            DataTable ObjPriDt = new DataTable();
            MySqlParameter[] Param = new MySqlParameter[5];

            try
            {
                // The declared sizes limit the city name parameter to 50 characters and the
                // stdCode parameter to 20.
                Param[0] = new MySqlParameter("@cima_cityCode", MySqlDbType.Int32);
                Param[1] = new MySqlParameter("@cima_cityName", MySqlDbType.VarChar, 50);
                Param[2] = new MySqlParameter("@cima_stateCode", MySqlDbType.Int32);
                Param[3] = new MySqlParameter("@cima_countryCode", MySqlDbType.Int32);
                Param[4] = new MySqlParameter("@cima_city_stdCode", MySqlDbType.VarChar, 20);
                // Nullable arguments are assigned as they are. Unlike FunGetStockCurrentReport,
                // nothing here converts a null to DBNull.
                Param[0].Value = IntPriCityCode;
                Param[1].Value = StrPriCityName;
                Param[2].Value = IntPriStateCode;
                Param[3].Value = IntPriCountryCode;
                Param[4].Value = StrpriStdCode;
                using (MySqlConnection conn = DataProvider.GetConnection())
                {
                    // Uses the ExecuteDataset overload with an explicit CommandType and a literal
                    // procedure name instead of a constant from the top of the class.
                    ObjPriDt = SqlHelper.ExecuteDataset(conn, CommandType.StoredProcedure, "ccm_city_getAll", Param).Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Param = null;
            }
            return ObjPriDt;
        }

        #endregion


        #region Common
        public static DataSet GroupDetails_Get(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Group details for the caller's parameters, as a DataSet.
                return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_GROUPDETAILS_GET, Param);
            }
        }

        public static DataSet Sku_LotDetails(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Lot details for a SKU, as the whole DataSet.
                return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_SKU_LOTDETAILS, Param);
            }
        }

        #endregion





        //To show Allocated CheckInCount for Sku and Group

        public static DataSet OutwardStock_Membership(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Outward membership data, returned as the procedure's DataSet.
                return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_OUTWARDSTOCK_MEMBERSHIP, Param);
            }
        }



        public static DataSet Sku_Allocated_Membership_GetAll(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Membership allocations at SKU level. The group-level list is a separate
                // procedure, used by Group_Allocated_Membership_GetAll.
                return SqlHelper.ExecuteDataset(GetConnection(), S_SKU_ALLOCATED_MEMBERSHIP_GETALL, Param);
            }
        }

        public static DataSet Group_Allocated_Membership_GetAll(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Membership allocations at group level, returned as a DataSet.
                return SqlHelper.ExecuteDataset(GetConnection(), S_GROUP_ALLOCATED_MEMBERSHIP_GETALL, Param);
            }
        }

        public static DataTable Stock_MembershipName_GetAll(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Membership names as the first table only. It throws if the procedure returns no
                // result set.
                return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_STOCK_MEMBERSHIPNAME_GETALL, Param).Tables[0];
            }
        }

        public static DataSet StockOutwardDetils_GetAll(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                // Outward details, returned as the whole DataSet.
                return SqlHelper.ExecuteDataset(GetConnection(), S_PROC_STOCKOUTWARDDETILS_GETALL, Param);
            }
        }

        #region Stock Current Starts

        /// <summary>
        /// get all the stock sub cateogry
        /// </summary>
        /// <returns></returns>
        public static DataTable FunGetStockSubCategory(int? IntPriCategoryCode, int? IntPriActive)
        {
            MySqlParameter[] Param = new MySqlParameter[2];
            try
            {
                // @BolPriActive is declared Int32 and receives the nullable IntPriActive, so the
                // active flag travels as a number.
                Param[0] = new MySqlParameter("@IntPricategoryCode", MySqlDbType.Int32);
                Param[1] = new MySqlParameter("@BolPriActive", MySqlDbType.Int32);
                Param[0].Value = IntPriCategoryCode;
                Param[1].Value = IntPriActive;
                using (MySqlConnection conn = GetConnection())
                {
                    // Only the first result set is returned. The connection is released when the
                    // using block ends, after the table has been read.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_GETSTOCKSUBCATEGORY, Param).Tables[0];

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Param = null;
            }
        }


        public static DataSet FunStockCurrent_Sku_FillDropdowns(int IntPriCompanyCode, int UserId)
        {
            try
            {
                
                // Parameters are built with the name-and-value constructor, so their types come
                // from the int arguments rather than being declared. The whole DataSet is
                // returned, so each result set the procedure produces stays a separate table for
                // the caller to index.
                MySqlParameter[] Param = new MySqlParameter[2];
                Param[0] = new MySqlParameter("@IntPriCompanyCode", IntPriCompanyCode);
                Param[1] = new MySqlParameter("@userId", UserId);
                using (MySqlConnection conn = DataProvider.GetConnection())
                {
                    return SqlHelper.ExecuteDataset(conn, S_PROC_GETSTOCKCURRENTDROPDOWNS, Param);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataSet FunStockCurrent_Sku_FillDropdowns_New(MySqlParameter[] ObjPriParam)
        {
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // The caller builds every parameter. This method only chooses the _New
                    // procedure and returns its DataSet.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_GETSTOCKCURRENTDROPDOWNS_NEW, ObjPriParam);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataSet FunGetStockOutwardDropdowns_Filters(MySqlParameter[] ObjPriParam)
        {
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // Uses the underscore-named outward filter procedure. The method below looks
                    // almost the same but runs the other one.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_GETSTOCKOUTWARDDROPDOWNS_FILTERS, ObjPriParam);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataSet FunGetStockOutwardDropdownsFilters(MySqlParameter[] ObjPriParam)
        {
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // Runs proc_GetStockOutwardDropdownsFilters, the procedure without the
                    // underscore, with the caller's parameters.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_GETSTOCKOUTWARDDROPDOWNSFILTERS, ObjPriParam);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataTable FunGetStockCurrentReport(string StrPriCompanyID,
            string StrPriAccManager,
            string StrPriState,
            string StrPriCity,
            string StrPriCenter,
            string StrPriSkuID,
            string StrPriExternalID,
            string StrPriCategoryID,
            string StrPriSubCategoryID,
            string StrPriStockName,
            string StrPriStockLevel,
            string StrPriSortBy,
            int? IntPriSortByValue,
            string StrLotno,
            string ExpDateFrom,
            string ExpDateTo,
            string StrPriAttributes,
            int IntPriStarIndex,
            int IntPriMaximumRows)
        {
            MySqlParameter[] Param;


            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // Nineteen parameters in a fixed order, and each Param[i] below receives the
                    // value for the name declared at the same index. Adding a filter means
                    // enlarging the array and extending both lists together.
                    Param = new MySqlParameter[19];
                    Param[0] = new MySqlParameter("@Companyid", MySqlDbType.VarChar);
                    Param[1] = new MySqlParameter("@AccountManager", MySqlDbType.VarChar);
                    Param[2] = new MySqlParameter("@State", MySqlDbType.VarChar);
                    Param[3] = new MySqlParameter("@City", MySqlDbType.VarChar);
                    Param[4] = new MySqlParameter("@Centerid", MySqlDbType.VarChar);
                    Param[5] = new MySqlParameter("@StockId", MySqlDbType.VarChar, 50);
                    Param[6] = new MySqlParameter("@ExternalId", MySqlDbType.VarChar);
                    Param[7] = new MySqlParameter("@CategoryId", MySqlDbType.VarChar);
                    Param[8] = new MySqlParameter("@SubCategoryId", MySqlDbType.VarChar);
                    Param[9] = new MySqlParameter("@StockName", MySqlDbType.VarChar);
                    Param[10] = new MySqlParameter("@StockLevel", MySqlDbType.VarChar, 200);
                    Param[11] = new MySqlParameter("@filterBy", MySqlDbType.VarChar, 200);
                    Param[12] = new MySqlParameter("@filterValue", System.Data.SqlDbType.Decimal);
                    Param[13] = new MySqlParameter("@Lot", MySqlDbType.VarChar);
                    Param[14] = new MySqlParameter("@ExpDateFrom", MySqlDbType.VarChar);
                    Param[15] = new MySqlParameter("@ExpDateTo", MySqlDbType.VarChar);
                    Param[16] = new MySqlParameter("@Attributes", MySqlDbType.VarChar);
                    Param[17] = new MySqlParameter("@StarIndex", MySqlDbType.Int32);
                    Param[18] = new MySqlParameter("@MaximumRows", MySqlDbType.Int32);

                    Param[0].Value = StrPriCompanyID;
                    // Optional text filters: a null argument becomes DBNull, which reaches the
                    // procedure as SQL NULL. An empty string is sent as an empty string, not as
                    // NULL.
                    Param[1].Value = StrPriAccManager != null ? StrPriAccManager : (object)DBNull.Value;
                    Param[2].Value = StrPriState != null ? StrPriState : (object)DBNull.Value;
                    Param[3].Value = StrPriCity != null ? StrPriCity : (object)DBNull.Value;
                    Param[4].Value = StrPriCenter != null ? StrPriCenter : (object)DBNull.Value;
                    Param[5].Value = StrPriSkuID != null ? StrPriSkuID : (object)DBNull.Value;
                    Param[6].Value = StrPriExternalID != null ? StrPriExternalID : (object)DBNull.Value;
                    Param[7].Value = StrPriCategoryID != null ? StrPriCategoryID : (object)DBNull.Value;
                    Param[8].Value = StrPriSubCategoryID != null ? StrPriSubCategoryID : (object)DBNull.Value;
                    Param[9].Value = StrPriStockName != null ? StrPriStockName : (object)DBNull.Value;
                    Param[10].Value = StrPriStockLevel != null ? StrPriStockLevel : (object)DBNull.Value;
                    Param[11].Value = StrPriSortBy != null ? StrPriSortBy : (object)DBNull.Value;
                    // For the numeric filter value, null becomes DBNull and any other value is
                    // sent as the boxed int. For example, IntPriSortByValue = 5 sends 5, and null
                    // sends NULL.
                    Param[12].Value = IntPriSortByValue == null ? DBNull.Value : (object)IntPriSortByValue;
                    Param[13].Value = StrLotno != null ? StrLotno : (object)DBNull.Value;
                    // The expiry-date bounds are assigned directly, without the DBNull conversion
                    // the other filters get.
                    Param[14].Value = ExpDateFrom;
                    Param[15].Value = ExpDateTo;
                    Param[16].Value = StrPriAttributes != null ? StrPriAttributes : (object)DBNull.Value;
                    // Paging values pass through unchanged. For example, StarIndex 20 with
                    // MaximumRows 10 hands those two numbers to the procedure, which decides how
                    // they select rows.
                    Param[17].Value = IntPriStarIndex;
                    Param[18].Value = IntPriMaximumRows;

                    // Returns only the first table of the search result.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_GETSTOCKCURRENTSEARCHDATA, Param).Tables[0];

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Param = null;
            }
        }


        /// <summary>
        /// Takes the same filters as FunGetStockCurrentReport but no StarIndex or MaximumRows, so
        /// nothing is passed here to limit how many rows come back.
        /// </summary>
        public static DataTable FunGetStockCurrentReport_Export(string StrPriCompanyID,
          string StrPriAccManager,
          string StrPriState,
          string StrPriCity,
          string StrPriCenter,
          string StrPriSkuID,
          string StrPriExternalID,
          string StrPriCategoryID,
          string StrPriSubCategoryID,
          string StrPriStockName,
          string StrPriStockLevel,
          string StrPriSortBy,
          int? IntPriSortByValue,
          string StrPriAttributes,
          string Strlotno,
          string Strexpdatefrom,
          string Strexpdateto)
        {
            MySqlParameter[] Param;

            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // Seventeen parameters. Slots 0 to 12 match FunGetStockCurrentReport name for
                    // name.
                    Param = new MySqlParameter[17];
                    Param[0] = new MySqlParameter("@Companyid", MySqlDbType.VarChar);
                    Param[1] = new MySqlParameter("@AccountManager", MySqlDbType.VarChar);
                    Param[2] = new MySqlParameter("@State", MySqlDbType.VarChar);
                    Param[3] = new MySqlParameter("@City", MySqlDbType.VarChar);
                    Param[4] = new MySqlParameter("@Centerid", MySqlDbType.VarChar);
                    Param[5] = new MySqlParameter("@StockId", MySqlDbType.VarChar, 50);
                    Param[6] = new MySqlParameter("@ExternalId", MySqlDbType.VarChar);
                    Param[7] = new MySqlParameter("@CategoryId", MySqlDbType.VarChar);
                    Param[8] = new MySqlParameter("@SubCategoryId", MySqlDbType.VarChar);
                    Param[9] = new MySqlParameter("@StockName", MySqlDbType.VarChar);
                    Param[10] = new MySqlParameter("@StockLevel", MySqlDbType.VarChar, 200);
                    Param[11] = new MySqlParameter("@filterBy", MySqlDbType.VarChar, 200);
                    Param[12] = new MySqlParameter("@filterValue", System.Data.SqlDbType.Decimal);


                    // From slot 13 onward the order differs from FunGetStockCurrentReport:
                    // Attributes comes before Lot and the expiry dates. The value assignments
                    // below follow this order, not the report's.
                    Param[13] = new MySqlParameter("@Attributes", MySqlDbType.VarChar);
                    Param[14] = new MySqlParameter("@Lot", MySqlDbType.VarChar);
                    Param[15] = new MySqlParameter("@ExpDateFrom", MySqlDbType.VarChar);
                    Param[16] = new MySqlParameter("@ExpDateTo", MySqlDbType.VarChar);

                    Param[0].Value = StrPriCompanyID;
                    Param[1].Value = StrPriAccManager != null ? StrPriAccManager : (object)DBNull.Value;
                    Param[2].Value = StrPriState != null ? StrPriState : (object)DBNull.Value;
                    Param[3].Value = StrPriCity != null ? StrPriCity : (object)DBNull.Value;
                    Param[4].Value = StrPriCenter != null ? StrPriCenter : (object)DBNull.Value;
                    Param[5].Value = StrPriSkuID != null ? StrPriSkuID : (object)DBNull.Value;
                    Param[6].Value = StrPriExternalID != null ? StrPriExternalID : (object)DBNull.Value;
                    Param[7].Value = StrPriCategoryID != null ? StrPriCategoryID : (object)DBNull.Value;
                    Param[8].Value = StrPriSubCategoryID != null ? StrPriSubCategoryID : (object)DBNull.Value;
                    Param[9].Value = StrPriStockName != null ? StrPriStockName : (object)DBNull.Value;
                    Param[10].Value = StrPriStockLevel != null ? StrPriStockLevel : (object)DBNull.Value;
                    Param[11].Value = StrPriSortBy != null ? StrPriSortBy : (object)DBNull.Value;
                    Param[12].Value = IntPriSortByValue == null ? DBNull.Value : (object)IntPriSortByValue;
                    Param[13].Value = StrPriAttributes != null ? StrPriAttributes : (object)DBNull.Value;
                    Param[14].Value = Strlotno != null ? Strlotno : (object)DBNull.Value;
                    // As in the on-screen report, the expiry bounds go in without DBNull
                    // conversion.
                    Param[15].Value = Strexpdatefrom;
                    Param[16].Value = Strexpdateto;


                    // Returns the first table of the export procedure's result.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_STOCK_CURRENTSTOCK_EXPORT, Param).Tables[0];

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Param = null;
            }
        }



        #endregion Stock Current Ends

        /// <summary>To export Stock Adjust
        /// 
        /// </summary>
        /// <param name="IntPriCompanyID">Indicates CompanyID</param>
        /// <param name="IntPriCenterID">Indicates CenterID</param>
        public static DataTable FunGetStockAdjust_Export(int IntPriCompanyID, int IntPriCenterID)
        {
            MySqlParameter[] Param;
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // Only company and center are passed to the export procedure. Compared with
                    // FunViewStockAdjustment, the StarIndex and MaximumRows values are left out.
                    Param = new MySqlParameter[2];

                    Param[0] = new MySqlParameter("@Companyid", MySqlDbType.Int32);
                    Param[1] = new MySqlParameter("@Centerid", MySqlDbType.Int32);
                    Param[0].Value = IntPriCompanyID;
                    Param[1].Value = IntPriCenterID;

                    // Returns the first table of the adjustment export.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_STOCK_VIEWADJUSTMENT_EXPORT, Param).Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Param = null;
            }
        }



        #region Stock Out-Ward Report
        /// <summary>
        /// Stock Out-Ward report Starts For the Stock under Out Ward and Category also You can Filter Using Name And External ID, Sort by particular Item and Created DateWise and Date-Range
        /// This Service is used to search Stock Out-Ward Data based on  Criteria
        /// </summary>
        /// <param name="ObjPriParam"></param>
        /// <returns></returns>
        public static DataSet FunStock_Outward_SKUWise_Report(MySqlParameter[] ObjPriParam)
        {
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // Report wrappers in this region take a ready parameter array, run one
                    // procedure and return its whole DataSet.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_STOCK_OUTWARD_SKUWISE_REPORT, ObjPriParam);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Nulling ObjPriParam drops only this method's reference. The caller's array and
                // its parameter objects are left as they were.
                ObjPriParam = null;
            }

        }

        public static DataSet FunStock_Outward_DateWise_Report(MySqlParameter[] ObjPriParam)
        {
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // Date-wise outward report, with the same calling shape as the SKU-wise one
                    // above.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_STOCK_OUTWARD_DATEWISE_REPORT, ObjPriParam);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ObjPriParam = null;
            }

        }

        public static DataSet FunStock_Inward_SKUWise_Report(MySqlParameter[] ObjPriParam)
        {
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // SKU-wise inward report, returned as a DataSet.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_STOCK_INWARD_SKUWISE_REPORT, ObjPriParam);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ObjPriParam = null;
            }

        }

        public static DataSet FunStock_Inward_DateWise_Report(MySqlParameter[] ObjPriParam)
        {
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // Date-wise inward report, returned as a DataSet.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_STOCK_INWARD_DATEWISE_REPORT, ObjPriParam);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ObjPriParam = null;
            }

        }
        #endregion

        #region Stock Inward dropdowns
        /// <summary>
        /// Stock Inward dropdowns
        /// This Service is used to fill all Stock Inward dropdowns
        /// </summary>
        /// <param name="ObjPriParam"></param>
        /// <returns></returns>
        public static DataSet FunGetStockInwardDropdownsFilters(MySqlParameter[] ObjPriParam)
        {
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // Fills the inward dropdowns from one procedure call, keeping each result set
                    // as its own table.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_GETSTOCKINWARDDROPDOWNSFILTERS, ObjPriParam);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        #endregion
        #region Stock Adjustment Report
        /// <summary>
        /// Stock Adjustment report
        /// This Service is used to search Stock Adjustment  Data based on  Criteria
        /// </summary>
        /// <param name="IntPriCompanyID">Indicates CompanyID</param>
        /// <param name="IntPriCenterID">Indicates CenterID</param>
        /// <param name="IntPriStarIndex">Indicates the start index</param>
        /// <param name="IntPriMaximumRows">Indicates the maximum rows</param>
        /// <returns></returns>
        public static DataTable FunViewStockAdjustment(int IntPriCompanyID,int IntPriCenterID,int IntPriStarIndex,int IntPriMaximumRows)
        {
            MySqlParameter[] Param;
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // Four Int32 parameters paired by index with the values below: company,
                    // center, then the two paging numbers.
                    Param = new MySqlParameter[4];
                    Param[0] = new MySqlParameter("@Companyid", MySqlDbType.Int32);
                    Param[1] = new MySqlParameter("@Centerid", MySqlDbType.Int32);
                    Param[2] = new MySqlParameter("@StarIndex", MySqlDbType.Int32);
                    Param[3] = new MySqlParameter("@MaximumRows", MySqlDbType.Int32);
                    Param[0].Value = IntPriCompanyID;
                    Param[1].Value = IntPriCenterID;
                    Param[2].Value = IntPriStarIndex;
                    Param[3].Value = IntPriMaximumRows;
                    // Only the first table of the view-adjustment result is returned.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_STOCK_VIEWADJUSTMENT, Param).Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Param = null;
            }
        }
        /// <summary>
        /// This Service is used to Adjustment Report Data based on  Criteria-SKUWise
        /// </summary>
        /// <param name="ObjPriParam"></param>
        /// <returns></returns>
        public static DataSet FunStock_Adjustment_SKUWise_Report(MySqlParameter[] ObjPriParam)
        {
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // SKU-wise adjustment report with the caller's parameters.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_STOCK_ADJUSTMENT_SKUWISE_REPORT, ObjPriParam);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ObjPriParam = null;
            }

        }

        public static DataSet FunStock_Adjustment_SKUWise_Exporttoexcel(MySqlParameter[] ObjPriParam)
        {
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // Excel export variant of the SKU-wise adjustment report. It runs a separate
                    // procedure, so its output can differ from the on-screen report's.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_STOCK_ADJUSTMENT_SKWISE_EXPORTTOEXCEL, ObjPriParam);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ObjPriParam = null;
            }
        }

        /// <summary>
        /// This Service is used to Adjustment Report Data based on  Criteria-DateRange Wise
        /// </summary>
        /// <param name="ObjPriParam"></param>
        /// <returns></returns>
        public static DataSet FunStock_Adjustment_DateWise_Report(MySqlParameter[] ObjPriParam)
        {
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // Date-wise adjustment report, as a DataSet.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_STOCK_ADJUSTMENT_DATEWISE_REPORT, ObjPriParam);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ObjPriParam = null;
            }

        }
        #endregion

        #region Stock Transactions Report
        /// <summary>
        /// This Service is used to Stock Transactions Report
        /// </summary>
        /// <param name="ObjPriParam"></param>
        /// <returns></returns>
        public static DataSet FunStock_Transactions_Report(MySqlParameter[] ObjPriParam)
        {
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // Stock transactions report, returned as the procedure's DataSet.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_STOCK_TRANSACTIONS, ObjPriParam);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ObjPriParam = null;
            }

        }
        #endregion

        #region Save Batch Data

        /// <summary>
        /// This method to save batch data
        /// </summary>
        /// <param name="ObjPriDt">Indicates the Creteria Value</param>
        /// <param name="StrPriCommanyText">Indicates the query</param>
        /// <param name="StrPriTypeName">Indicates the name of type</param>
        /// <returns>Returns Integer values</returns>
        public static int FunSaveBatchData(DataTable ObjPriDt, string StrPriCommanyText, string StrPriTypeName)
        {
            MySqlParameter ObjPrmm = null;
            int IntPriRowEffected = 0;
            try
            {
                #region Connections
                // The transaction comes from DataProvider.GetTransaction and carries its own
                // connection. The inner using on tran.Connection disposes that connection when the
                // block ends.
                using (MySqlConnection conn = DataProvider.GetConnection())
                using (MySqlCommand cmd = new MySqlCommand())
                using (MySqlTransaction tran = DataProvider.GetTransaction())
                using (tran.Connection)
                {
                    // Json.NET writes a DataTable as an array of row objects keyed by column name.
                    // A table with columns SkuId and Qty and two rows becomes
                    // [{"SkuId":1,"Qty":5},{"SkuId":2,"Qty":3}], so renaming a column changes the
                    // keys the procedure receives in @ObjPriTbl.
                    ObjPrmm = new MySqlParameter("@ObjPriTbl", JsonConvert.SerializeObject(ObjPriDt));
                    cmd.Transaction = tran;
                    // The command must run on the connection its transaction was started on.
                    // Pointing it at another connection would make the execute throw instead of
                    // running under the transaction.
                    cmd.Connection = cmd.Transaction.Connection;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = StrPriCommanyText;
                    cmd.Parameters.Add(ObjPrmm);
                    // Commit comes only after ExecuteNonQuery succeeds. If it throws, the
                    // transaction is disposed by the using blocks without a commit.
                    IntPriRowEffected = Convert.ToInt32(cmd.ExecuteNonQuery());
                    cmd.Transaction.Commit();
                }

                #endregion Connections
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ObjPrmm = null;
            }
            // 0 means the procedure reported no affected rows. Any failure escapes through the
            // rethrow instead of returning a value.
            return IntPriRowEffected;
        }

        #endregion



        public static DataTable FunGetAttributeData(int IntPriAttrID)
        {
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // A single parameter built with the name-and-value constructor, so @AttrID
                    // takes its type from the int argument.
                    MySqlParameter[] ObjPriMsPrms = { new MySqlParameter("@AttrID", IntPriAttrID) };
                    // Returns the first table of attribute values. It throws if the procedure
                    // returns no result set.
                    return SqlHelper.ExecuteDataset(conn, S_PROC_STOCK_ATRRIBUTEVALUE_GETALL, ObjPriMsPrms).Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region Stock Group Management


        /// <summary>
        /// search the stock group data
        /// </summary>
        /// <param name="StrPriAttributes"></param>
        /// <param name="StrPriWhereCondition"></param>
        /// <returns></returns>
        public static DataTable FunGetStockGroupData(string StrPriAttributes, string StrPriWhereCondition)
        {
            MySqlParameter[] Param = new MySqlParameter[2];
            DataSet ObjPriDs = new DataSet();
            DataTable ObjPriDt = new DataTable();
            try
            {
                Param[0] = new MySqlParameter("@Attributes", MySqlDbType.VarChar);
                Param[1] = new MySqlParameter("@WhereConditions", MySqlDbType.VarChar);
                // The attribute list and the where-condition text are sent to the search procedure
                // as plain VarChar values. How they are applied is decided inside that procedure.
                Param[0].Value = StrPriAttributes;
                Param[1].Value = StrPriWhereCondition;

                using (MySqlConnection conn = GetConnection())
                {
                    ObjPriDs = SqlHelper.ExecuteDataset(conn, S_PROC_STOCKGROUP_SEARCH, Param);
                }
                // This check runs after the using block has closed the connection, which works
                // because the DataSet holds its rows disconnected. With no result set, the method
                // returns the empty table created above instead of throwing as the Tables[0]
                // methods do.
                if (ObjPriDs.Tables.Count > 0)
                {
                    ObjPriDt = ObjPriDs.Tables[0]; ;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Param = null;
            }
            return ObjPriDt;
        }


        public static int FunSaveStockGroup(StockGroup ObjPriGroup)
        {
            int IntPriGroupID = 0;
            // Nine parameters paired by index with the assignments below. Name is declared with a
            // size of 50.
            MySqlParameter[] Param = new MySqlParameter[9];
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    Param[0] = new MySqlParameter("@NAME", MySqlDbType.VarChar, 50);
                    Param[1] = new MySqlParameter("@CenterID", MySqlDbType.Int32);
                    Param[2] = new MySqlParameter("@Query", MySqlDbType.VarChar);
                    Param[3] = new MySqlParameter("@WhereClause", MySqlDbType.VarChar);
                    Param[4] = new MySqlParameter("@QueryJson", MySqlDbType.VarChar);
                    Param[5] = new MySqlParameter("@MaxStockValue", MySqlDbType.Int32);
                    Param[6] = new MySqlParameter("@CreatedBy", MySqlDbType.Int32);
                    Param[7] = new MySqlParameter("@CreatedDate", SqlDbType.DateTime);
                    Param[8] = new MySqlParameter("@ID", MySqlDbType.Int32);

                    Param[0].Value = ObjPriGroup.Name;
                    Param[1].Value = ObjPriGroup.CenterID;
                    Param[2].Value = ObjPriGroup.Query;
                    Param[3].Value = ObjPriGroup.WhereClause;
                    Param[4].Value = ObjPriGroup.QueryJson;
                    Param[5].Value = ObjPriGroup.MaxStockValue;
                    Param[6].Value = ObjPriGroup.CreatedBy;
                    Param[7].Value = ObjPriGroup.CreatedDate;
                    // @ID is sent with the other group fields. The procedure's scalar result
                    // becomes the returned group id.
                    Param[8].Value = ObjPriGroup.ID;

                    // A null scalar leaves 0 after Convert.ToInt32. A DBNull throws
                    // InvalidCastException, which the catch rethrows.
                    IntPriGroupID = Convert.ToInt32(SqlHelper.ExecuteScalar(conn, S_PROC_STOCK_GROUPSAVE, Param));

                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Param = null;
            }

            return IntPriGroupID;
        }


        public static DataTable FunGetProductGroup(int IntPriProductID)
        {
            MySqlParameter[] Param = new MySqlParameter[1];
            DataSet ObjPriDs = new DataSet();
            DataTable ObjPriDt = new DataTable();
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    Param[0] = new MySqlParameter("@IntPriProductID", MySqlDbType.Int32);
                    Param[0].Value = IntPriProductID;

                    ObjPriDs = SqlHelper.ExecuteDataset(conn, S_PROC_STOCK_GETPRODUCTGROUP, Param);
                }
                // As in FunGetStockGroupData, a missing result set gives back the empty table
                // created above rather than an exception.
                if (ObjPriDs.Tables.Count > 0)
                {
                    ObjPriDt = ObjPriDs.Tables[0]; ;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Param = null;
            }
            return ObjPriDt;
        }

        public static int FunLinkStockGroupProduct(MySqlTransaction ObjPriTran, string StrPriXML)
        {
            int IntPriRowAffected = 0;
            MySqlParameter[] Param = new MySqlParameter[1];
            try
            {
                // The string goes to the value-taking SqlHelper overload on the caller's
                // transaction. The scalar result is returned as int, and nothing is committed
                // here.
                IntPriRowAffected = Convert.ToInt32(SqlHelper.ExecuteScalar(ObjPriTran, S_PROC_STOCK_LINKGROUPTOPRODUCT, StrPriXML));

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Param = null;
            }

            return IntPriRowAffected;
        }


        public static DataTable FunStockGroupGetAll(MySqlParameter[] ObjPriParam)
        {

            DataSet ObjPriDS = new DataSet();
            DataTable ObjPriDt = new DataTable();
            try
            {
                using (MySqlConnection conn = GetConnection())
                {
                    // The caller supplies all parameters. The DataSet is read after the connection
                    // is released.
                    ObjPriDS = SqlHelper.ExecuteDataset(conn, S_PROC_STOCKGROUP_GETALL, ObjPriParam);
                }
                // With no result set, the empty DataTable created above is returned unchanged.
                if (ObjPriDS.Tables.Count > 0)
                {
                    ObjPriDt = ObjPriDS.Tables[0]; ;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ObjPriDS = null;
            }
            return ObjPriDt;
        }


        #endregion




        public static DataTable FunGet_Lot_Information_Adjust(DataTable dtLOT)
        {

            DataTable ObjPriDt = new DataTable();
            try
            {
                using (MySqlConnection conn = DataProvider.GetConnection())
                {
                    // Builds the command by hand instead of going through SqlHelper, sending the
                    // serialized table as @Stock_LotAdjusementData. StockAdjust_Information
                    // reaches the same procedure with a ready-made JSON string.
                    MySqlCommand cmd = new MySqlCommand();
                    cmd.Connection = conn;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = S_PROC_LOT_INFORMATION_ADJUST;
                    // The DataTable is serialized the same way as in FunSaveBatchData: a JSON
                    // array with one object per row, keyed by column name.
                    cmd.Parameters.Add(new MySqlParameter("@Stock_LotAdjusementData", JsonConvert.SerializeObject(dtLOT)));
                    MySqlDataAdapter sda = new MySqlDataAdapter();
                    sda.SelectCommand = cmd;
                    // DbDataAdapter.Fill opens the connection itself if it is closed, closes it
                    // again afterwards, and loads the first result set into ObjPriDt. If there is
                    // no result set, the table stays empty with no columns.
                    sda.Fill(ObjPriDt);                   
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }


            // Returns the filled table, or the empty one when the procedure produced no rows or no
            // result set.
            return ObjPriDt;
        }
    }

}
