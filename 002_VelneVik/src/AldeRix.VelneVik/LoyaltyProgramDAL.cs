/*
 * Wraps the loyalty-program stored procedures in static methods. Most methods open a connection
 * from the inherited DataProvider, run one procedure and return its first result table, or return
 * nothing. FunLinkLoyaltyCard and FunUpdateRedemtionDetails instead run on a MySqlTransaction the
 * caller supplies, so the caller must commit or roll back. Batch data travels as a DataTable
 * serialized to JSON in a single @ObjPriTbl parameter. FunValidateRedemption builds such a table
 * from dictionaries and passes it to FunGetBatchData, while FunSaveBatchData sends one inside a
 * transaction that it commits itself.
 */
namespace AldeRix.VelneVik
{
    using Microsoft.ApplicationBlocks.Data;
    using MySql.Data.MySqlClient;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    /// <summary>
    /// All members are static and get their connections and transactions from the inherited
    /// DataProvider helpers.
    /// </summary>
    public class LoyaltyProgram: DataProvider
    {
        
        public const int LoyaltyProgramCode = 1;

        /// <summary>
        /// Names of the database routines these methods call; each must match an existing stored
        /// procedure exactly.
        /// </summary>
        private const string S_PROC_LINKLOYALTYCARD = "proc_LinkLoyaltyCard";
        private const string S_PROC_GETLOYALTYPOINTCONFIG = "proc_GetLoyaltyPointConfig";
        private const string S_PROC_BATCHACTIVITYDATA_PAYBACK = "proc_BatchActivityData_Payback";
        private const string S_PROC_SAVEBATCHACTIVITYDATA_PAYBACK = "proc_SaveBatchActivityData_Payback";
        private const string S_PROC_SAVEREDEEMPTIONDETAILS = "proc_SaveRedeemptionDetails";
        private const string S_PROC_UPDATEREDEEMPTIONDETAILS = "proc_UpdateRedeemptionDetails";
        private const string S_PROC_UPDATEREDEEMPTIONSTATUS = "proc_UpdateRedeemptionStatus";
        private const string S_PROC_VALIDATEREDEEMPTION = "proc_ValidateRedeemption";
        
        /// <summary>
        /// Runs the payback batch procedure with no parameters. The table is filled before the
        /// connection is disposed and stays usable because a DataSet is disconnected. If the
        /// procedure returns no result set, Tables[0] throws IndexOutOfRangeException.
        /// </summary>
        public static DataTable FunBatchActivityData()
        {
            try
            {
                using (var oPriDBCon = GetConnection())
                {
                    return SqlHelper.ExecuteDataset(oPriDBCon, LoyaltyProgram.S_PROC_BATCHACTIVITYDATA_PAYBACK).Tables[0];
                }
            }
            catch (Exception objException)
            {
                throw objException;
            }
        }

        /// <summary>
        /// Runs on the caller's transaction and connection, and nothing is committed here, so the
        /// caller must commit or roll back for the link to take effect.
        /// </summary>
        public static void FunLinkLoyaltyCard(MySqlTransaction ObjPriTran, MySqlParameter[] ObjPriParam)
        {
            try
            {
                SqlHelper.ExecuteNonQuery(ObjPriTran, CommandType.StoredProcedure, LoyaltyProgram.S_PROC_LINKLOYALTYCARD, ObjPriParam);
            }
            catch (Exception objException)
            {
                throw objException;
            }
            finally
            {
                // Clearing the parameter only drops this method's own reference; the caller's
                // array is untouched.
                ObjPriParam = null;
            }
        }

        /// <summary>
        /// Sends the whole table as one JSON parameter to the procedure named by StrPriCommanyText,
        /// inside a transaction from GetTransaction.
        /// </summary>
        public static void FunSaveBatchData(DataTable ObjPriDt, string StrPriCommanyText, string StrPriTypeName)
        {
            MySqlParameter oPriParam = null;
            try
            {
                using (MySqlConnection oPriDBCon = GetConnection())
                {
                    using (MySqlCommand oCommand = new MySqlCommand())
                    {
                        // The command runs on the transaction's own connection, which the stacked
                        // using disposes when the block ends.
                        using (MySqlTransaction oPriDbTran = GetTransaction())
                        using (oPriDbTran.Connection)
                        {
                            oCommand.Transaction = oPriDbTran;
                            oCommand.Connection = oCommand.Transaction.Connection;
                            oCommand.CommandType = CommandType.StoredProcedure;
                            oCommand.CommandText = StrPriCommanyText;

                            // Json.NET writes a DataTable as an array of row objects. For example,
                            // one row with TransactionID "T1" and Amount "10" becomes
                            // [{"TransactionID":"T1","Amount":"10"}].
                            oPriParam = new MySqlParameter("@ObjPriTbl", JsonConvert.SerializeObject(ObjPriDt));

                            oCommand.Parameters.Add(oPriParam);

                            oCommand.ExecuteNonQuery();
                            // Commit is reached only after ExecuteNonQuery returns. If the
                            // procedure throws, the transaction is disposed without being
                            // committed.
                            oCommand.Transaction.Commit();
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                throw objException;
            }
            finally
            {
                oPriParam = null;
            }
        }


        /// <summary>
        /// Sends the table as the same JSON parameter that FunSaveBatchData uses, but reads the
        /// procedure's result through a data adapter on a plain connection, with no transaction.
        /// </summary>
        public static DataTable FunGetBatchData(DataTable ObjPriDt, string StrPriCommanyText, string StrPriTypeName)
        {
            MySqlParameter oPriParam = null;
            DataTable oPriDt = new DataTable();
            try
            {
                using (MySqlConnection oPriDBCon = GetConnection())
                {
                    using (MySqlCommand oCommand = new MySqlCommand())
                    {
                        using (MySqlDataAdapter oAdapter = new MySqlDataAdapter(oCommand))
                        {
                            // The connection is assigned but not opened here; Fill opens it and
                            // closes it again when it started closed.
                            oAdapter.SelectCommand.Connection = oPriDBCon;
                            oAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                            oAdapter.SelectCommand.CommandText = StrPriCommanyText;

                            oPriParam = new MySqlParameter("@ObjPriTbl", JsonConvert.SerializeObject(ObjPriDt));

                            oAdapter.SelectCommand.Parameters.Add(oPriParam);

                              oAdapter.Fill(oPriDt);
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                throw objException;
            }
            finally
            {
                oPriParam = null;
            }
            // The returned table is the one the adapter filled, separate from the input table
            // ObjPriDt.
            return oPriDt;
        }

        /// <summary>
        /// Records one redemption on its own connection, outside any transaction. The nine
        /// parameters are built in a fixed order.
        /// </summary>
        public static void FunSaveRedemtionDetails(string StrPriLMID, string StrPriCardNo, int IntPriMemberID, int IntPriTenantID, decimal DecPriAmount, int IntPriPoint, string StrPriTranStatus, string StrPriTranID)
        {
            MySqlParameter[] ObjPriSqlParam = new MySqlParameter[9];
            try
            {
                ObjPriSqlParam[0] = new MySqlParameter("@StrPriLMID", StrPriLMID);
                ObjPriSqlParam[1] = new MySqlParameter("@StrPriLoyaltyCardNo", StrPriCardNo);
                ObjPriSqlParam[2] = new MySqlParameter("@IntPriMemberID", IntPriMemberID);
                ObjPriSqlParam[3] = new MySqlParameter("@IntPriTenantID", IntPriTenantID);
                ObjPriSqlParam[4] = new MySqlParameter("@DecPriAmount", DecPriAmount);
                ObjPriSqlParam[5] = new MySqlParameter("@IntPriPoint", IntPriPoint);
                ObjPriSqlParam[6] = new MySqlParameter("@StrPriTransactionStatus", StrPriTranStatus);
                ObjPriSqlParam[7] = new MySqlParameter("@StrPriTransactionID", StrPriTranID);
                // The creation time comes from the application server's local clock, not from the
                // database.
                ObjPriSqlParam[8] = new MySqlParameter("@DatPriCreatedDate", DateTime.Now);
                using (var oPriDBCon = GetConnection())
                {
                    SqlHelper.ExecuteNonQuery(oPriDBCon, CommandType.StoredProcedure, LoyaltyProgram.S_PROC_SAVEREDEEMPTIONDETAILS, ObjPriSqlParam);
                }
            }
            catch (Exception objException)
            {
                throw objException;
            }
            finally
            {
                ObjPriSqlParam = null;
            }
        }

        /// <summary>
        /// Follows the same transaction contract as FunLinkLoyaltyCard: the caller owns the
        /// connection and decides whether to commit.
        /// </summary>
        public static void FunUpdateRedemtionDetails(MySqlTransaction ObjPriTran, MySqlParameter[] ObjPriParam)
        {
            try
            {
                SqlHelper.ExecuteNonQuery(ObjPriTran, CommandType.StoredProcedure, LoyaltyProgram.S_PROC_UPDATEREDEEMPTIONDETAILS, ObjPriParam);
            }
            catch (Exception objException)
            {
                throw objException;
            }
            finally
            {
                ObjPriParam = null;
            }
        }

        /// <summary>
        /// Sets the status of a redemption found by its transaction ID, using its own connection.
        /// There is no catch, so exceptions reach the caller directly.
        /// </summary>
        public static void FunUpdateRedemtionStatus(string StrPriTransactionID, string StrPriTransactionStatus)
        {
            MySqlParameter[] ObjPriSqlParam = new MySqlParameter[2];
            try
            {
                ObjPriSqlParam[0] = new MySqlParameter("@TransactionID", StrPriTransactionID);
                ObjPriSqlParam[1] = new MySqlParameter("@TransactionStatus",StrPriTransactionStatus);
                using (var oPriDBCon = GetConnection())
                {
                    SqlHelper.ExecuteNonQuery(oPriDBCon, CommandType.StoredProcedure, LoyaltyProgram.S_PROC_UPDATEREDEEMPTIONSTATUS, ObjPriSqlParam);
                }
            }
            finally
            {                
            }
        }

        /// <summary>
        /// A null or empty card number or member ID is sent as DBNull, so the procedure receives
        /// SQL NULL. For example, card "" with member "42" sends NULL and "42". The member ID is
        /// passed as a string.
        /// </summary>
        public static DataTable FunLoyaltyCardNoExists(string StrPriCardNo, string StrPriMemberID)
        {
            DataTable ObjPriDt =new DataTable();
            MySqlParameter[] ObjPriParam = new MySqlParameter[2];
            try
            {
                
               ObjPriParam[0] = new MySqlParameter("@StrPriLoyaltyProgramCardNo", !string.IsNullOrEmpty(StrPriCardNo) ? StrPriCardNo : (object)DBNull.Value);

               ObjPriParam[1] = new MySqlParameter("@IntPriMemberID", !string.IsNullOrEmpty(StrPriMemberID) ? StrPriMemberID : (object)DBNull.Value);

               using (MySqlConnection oPriDBCon = DataProvider.GetConnection())
               {
                   ObjPriDt  = SqlHelper.ExecuteDataset(oPriDBCon, "proc_GetLoyaltyProgram_GetAll", ObjPriParam).Tables[0];
               }
               
            }
            catch (Exception objException)
            {
                throw objException;
            }
            finally
            {
                ObjPriDt.Dispose();
            }
            return ObjPriDt;
        }

        public static DataTable FunGetLoyaltyConfig(int IntPriLoyaltyProgramID)
        {            
            DataTable oPriDt = new DataTable();
            try
            {
                using (MySqlConnection oPriDBCon = DataProvider.GetConnection())
                {
                    oPriDt = SqlHelper.ExecuteDataset(oPriDBCon, CommandType.StoredProcedure,"proc_GetLoyaltyProgramConfiguration", new MySqlParameter[] { new MySqlParameter("@IntPriLoyaltyProgramCode", IntPriLoyaltyProgramID) }).Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return oPriDt;
        }

        public static DataTable FunGetLoyaltyPointConfig(short IntPriLoyaltyProgramCode, int IntPriTenantID)
        {            
            DataTable oPriDt = new DataTable();
            MySqlParameter[] ObjPriParam = new MySqlParameter[2];
            try
            {
                // Both parameters are declared Int32, so the short program code is sent as a
                // 32-bit integer.
                ObjPriParam[0] = new MySqlParameter("@IntPriLoyaltyProgramCode", MySqlDbType.Int32);
                ObjPriParam[1] = new MySqlParameter("@IntPriTenantID", MySqlDbType.Int32);
                
                ObjPriParam[0].Value = IntPriLoyaltyProgramCode;
                ObjPriParam[1].Value = IntPriTenantID;

                using (MySqlConnection oPriDBCon = DataProvider.GetConnection())
                {
                    oPriDt = SqlHelper.ExecuteDataset(oPriDBCon, CommandType.StoredProcedure, S_PROC_GETLOYALTYPOINTCONFIG,ObjPriParam).Tables[0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return oPriDt;
        }

        /// <summary>
        /// Every element of ObjPriData must be a Dictionary&lt;string,string&gt; with TransactionID
        /// and Amount keys. Otherwise the foreach cast throws InvalidCastException, or the indexer
        /// throws KeyNotFoundException.
        /// </summary>
        public static DataTable FunValidateRedemption(object[] ObjPriData)
        {
            DataTable oPriDt = new DataTable();
            MySqlParameter[] ObjPriParam = new MySqlParameter[2];
            try
            {                
                // Columns added without a type are strings, so Amount reaches the JSON as text.
                oPriDt.Columns.Add("TransactionID");
                oPriDt.Columns.Add("Amount");
                foreach (Dictionary<string, string> entry in ObjPriData)
               {
                    DataRow dr = oPriDt.NewRow();
                    dr["TransactionID"] = entry["TransactionID"];
                    dr["Amount"] = entry["Amount"];
                    oPriDt.Rows.Add(dr);
               }
                // The table is sent as JSON to the validation procedure, and the procedure's
                // result table replaces it as the return value.
                oPriDt = FunGetBatchData(oPriDt, S_PROC_VALIDATEREDEEMPTION, "dbo.type_UpdateRedemption");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return oPriDt;
        }

    }
}
