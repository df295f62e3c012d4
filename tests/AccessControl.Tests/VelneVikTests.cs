/*
 * Checks that QuickSearch_Filter, given a tenant, a column name and a search value, returns only
 * that tenant's members whose name matches, together with the tenant's name.
 */
using System.Data;
using System.Linq;
using AldeRix.VelneVik;
using MySql.Data.MySqlClient;
using Xunit;

namespace AccessControl.Tests
{
    // The VelneVik data layer runs its stored procedures through SqlHelper.
    public class VelneVikTests
    {
        [Fact]
        public void QuickSearch_Filter_returns_the_matching_members_of_the_tenant()
        {
            // Tenant 9122 also has a member named Rao, and John Doe in 9121 does not match, so the
            // expected rows test both the tenant filter and the value filter.
            TestDb.Exec(@"DELETE FROM Ac_MemberEnrollment WHERE Tenantid IN (9121, 9122);
                REPLACE INTO Tenant (tent_id, tent_name) VALUES (9121, 'Club A'), (9122, 'Club B');
                INSERT INTO Ac_MemberEnrollment (Tenantid, MemberId, MemberName, MobileNo) VALUES
                  (9121, 1, 'Asha Rao', '9800011111'), (9121, 2, 'Ravi Rao', '9800022222'),
                  (9121, 3, 'John Doe', '9800033333'), (9122, 4, 'Mina Rao', '9800044444');");

            DataSet ds = CenterHeaderDAL.QuickSearch_Filter(new MySqlParameter[] {
                new MySqlParameter("@TenantId", 9121), new MySqlParameter("@UserId", null),
                new MySqlParameter("@ColumnName", "MemberName"), new MySqlParameter("@ColumnValue", "Rao"),
                new MySqlParameter("@SortColumn", null), new MySqlParameter("@SortOrder", null),
                new MySqlParameter("@StartRowIndex", null), new MySqlParameter("@MaximumRows", null) });

            // Only members 1 and 2 should come back, and in that order.
            var ids = ds.Tables[0].Rows.Cast<DataRow>().Select(r => System.Convert.ToInt32(r["memberid"])).ToArray();
            Assert.Equal(new[] { 1, 2 }, ids);
            // No member row holds a club name, so centername must come from the Tenant row seeded
            // above.
            Assert.Equal("Club A", ds.Tables[0].Rows[0]["centername"]);
        }
    }
}
