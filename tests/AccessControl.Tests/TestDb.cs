/*
 * Test helpers that run raw SQL against the test database: Exec runs statements, Scalar reads one
 * value, and AddMachine seeds a tenant with one machine and reads back its id. Each call opens and
 * disposes its own connection, so calls share nothing but the rows they leave behind.
 */
using MySql.Data.MySqlClient;

namespace AccessControl.Tests
{
    // Rows the tests put into the private MariaDB that db/start-mariadb.sh starts.
    public static class TestDb
    {
        public const string ConnectionString = "server=127.0.0.1;port=3307;uid=acv2;pwd=acv2pass;database=accesscontrol;SslMode=Disabled;AutoEnlist=false";

        public static void Exec(string sql)
        {
            using (var conn = new MySqlConnection(ConnectionString))
            {
                conn.Open();
                // The whole string goes into one command, so several semicolon-separated
                // statements run together, which AddMachine depends on.
                using (var cmd = new MySqlCommand(sql, conn)) cmd.ExecuteNonQuery();
            }
        }

        /// <summary>A tenant (IANA time zone) with one machine; returns the machine's id.</summary>
        public static int AddMachine(int tenantId, string machineKey, string timeZone = "Asia/Kolkata", int groupId = 0)
        {
            // Deleting this machine's row first lets a test seed the same tenant id and machine
            // key again on a later run.
            Exec($@"DELETE FROM Ac_AuthMachineTenantConfig WHERE TenantId = {tenantId} AND MachineKey = '{machineKey}';
                REPLACE INTO Tenant (tent_id, tent_name, tent_timezone, tent_timezonevalue, tent_groupid)
                  VALUES ({tenantId}, 'Club {tenantId}', '{timeZone}', '+05:30', {groupId});
                INSERT INTO Ac_AuthMachineTenantConfig (TenantId, CompanyId, MachineKey, FriendlyName, ModelName, Status)
                  VALUES ({tenantId}, 1, '{machineKey}', 'Door {machineKey}', 'Palm', 1);");
            // The insert supplies no MachineId, so the id is looked up afterwards by tenant and
            // machine key.
            return System.Convert.ToInt32(Scalar($"SELECT MachineId FROM Ac_AuthMachineTenantConfig WHERE TenantId = {tenantId} AND MachineKey = '{machineKey}'"));
        }

        public static object Scalar(string sql)
        {
            using (var conn = new MySqlConnection(ConnectionString))
            {
                conn.Open();
                // ExecuteScalar returns the first column of the first row that comes back.
                using (var cmd = new MySqlCommand(sql, conn)) return cmd.ExecuteScalar();
            }
        }
    }
}
