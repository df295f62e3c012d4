/*
 * Builds MySQL connections and transactions from application settings, and keeps one shared OleDb
 * connection for reading Excel workbooks. The primary, read and read-replica connection strings
 * each come from their own setting key, and boolean settings decide whether a replica is used.
 * MySQL connections are returned unopened and belong to the caller, except the one behind
 * GetTransaction, which is opened first. The OleDb connection is static: GetOleDbConnection opens
 * it when needed and reuses it, and CloseOleDbConnection disposes it and clears it so the next
 * call opens a new one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using MySql.Data.MySqlClient;

namespace AldeRix.VelneVik
{
    public class DataProvider
    {
        /// <summary>
        /// One instance shared by every caller of this class. GetOleDbConnection replaces it when
        /// it is null or Closed, and CloseOleDbConnection sets it back to null.
        /// </summary>
        public static OleDbConnection oledbConn;
        public static string GetConnectionString()
        {
            return Helper.GetAppConfigValue_bykey("ConnectionInfo");
        }
        public static MySqlConnection GetConnection()
        {
            return new MySqlConnection(GetConnectionString());
        }
        public static string GetConnectionString_Read()
        {
            return Helper.GetAppConfigValue_bykey("ConnectionInfo_Read");
        }
        public static MySqlConnection GetConnection_Read()
        {
            return new MySqlConnection(GetConnectionString_Read());
        }
        /// <summary>
        /// The opened connection can be reached only through the returned transaction's Connection
        /// property, so the caller must close it after commit or rollback.
        /// </summary>
        public static MySqlTransaction GetTransaction()
        {
            MySqlConnection conn = GetConnection();
            conn.Open();
            // Convert.ToBoolean gives false when the setting is missing (null), and throws
            // FormatException for text other than "true" or "false".
            if (Convert.ToBoolean(Helper.GetAppConfigValue_bykey("GCKeepAlive")) == true)
            {
                GC.KeepAlive(conn);
            }
            return conn.BeginTransaction();
        }

        /// <summary>
        /// Any exception in the try block falls back to the primary connection string. For example,
        /// a flag value of "yes" makes Convert.ToBoolean throw, and the primary connection is
        /// returned.
        /// </summary>
        public static MySqlConnection GetReadReplicaConnection_or_Connection()
        {
            try
            {
                if (Convert.ToBoolean(Helper.GetAppConfigValue_bykey("isReadReplicaConnection")) == true)
                {
                    return new MySqlConnection(Helper.GetAppConfigValue_bykey("readreplica_connectioninfo"));
                }
                return new MySqlConnection(GetConnectionString());
            }
            catch (Exception ex)
            {
                return new MySqlConnection(GetConnectionString());
            }
        }

        public static MySqlConnection GetReadReplicaConnection_or_Connection_menu()
        {
            try
            {
                if (Convert.ToBoolean(Helper.GetAppConfigValue_bykey("isReadReplicaConnection_menu")) == true)
                {
                    return new MySqlConnection(Helper.GetAppConfigValue_bykey("readreplica_connectioninfo"));
                }
                return new MySqlConnection(GetConnectionString());
            }
            catch (Exception ex)
            {
                return new MySqlConnection(GetConnectionString());
            }
        }

        /// <summary>
        /// The data source is taken only from strLocation. HDR=Yes makes the first sheet row the
        /// column names.
        /// </summary>
        public static string GetOleDbConnectionString(string FileName, ref string strLocation)
        {
            return "Provider=Microsoft.Jet.OLEDB.4.0;charset=UTF8MB4; Data Source=" + strLocation + "; " + "Extended Properties=\"Excel 8.0;HDR=Yes\";";
        }
        /// <summary>
        /// OleDbConnStr is used only when a new connection is created. If the shared connection is
        /// in any state other than Closed, it is returned as it is, even when it was opened with a
        /// different string.
        /// </summary>
        public static OleDbConnection GetOleDbConnection(string OleDbConnStr)
        {
            if (oledbConn == null)
            {
                oledbConn = new OleDbConnection();
                oledbConn.ConnectionString = OleDbConnStr;
                oledbConn.Open();
                return oledbConn;
            }
            else if (oledbConn.State == System.Data.ConnectionState.Closed)
            {
                oledbConn = new OleDbConnection();
                oledbConn.ConnectionString = OleDbConnStr;
                oledbConn.Open();
                return oledbConn;
            }
            else
            {
                return oledbConn;
            }
        }
        /// <summary>
        /// Resetting the field to null makes the next GetOleDbConnection call open a fresh
        /// connection.
        /// </summary>
        public static void CloseOleDbConnection()
        {
            if (oledbConn != null)
            {
                oledbConn.Close();
                oledbConn.Dispose();
                oledbConn = null;
            }
        }
    }
}
