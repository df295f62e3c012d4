/*
 * Runs the MySQL stored procedures that check, save and update product type master records and
 * product groups, plus two lookup reads. Most write and verify methods serialize a caller's
 * DataTable to JSON and pass that whole string as one procedure parameter. Before serializing, an
 * empty table gets one blank row, so the procedure receives a one-object array and never an empty
 * one. The save, update and group-mapping methods run on the caller's transaction and its
 * connection, so the caller opens, commits or rolls back, and closes. The verify-only methods open
 * and dispose their own connection.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;
using Newtonsoft.Json;

namespace AldeRix.VelneVik
{
    /// <summary>
    /// Inherits DataProvider for GetConnection; every member is static, so the constructor is never
    /// needed to call them.
    /// </summary>
    public class ProductTypemasterDAL : DataProvider
    {
        #region ========= Constructor ==========
        public ProductTypemasterDAL()
        { }
        #endregion

        #region Constants
        /// <summary>
        /// Procedure names used by the two lookup methods below; SqlHelper runs them as stored
        /// procedures.
        /// </summary>
        public const string S_GETTENANTFROMCOMPANYID = "gettenantfromcompanyid";
        public const string S_PROC_GETCENTERALIZEDPRODUCTTYPE = "Proc_GetCenteralizedProducttype";
        #endregion

        #region ========= Public Methods ==========

        /// <summary>
        /// Sends the product type rows as JSON and returns the procedure's first result set, which
        /// holds whatever matches the procedure finds.
        /// </summary>
        public static DataTable VerifyDuplicateProductTypenameDAL(DataTable dt)
        {
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                MySqlConnection connection = null;
                connection = DataProvider.GetConnection();
                connection.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "Proc_VerifyDuplicateProducttypeName";
                cmd.Connection = connection;

                // The row is added to the caller's own table, so it keeps that blank row after the
                // call. Example: zero rows would serialize to "[]", but now become "[{...}]" with
                // every column null.
                if (dt.Rows.Count == 0)
                {
                    DataRow dr = dt.NewRow();
                    dt.Rows.Add(dr);
                }

                // The parameter name must match the procedure's input name exactly, or the call
                // fails.
                var parameters = new MySqlParameter("p_ProductTypenameVerify",JsonConvert.SerializeObject(dt));
                cmd.Parameters.Add(parameters);
                DataTable dataTable = new DataTable();

                // Disposing the connection here closes it even when Fill throws.
                using (connection)
                using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
                {
                da.Fill(dataTable);
                }
                connection.Close();
                return dataTable;

            }
            catch (Exception ex)
            {
                // The caller's table is disposed before the exception is rethrown, so callers
                // should not reuse it after a failure.
                dt.Dispose();
                throw ex;
            }
        }


        /// <summary>
        /// Requires tran and its connection to be open; nothing here commits, so the insert only
        /// persists once the caller commits.
        /// </summary>
        public static DataSet SaveProductTyeMasterDAL(DataTable dt, MySqlTransaction tran)
        {
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                cmd.Transaction = tran;
                cmd.Connection = tran.Connection;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "SaveProducttypemastercenterlized";

                if (dt.Rows.Count == 0)
                {
                    DataRow dr = dt.NewRow();
                    dt.Rows.Add(dr);
                }
                var parameters = new MySqlParameter("p_SaveProductTypemaster",JsonConvert.SerializeObject(dt));
                cmd.Parameters.Add(parameters);
                DataSet dataSet = new DataSet();

                using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
                {
                    // Because the connection is already open, Fill leaves it open, and each result
                    // set becomes its own table in the DataSet.
                    da.Fill(dataSet);
                }

                return dataSet;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns only the first result set of the tenant lookup; the caller supplies the
        /// parameters.
        /// </summary>
        public static DataTable GettenantlistDAL(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            { return SqlHelper.ExecuteDataset(conn, ProductTypemasterDAL.S_GETTENANTFROMCOMPANYID, param).Tables[0]; }
        }

        /// <summary>
        /// Returns every result set of the product type lookup, with parameters supplied by the
        /// caller.
        /// </summary>
        public static DataSet GetProducttypelistDAL(MySqlParameter[] param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            { return SqlHelper.ExecuteDataset(conn, ProductTypemasterDAL.S_PROC_GETCENTERALIZEDPRODUCTTYPE, param); }
        }

        /// <summary>
        /// Same pattern as the product type check, but it also sends companyid so the procedure can
        /// narrow the group name check.
        /// </summary>
        public static DataTable VerifyDuplicateGroupnameDAL(DataTable dt,int companyid)
        {
            DataTable dataTable = new DataTable();
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                MySqlConnection connection = null;
                connection = DataProvider.GetConnection();
                connection.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "Proc_VerifyDuplicateGroupname";
                cmd.Connection = connection;

                if (dt.Rows.Count == 0)
                {
                    DataRow dr = dt.NewRow();
                    dt.Rows.Add(dr);
                }

                var parameters = new MySqlParameter("p_groupnameVerify", JsonConvert.SerializeObject(dt));
                cmd.Parameters.Add(parameters);
                cmd.Parameters.Add(new MySqlParameter("p_companyid", companyid));

                using (connection)
                using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
                {
                    da.Fill(dataTable);
                }
                connection.Close();
                return dataTable;

            }
            catch (Exception ex)
            {
                dt.Dispose();
                dataTable.Dispose();
                throw ex;
            }
        }

        /// <summary>
        /// Checks and inserts the group in one procedure call on the caller's transaction, and
        /// returns all result sets.
        /// </summary>
        public static DataSet VerifyDuplicateGroupnameandsaveDAL(DataTable dt,MySqlTransaction tran)
        {

            DataSet dataSet = new DataSet();
            try
            {
                MySqlCommand cmd = new MySqlCommand();
                cmd.Transaction = tran;
                cmd.Connection = tran.Connection;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "Proc_VerifyDuplicateGroupnameandsave";

                if (dt.Rows.Count == 0)
                {
                    DataRow dr = dt.NewRow();
                    dt.Rows.Add(dr);
                }

                var parameters = new MySqlParameter("p_ProductGroupInsert",JsonConvert.SerializeObject(dt));
                cmd.Parameters.Add(parameters);

                using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
                {
                    da.Fill(dataSet);
                }
                return dataSet;

            }
            catch (Exception ex)
            {
                dt.Dispose();
                dataSet.Dispose();
                throw ex;
            }
        }

        /// <summary>
        /// SqlHelper runs the update on tran's connection, so the change stays uncommitted until
        /// the caller commits.
        /// </summary>
        public static DataSet UpdateProductTyeMasterDAL(DataTable dt, MySqlTransaction tran)
        {
            DataSet dataSet = new DataSet();
            try
            {
                if (dt.Rows.Count == 0)
                {
                    DataRow dr = dt.NewRow();
                    dt.Rows.Add(dr);
                }
                var parameter = new MySqlParameter[1];
                parameter[0] = new MySqlParameter("p_UpdateProductTypemaster",JsonConvert.SerializeObject(dt));

                dataSet = SqlHelper.ExecuteDataset(tran, "UpdateProducttypemastercenterlized", parameter);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet;
        }

        /// <summary>
        /// Q[0] is table definition text and Q[1] is data text; both go to the procedure as strings
        /// alongside the product type id.
        /// </summary>
        public static int SaveProducttypeGroupmappingDAL(string[] Q,int Productypeid, MySqlTransaction tran)
        {
            int result = 0;
            try
            {
                var parameter = new MySqlParameter[3];
                // Widens the GroupSubGroup column to longtext only where Q[0] contains that exact
                // text, spacing and case included.
                parameter[0] = new MySqlParameter("p_ProductTypeGroupMapping_TBL", Q[0].Replace("GroupSubGroup varchar(150)", "GroupSubGroup longtext"));
                parameter[1] = new MySqlParameter("p_ProductTypeGroupMapping_DATA", Q[1]);
                parameter[2] = new MySqlParameter("p_Productypeid", Productypeid);

                // Convert.ToInt32 turns a null scalar into 0, but a DBNull result throws.
                result = Convert.ToInt32(SqlHelper.ExecuteScalar(tran, "Proc_saveProducttypegroupmapping", parameter));

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }
        #endregion
    }
}
