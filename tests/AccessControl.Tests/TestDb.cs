using MySql.Data.MySqlClient;

namespace AccessControl.Tests
{
    // Rows the tests put into the private MariaDB that db/start-mariadb.sh starts.
    public static class TestDb
    {
        public const string ConnectionString = "server=127.0.0.1;port=3307;uid=acv2;pwd=acv2pass;database=accesscontrol;SslMode=Disabled";

        public static void Exec(string sql)
        {
            using (var conn = new MySqlConnection(ConnectionString))
            {
                conn.Open();
                using (var cmd = new MySqlCommand(sql, conn)) cmd.ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql)
        {
            using (var conn = new MySqlConnection(ConnectionString))
            {
                conn.Open();
                using (var cmd = new MySqlCommand(sql, conn)) return cmd.ExecuteScalar();
            }
        }
    }
}
