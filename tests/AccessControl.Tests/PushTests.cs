using System;
using System.Net;
using AccessControl_V2_Service.Entities;
using Xunit;

namespace AccessControl.Tests
{
    [Collection("service host")]
    public class PushTests
    {
        private static Machine Connect(int tenantId, string key)
        {
            var machine = new Machine();
            Assert.NotNull(machine.Service.ConnectMachine(new Ac_AuthMachineTenantConfig { TenantId = tenantId, MachineKey = key }));
            return machine;
        }

        /// <summary>
        /// On an HTTP error the page's response body becomes the exception message, so a failed
        /// request shows the server's own error text.
        /// </summary>
        private static string GetPage(string query)
        {
            try { using (var web = new WebClient()) return web.DownloadString("http://127.0.0.1:8524/GetRequest.aspx?" + query); }
            catch (WebException ex) { throw new System.Exception(new System.IO.StreamReader(ex.Response.GetResponseStream()).ReadToEnd()); }
        }

        // The GetRequest page makes the service push machine details to the related connected machines.
        [Fact]
        public void SendMemberEnrollMent_pushes_machine_details_to_related_machines_only()
        {
            // Machines 9601 and 9602 share group 960 and 9603 is in group 961: a push set off by
            // 9601 must reach only 9602.
            int trigger = TestDb.AddMachine(9601, "PUSH-A", groupId: 960);
            int related = TestDb.AddMachine(9602, "PUSH-B", groupId: 960);
            TestDb.AddMachine(9603, "PUSH-C", groupId: 961);
            using (var relatedMachine = Connect(9602, "PUSH-B"))
            using (var otherMachine = Connect(9603, "PUSH-C"))
            {
                GetPage($"SendMemberEnrollMent=1&TenantId=9601&MachineId={trigger}");

                // TryTake waits up to 20 seconds for the push to arrive; the unrelated machine
                // below gets 2 seconds and must receive nothing.
                Assert.True(relatedMachine.Callback.Received.TryTake(out string what, TimeSpan.FromSeconds(20)));
                Assert.Equal("MachineDetails", what);
                Assert.True(relatedMachine.Callback.MachineDetails.TryPeek(out Ac_AuthMachineTenantConfig details));
                Assert.Equal(related, details.MachineId);
                Assert.Equal("Door PUSH-B", details.FriendlyName);
                Assert.False(otherMachine.Callback.Received.TryTake(out what, TimeSpan.FromSeconds(2)));
            }
        }

        // SendAcUsers pushes their users to the machines whose staff changed.
        [Fact]
        public void SendAcUsers_pushes_users_to_machines_whose_staff_changed()
        {
            TestDb.AddMachine(9604, "PUSH-D");
            // The new user gets an EventId one above the table's maximum, and every other tenant's
            // UsersPushedEventId is raised to that maximum, so tenant 9604 is the only tenant
            // behind on users when SendAcUsers runs.
            TestDb.Exec(@"DELETE FROM Ac_Users WHERE TenantId = 9604;
                INSERT INTO Ac_Users (UserId, TenantId, UserName, EventId) SELECT 77, 9604, 'Ravi', IFNULL(MAX(EventId), 0) + 1 FROM Ac_Users;
                UPDATE Ac_AuthMachineTenantConfig SET UsersPushedEventId = (SELECT MAX(EventId) FROM Ac_Users) WHERE TenantId <> 9604;");
            using (var machine = Connect(9604, "PUSH-D"))
            {
                GetPage("SendAcUsers=1");

                // Two callbacks must arrive, each within 20 seconds, before the Users collection
                // is read; it must then hold exactly user 77.
                Assert.True(machine.Callback.Received.TryTake(out _, TimeSpan.FromSeconds(20)));
                Assert.True(machine.Callback.Received.TryTake(out _, TimeSpan.FromSeconds(20)));
                Assert.True(machine.Callback.Users.TryPeek(out AC_Users[] users));
                Assert.Equal(new[] { 77 }, System.Array.ConvertAll(users, u => u.UserId));
            }
        }
    }
}
