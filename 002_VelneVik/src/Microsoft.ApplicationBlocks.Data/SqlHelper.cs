/*
 * Wraps MySqlCommand execution in four families of static overloads, ExecuteNonQuery,
 * ExecuteDataset, ExecuteReader and ExecuteScalar, each taking a connection string, a connection
 * or a transaction. Overloads with a procedure name and an object array look up the procedure's
 * parameters in information_schema once per connection string and name, cache them, and fill
 * clones by position through AssignParameterValues. Every path ends in Execute or the private
 * ExecuteReader, which prepare the command with PrepareCommand and close any connection they had
 * to open. A returned reader is the exception: it closes that connection itself when the caller
 * closes it. The connection-string overloads create their own connection and, except for
 * ExecuteReader, dispose it.
 */
using System;
using System.Collections;
using System.Data;
using MySql.Data.MySqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    // Data Access Application Block helper for MySQL: the calls the data layers make.
    // A name with values is a stored procedure whose parameters are discovered and filled by position.
    public sealed class SqlHelper
    {
        /// <summary>
        /// Keyed by connection string and procedure name; Synchronized serializes writes from
        /// several threads, and entries stay for the life of the process.
        /// </summary>
        private static readonly Hashtable paramCache = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// Private constructor: the class has only static members.
        /// </summary>
        private SqlHelper() { }

        #region private utility methods

        /// <summary>
        /// Returns true only when it opened the connection itself, telling the caller to close it
        /// afterwards; an already open connection is left open.
        /// </summary>
        private static bool PrepareCommand(MySqlCommand command, MySqlConnection connection, MySqlTransaction transaction, CommandType commandType, string commandText, MySqlParameter[] commandParameters)
        {
            bool mustCloseConnection = false;
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
                mustCloseConnection = true;
            }
            command.Connection = connection;
            command.CommandText = commandText;
            command.CommandType = commandType;
            if (transaction != null)
                command.Transaction = transaction;
            if (commandParameters != null)
            {
                foreach (MySqlParameter p in commandParameters)
                {
                    // Null entries in the array are skipped, so a caller may leave holes.
                    if (p == null) continue;
                    // Null input values become DBNull so the parameter is sent as SQL NULL; Output
                    // parameters keep a null Value.
                    if (p.Value == null && (p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput))
                        p.Value = DBNull.Value;
                    command.Parameters.Add(p);
                }
            }
            return mustCloseConnection;
        }

        private static MySqlParameter[] GetSpParameterSet(MySqlConnection connection, string spName)
        {
            // For connection string "cs" and procedure "Member_Get" the key is "cs:Member_Get", so
            // the same procedure under another connection string is looked up again.
            string key = connection.ConnectionString + ":" + spName;
            MySqlParameter[] cached = (MySqlParameter[])paramCache[key];
            if (cached == null)
            {
                bool mustClose = false;
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                    mustClose = true;
                }
                try
                {
                    // DATABASE() limits the lookup to the connection's current schema, and
                    // ORDINAL_POSITION > 0 drops the row a stored function has for its return
                    // value; ORDER BY gives the positional order AssignParameterValues relies on.
                    using (MySqlCommand cmd = new MySqlCommand("SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @spName AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", connection))
                    {
                        cmd.Parameters.AddWithValue("@spName", spName);
                        ArrayList list = new ArrayList();
                        using (MySqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Discovered parameters carry only a name prefixed with "@" and a
                                // direction; their values are filled in later by
                                // AssignParameterValues.
                                MySqlParameter p = new MySqlParameter("@" + dr.GetString(0), null);
                                string mode = dr.GetString(1);
                                // OUT maps to Output, INOUT to InputOutput, and IN or any other
                                // mode to Input.
                                p.Direction = mode == "OUT" ? ParameterDirection.Output : mode == "INOUT" ? ParameterDirection.InputOutput : ParameterDirection.Input;
                                list.Add(p);
                            }
                        }
                        cached = (MySqlParameter[])list.ToArray(typeof(MySqlParameter));
                    }
                }
                finally
                {
                    // Closes only a connection it opened itself, even when the query throws.
                    if (mustClose) connection.Close();
                }
                // Two threads that miss the cache at once both query and both store, and the later
                // array replaces the earlier one with the same content.
                paramCache[key] = cached;
            }
            // Callers get clones, so setting values on them never changes the cached set; two
            // calls for the same procedure each get their own array.
            MySqlParameter[] clone = new MySqlParameter[cached.Length];
            for (int i = 0; i < cached.Length; i++)
                clone[i] = cached[i].Clone();
            return clone;
        }

        // No values: the procedure runs without parameters.
        private static MySqlParameter[] AssignParameterValues(MySqlConnection connection, string spName, object[] parameterValues)
        {
            if (parameterValues == null || parameterValues.Length == 0)
                return null;
            MySqlParameter[] commandParameters = GetSpParameterSet(connection, spName);
            // Every position counts, OUT ones too: a procedure with IN a, IN b, OUT c needs three
            // values, and passing two throws.
            if (commandParameters.Length != parameterValues.Length)
                throw new ArgumentException("Parameter count does not match Parameter Value count.");
            for (int i = 0; i < commandParameters.Length; i++)
            {
                object value = parameterValues[i];
                // A value that is itself a parameter contributes only its Value; its name,
                // direction and type are ignored.
                IDbDataParameter dataParameter = value as IDbDataParameter;
                if (dataParameter != null)
                    value = dataParameter.Value;
                // Null becomes DBNull so the argument is sent as SQL NULL.
                commandParameters[i].Value = value ?? DBNull.Value;
            }
            return commandParameters;
        }

        // Runs a command on the connection (opened here when closed, and closed again) or the transaction.
        private static T Execute<T>(MySqlConnection connection, MySqlTransaction transaction, CommandType commandType, string commandText, MySqlParameter[] commandParameters, Func<MySqlCommand, T> execute)
        {
            // The command is disposed here, so nothing that still needs it, such as a reader, may
            // leave execute; ExecuteReader therefore has its own path.
            using (MySqlCommand cmd = new MySqlCommand())
            {
                bool mustCloseConnection = PrepareCommand(cmd, connection, transaction, commandType, commandText, commandParameters);
                try
                {
                    return execute(cmd);
                }
                finally
                {
                    // Runs even when execute throws: the parameters are detached from the command,
                    // and a connection opened in PrepareCommand is closed.
                    cmd.Parameters.Clear();
                    if (mustCloseConnection) connection.Close();
                }
            }
        }

        #endregion

        #region ExecuteNonQuery

        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            // The connection lives only for this call; disposing it closes it even when the
            // command throws.
            using (MySqlConnection connection = new MySqlConnection(connectionString))
                return ExecuteNonQuery(connection, commandType, commandText, commandParameters);
        }

        public static int ExecuteNonQuery(string connectionString, string spName, params object[] parameterValues)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
                return ExecuteNonQuery(connection, spName, parameterValues);
        }

        public static int ExecuteNonQuery(MySqlConnection connection, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            return ExecuteNonQuery(connection, null, commandType, commandText, commandParameters);
        }

        public static int ExecuteNonQuery(MySqlConnection connection, string spName, params object[] parameterValues)
        {
            // The value-array overloads build their parameters through AssignParameterValues, so
            // any OUT values end up on clones that the caller never receives.
            return ExecuteNonQuery(connection, CommandType.StoredProcedure, spName, AssignParameterValues(connection, spName, parameterValues));
        }

        public static int ExecuteNonQuery(MySqlTransaction transaction, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            // A connection with an active transaction is already open, so PrepareCommand returns
            // false and the connection stays open for the rest of the transaction.
            return ExecuteNonQuery(transaction.Connection, transaction, commandType, commandText, commandParameters);
        }

        public static int ExecuteNonQuery(MySqlTransaction transaction, string spName, params object[] parameterValues)
        {
            return ExecuteNonQuery(transaction, CommandType.StoredProcedure, spName, AssignParameterValues(transaction.Connection, spName, parameterValues));
        }

        private static int ExecuteNonQuery(MySqlConnection connection, MySqlTransaction transaction, CommandType commandType, string commandText, MySqlParameter[] commandParameters)
        {
            return Execute(connection, transaction, commandType, commandText, commandParameters, cmd => cmd.ExecuteNonQuery());
        }

        #endregion

        #region ExecuteDataset

        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
                return ExecuteDataset(connection, commandType, commandText, commandParameters);
        }

        public static DataSet ExecuteDataset(string connectionString, string spName, params object[] parameterValues)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
                return ExecuteDataset(connection, spName, parameterValues);
        }

        public static DataSet ExecuteDataset(MySqlConnection connection, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            return ExecuteDataset(connection, null, commandType, commandText, commandParameters);
        }

        public static DataSet ExecuteDataset(MySqlConnection connection, string spName, params object[] parameterValues)
        {
            return ExecuteDataset(connection, CommandType.StoredProcedure, spName, AssignParameterValues(connection, spName, parameterValues));
        }

        public static DataSet ExecuteDataset(MySqlTransaction transaction, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            return ExecuteDataset(transaction.Connection, transaction, commandType, commandText, commandParameters);
        }

        public static DataSet ExecuteDataset(MySqlTransaction transaction, string spName, params object[] parameterValues)
        {
            return ExecuteDataset(transaction, CommandType.StoredProcedure, spName, AssignParameterValues(transaction.Connection, spName, parameterValues));
        }

        private static DataSet ExecuteDataset(MySqlConnection connection, MySqlTransaction transaction, CommandType commandType, string commandText, MySqlParameter[] commandParameters)
        {
            return Execute(connection, transaction, commandType, commandText, commandParameters, cmd =>
            {
                // The connection is already open from PrepareCommand, so Fill leaves it open, and
                // each result set becomes one table of the DataSet.
                using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    return ds;
                }
            });
        }

        #endregion

        #region ExecuteReader

        public static MySqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            // The connection is not disposed here: it is closed when the caller closes the
            // returned reader, through CommandBehavior.CloseConnection.
            return ExecuteReader(new MySqlConnection(connectionString), commandType, commandText, commandParameters);
        }

        public static MySqlDataReader ExecuteReader(string connectionString, string spName, params object[] parameterValues)
        {
            return ExecuteReader(new MySqlConnection(connectionString), spName, parameterValues);
        }

        public static MySqlDataReader ExecuteReader(MySqlConnection connection, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            // A connection that is already open stays open after the reader closes, and closing it
            // is left to the caller.
            return ExecuteReader(connection, null, commandType, commandText, commandParameters);
        }

        public static MySqlDataReader ExecuteReader(MySqlConnection connection, string spName, params object[] parameterValues)
        {
            return ExecuteReader(connection, CommandType.StoredProcedure, spName, AssignParameterValues(connection, spName, parameterValues));
        }

        public static MySqlDataReader ExecuteReader(MySqlTransaction transaction, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            return ExecuteReader(transaction.Connection, transaction, commandType, commandText, commandParameters);
        }

        public static MySqlDataReader ExecuteReader(MySqlTransaction transaction, string spName, params object[] parameterValues)
        {
            return ExecuteReader(transaction, CommandType.StoredProcedure, spName, AssignParameterValues(transaction.Connection, spName, parameterValues));
        }

        private static MySqlDataReader ExecuteReader(MySqlConnection connection, MySqlTransaction transaction, CommandType commandType, string commandText, MySqlParameter[] commandParameters)
        {
            // Not disposed in a using, since the returned reader still needs it.
            MySqlCommand cmd = new MySqlCommand();
            bool mustCloseConnection = PrepareCommand(cmd, connection, transaction, commandType, commandText, commandParameters);
            try
            {
                // A new connection from a connection string is closed, so PrepareCommand opens it,
                // mustCloseConnection is true and the reader gets CloseConnection; an open
                // connection gets a plain reader.
                MySqlDataReader reader = mustCloseConnection ? cmd.ExecuteReader(CommandBehavior.CloseConnection) : cmd.ExecuteReader();
                // Detaches the parameters from the command once the reader is created.
                cmd.Parameters.Clear();
                return reader;
            }
            catch
            {
                // On failure no reader reaches the caller, so a connection opened here is closed
                // before rethrowing.
                if (mustCloseConnection) connection.Close();
                throw;
            }
        }

        #endregion

        #region ExecuteScalar

        /// <summary>
        /// Returns the first column of the first row, null when there are no rows, and DBNull when
        /// that value is NULL.
        /// </summary>
        public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
                return ExecuteScalar(connection, commandType, commandText, commandParameters);
        }

        public static object ExecuteScalar(string connectionString, string spName, params object[] parameterValues)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
                return ExecuteScalar(connection, spName, parameterValues);
        }

        public static object ExecuteScalar(MySqlConnection connection, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            return ExecuteScalar(connection, null, commandType, commandText, commandParameters);
        }

        public static object ExecuteScalar(MySqlConnection connection, string spName, params object[] parameterValues)
        {
            return ExecuteScalar(connection, CommandType.StoredProcedure, spName, AssignParameterValues(connection, spName, parameterValues));
        }

        public static object ExecuteScalar(MySqlTransaction transaction, CommandType commandType, string commandText, params MySqlParameter[] commandParameters)
        {
            return ExecuteScalar(transaction.Connection, transaction, commandType, commandText, commandParameters);
        }

        public static object ExecuteScalar(MySqlTransaction transaction, string spName, params object[] parameterValues)
        {
            return ExecuteScalar(transaction, CommandType.StoredProcedure, spName, AssignParameterValues(transaction.Connection, spName, parameterValues));
        }

        private static object ExecuteScalar(MySqlConnection connection, MySqlTransaction transaction, CommandType commandType, string commandText, MySqlParameter[] commandParameters)
        {
            return Execute(connection, transaction, commandType, commandText, commandParameters, cmd => cmd.ExecuteScalar());
        }

        #endregion
    }
}
