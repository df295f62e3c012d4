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

        private static string GetPage(string query)
        {
            using (var web = new WebClient()) return web.DownloadString("http://127.0.0.1:8524/GetRequest.aspx?" + query);
        }

        // J11: the GetRequest page makes the service push machine details to the related connected machines.
        [Fact]
        public void SendMemberEnrollMent_pushes_machine_details_to_related_machines_only()
        {
            int trigger = TestDb.AddMachine(9601, "PUSH-A", groupId: 960);
            int related = TestDb.AddMachine(9602, "PUSH-B", groupId: 960);
            TestDb.AddMachine(9603, "PUSH-C", groupId: 961);
            using (var relatedMachine = Connect(9602, "PUSH-B"))
            using (var otherMachine = Connect(9603, "PUSH-C"))
            {
                GetPage($"SendMemberEnrollMent=1&TenantId=9601&MachineId={trigger}");

                Assert.True(relatedMachine.Callback.Received.TryTake(out string what, TimeSpan.FromSeconds(20)));
                Assert.Equal("MachineDetails", what);
                Assert.True(relatedMachine.Callback.MachineDetails.TryPeek(out Ac_AuthMachineTenantConfig details));
                Assert.Equal(related, details.MachineId);
                Assert.Equal("Door PUSH-B", details.FriendlyName);
                Assert.False(otherMachine.Callback.Received.TryTake(out what, TimeSpan.FromSeconds(2)));
            }
        }
    }
}
