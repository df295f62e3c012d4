/*
 * Wraps stored procedures for categories, category groups and regions behind static methods, so
 * callers never handle connections or commands directly. Each method gets a connection from
 * DataProvider and hands SqlHelper a procedure name from the constants below. It passes either the
 * caller's values or a parameter array, then either discards the outcome or returns the first
 * result table. No state is kept between calls, so the methods can be called in any order.
 */
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Data;

namespace AldeRix.VelneVik
{
    /// <summary>
    /// Unlike the other data classes here, this one does not derive from DataProvider; it reaches
    /// the connection factories through static calls.
    /// </summary>
    public class Categories
    {
        private const string S_InsertCategory = "insert_category";
        private const string S_GetAllCategories = "GetAllCategories";
        private const string S_UpdateCategory = "UpdateCategory";
        /// <summary>
        /// This holds the same procedure name as S_GetAllCategories, so GetCategories and
        /// GetAllCategories run the same procedure and return the same rows.
        /// </summary>
        private const string S_GetCategories = "GetAllCategories";
        private const string S_SaveCategoryGroup = "InsertCategoryGroup";
        private const string S_GetCategoryGroups = "GetCategoryGroups";
        private const string S_GetCategoryGroupsByCompanyId = "GetCategoryGroups_ByCompanyId";
        private const string S_GetCategoriesByGroup = "GetCategoriesByGroup";
        private const string S_GetAllRegions = "PROC_GetAllRegions";
        /// <summary>
        /// Insert Category
        /// </summary>
        public static void InsertCategory(string categoryName, bool categoryStatus)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                // The name and status follow the procedure name as positional values, so keep
                // their order in step with the parameter list of insert_category.
                SqlHelper.ExecuteNonQuery(con, S_InsertCategory, categoryName, categoryStatus);
            }
        }

        /// <summary>
        /// Get All Categories
        /// </summary>
        public static DataTable GetAllCategories()
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                // Only the first table of the dataset comes back. It stays usable after the using
                // block disposes the connection, because a DataTable is disconnected from its
                // source. If the procedure returns no result set, Tables[0] throws
                // IndexOutOfRangeException instead of returning an empty table.
                return SqlHelper.ExecuteDataset(con, S_GetAllCategories).Tables[0];
            }
        }

        /// <summary>
        /// Update Category
        /// </summary>
        public static void UpdateCategory(int categoryID, string categoryName, bool categoryStatus)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                SqlHelper.ExecuteNonQuery(con, S_UpdateCategory, categoryID, categoryName, categoryStatus);
            }
        }
        public static DataTable GetCategories()
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                return SqlHelper.ExecuteDataset(con, S_GetCategories).Tables[0];
            }
        }
        #region Category Groups

        public static void SaveCategoryGroup(string GroupName, string GroupCategories,string GroupGender,bool status)
        {
            using (MySqlConnection con = DataProvider.GetConnection())
            {
                // This goes through ExecuteDataset rather than ExecuteNonQuery, so any rows the
                // procedure returns are thrown away. The group's categories travel as a single
                // string.
                SqlHelper.ExecuteDataset(con, S_SaveCategoryGroup, GroupName, GroupCategories, GroupGender, status);
            }
        }

        public static DataTable GetCategoryGroups()
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetReadReplicaConnection_or_Connection_menu(), S_GetCategoryGroups).Tables[0];
        }
        /// <summary>
        /// This overload takes a caller-built MySqlParameter array and runs a different procedure,
        /// GetCategoryGroups_ByCompanyId, rather than adding a filter to the parameterless call.
        /// </summary>
        public static DataTable GetCategoryGroups(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetReadReplicaConnection_or_Connection_menu(), S_GetCategoryGroupsByCompanyId, param).Tables[0];
        }

        #endregion


        #region Regions

        /// <summary>
        /// Region rows come from PROC_GetAllRegions, using the same connection source as the
        /// category-group reads. The caller's parameters are passed through unchanged.
        /// </summary>
        public static DataTable GetAllRegions(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetReadReplicaConnection_or_Connection_menu(), S_GetAllRegions, param).Tables[0];
        }


        #endregion Regions
        
    }
}
