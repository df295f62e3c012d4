/*
 * Checks machine connection against the shared service host: a machine row added through TestDb is
 * found by ConnectMachine from its tenant id and key. A raw duplex channel then checks that the
 * config read fails for a wrong key. xUnit runs the classes of the "service host" collection one
 * after another, so they share one host without overlap.
 */
using System.Collections.Generic;
using System.ServiceModel;
using AccessControl_V2_Service;
using AccessControl_V2_Service.Entities;
using Xunit;

namespace AccessControl.Tests
{
    [Collection("service host")]
    public class MachineTests
    {
        // The host started the README's way; a machine connects and is validated by tenant id and machine key.
        [Fact]
        public void ConnectMachine_returns_the_machine_config_and_null_for_a_wrong_key()
        {
            // AddMachine returns the id the database gave the machine, and the returned config
            // must echo it; the name, time zone and tenant name asserted below are what tenant
            // 9101 with key KEY-9101 is expected to carry.
            int machineId = TestDb.AddMachine(9101, "KEY-9101");
            using (var machine = new Machine())
            {
                Ac_AuthMachineTenantConfig config = machine.Service.ConnectMachine(new Ac_AuthMachineTenantConfig { TenantId = 9101, MachineKey = "KEY-9101" });
                Assert.Equal(machineId, config.MachineId);
                Assert.Equal("Door KEY-9101", config.FriendlyName);
                Assert.Equal("Asia/Kolkata", config.TimeZone);
                Assert.Equal("Club 9101", config.TenantName);
            }
            using (var machine = new Machine())
                Assert.Null(machine.Service.ConnectMachine(new Ac_AuthMachineTenantConfig { TenantId = 9101, MachineKey = "WRONG" }));

            // The machine config (with its key) is not served to a caller that names the machine with a wrong key.
            var binding = new NetTcpBinding(SecurityMode.None) { SendTimeout = System.TimeSpan.FromSeconds(5) };
            // The channel uses the local IMachineConfigReader contract, which declares only the
            // one read; it must be a duplex factory with a callback instance because that contract
            // names a callback contract.
            var factory = new DuplexChannelFactory<IMachineConfigReader>(new InstanceContext(new MachineCallback()), binding, new EndpointAddress(ServiceHostFixture.Address));
            // ThrowsAny passes on any exception type, whether a fault or the 5-second send
            // timeout; Abort tears the factory down without the graceful close that could block on
            // a faulted channel.
            try { Assert.ThrowsAny<System.Exception>(() => factory.CreateChannel().Ac_AuthMachineTenantConfig_ReadFromServer(9101, machineId, "WRONG")); }
            finally { factory.Abort(); }
        }

        /// <summary>
        /// The contract Name is the service's own contract name, so the message action of this
        /// operation is the one the service dispatches on.
        /// </summary>
        [ServiceContract(Name = "IAc_AccessControlService", CallbackContract = typeof(IAc_AccessControlService_CallBack))]
        public interface IMachineConfigReader
        {
            [OperationContract]
            List<Ac_AuthMachineTenantConfig> Ac_AuthMachineTenantConfig_ReadFromServer(int TenantId, int MachineId, string MachineKey);
        }
    }
}
