/*
 * Builds MySQL connections from the ConnectionInfo app setting; GetTransaction opens one and
 * begins a transaction on it, leaving the caller to close the connection through the transaction's
 * Connection property.
 */
using System;
using System.Configuration;
using MySql.Data.MySqlClient;


namespace AccessControl_V2_Service.DataAccessLayer
{
    public class DataProvider
    {
        public static string GetConnectionstring()
        {
            return ConfigurationManager.AppSettings["ConnectionInfo"];
        }

        public static MySqlConnection GetConnection()
        {
            MySqlConnection oCon = new MySqlConnection(GetConnectionstring());

            return oCon;
        }

        public static MySqlTransaction GetTransaction()
        {
            MySqlConnection oCon = GetConnection();
            oCon.Open();
            // A missing GCKeepAlive setting converts to false; a non-boolean value throws
            // FormatException before any transaction begins.
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["GCKeepAlive"]))
            {
                GC.KeepAlive(oCon);
            }
            return oCon.BeginTransaction();
        }
    }
}
