/*
 * Starts the service host as a separate process under mono, waits until it prints that it is
 * listening, and shares that one running host with every test class in the "service host"
 * collection. The host is killed when the collection finishes. Machine opens a duplex net.tcp
 * channel to that host and hands it a MachineCallback, so messages the service pushes back are
 * queued where tests can inspect them. A Machine should be created only while the fixture is
 * alive, because its channel targets the fixed Address the host listens on.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using AccessControl_V2_Service;
using AccessControl_V2_Service.Entities;
using Xunit;

namespace AccessControl.Tests
{
    /// <summary>Starts the service's host program (as the README starts it) once for the tests that use it.</summary>
    public class ServiceHostFixture : IDisposable
    {
        /// <summary>
        /// The fixture only waits for a "listening on" line and never checks this address, so it
        /// must match the endpoint the host process opens.
        /// </summary>
        public const string Address = "net.tcp://127.0.0.1:8523/AccessControlService";
        /// <summary>
        /// Five ".." steps climb from the test output folder to the folder that holds both
        /// projects, then go into the service's Debug net48 build output. The service must already
        /// be built there.
        /// </summary>
        public static readonly string HostDirectory = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "..", "..", "..", "..", "..", "001_AccessControlV2Service", "bin", "Debug", "net48"));
        private readonly Process host;

        public ServiceHostFixture()
        {
            // The working directory is the build folder so the exe runs beside its own files.
            // Standard output is redirected so the readiness line can be watched.
            var start = new ProcessStartInfo("mono", "AccessControl_V2_Service.exe")
            {
                WorkingDirectory = HostDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            host = Process.Start(start);
            var started = new ManualResetEventSlim();
            // The handler is attached before BeginOutputReadLine starts the asynchronous reads, so
            // every output line passes through it.
            host.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.Contains("listening on")) started.Set(); };
            host.BeginOutputReadLine();
            host.EnableRaisingEvents = true;
            // Exited also releases the wait, so a host that dies during startup fails the fixture
            // at once instead of after the full 60 seconds. The HasExited check below tells that
            // case apart from a real start.
            host.Exited += (s, e) => started.Set();
            if (!started.Wait(TimeSpan.FromSeconds(60)) || host.HasExited)
                throw new InvalidOperationException("the service host did not start");
        }

        public void Dispose()
        {
            // Kill is skipped for a process that has already exited, because Kill throws in that
            // case.
            if (!host.HasExited) host.Kill();
        }
    }

    /// <summary>
    /// Classes marked [Collection("service host")] share one fixture instance. Being in one
    /// collection, they run one after another rather than in parallel.
    /// </summary>
    [CollectionDefinition("service host")]
    public class ServiceHostCollection : ICollectionFixture<ServiceHostFixture> { }

    /// <summary>What a connected machine receives through its callback channel.</summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class MachineCallback : IAc_AccessControlService_CallBack
    {
        /// <summary>
        /// Every callback adds its own label here in arrival order, so a test can block until a
        /// push arrives. Only machine details and user lists also keep their payloads, in the two
        /// queues below.
        /// </summary>
        public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
        public readonly ConcurrentQueue<Ac_AuthMachineTenantConfig> MachineDetails = new ConcurrentQueue<Ac_AuthMachineTenantConfig>();
        public readonly ConcurrentQueue<AC_Users[]> Users = new ConcurrentQueue<AC_Users[]>();

        public void Receive_MachineDetailsFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig)
        { MachineDetails.Enqueue(MachineConfig); Received.Add("MachineDetails"); }
        public void Receive_MemberEnrollmentFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, Ac_MemberEnrollment[] MemberEnrollment)
        { Received.Add("MemberEnrollment"); }
        public void Receive_AccessVerificationFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, Ac_AccessVerification[] AccessVerification)
        { Received.Add("AccessVerification"); }
        public void Receive_MemberTimeStampFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, Ac_MemberTimeStamp[] MemberTimeStamp)
        { Received.Add("MemberTimeStamp"); }
        public void Receive_UserFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, AC_Users[] Users)
        { this.Users.Enqueue(Users); Received.Add("Users"); }
        public void Receive_ScheduleFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, Schedule[] Schedule)
        { Received.Add("Schedule"); }
        public void Receive_ScheduleXref_MembersFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, ScheduleXref_Members[] Xref_Members)
        { Received.Add("ScheduleXref_Members"); }
        public void Receive_ScheduleXref_UsersFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, ScheduleXref_Users[] Xref_Users)
        { Received.Add("ScheduleXref_Users"); }
        public void Receive_ReciprocityTenantGroupFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, AC_ReciprocityTenantGroup[] ReciprocityTenantGroup)
        { Received.Add("ReciprocityTenantGroup"); }
    }

    /// <summary>A machine: a duplex client over the service's own contract.</summary>
    public sealed class Machine : IDisposable
    {
        public readonly MachineCallback Callback = new MachineCallback();
        public readonly IAc_AccessControlService Service;
        private readonly DuplexChannelFactory<IAc_AccessControlService> factory;

        public Machine()
        {
            // Security is off and the message and reader limits are raised to 64 MiB (64 × 1024 ×
            // 1024), so large replies such as template bytes fit.
            var binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = 67108864 };
            binding.ReaderQuotas.MaxArrayLength = 67108864;
            binding.ReaderQuotas.MaxStringContentLength = 67108864;
            // The InstanceContext wraps Callback, so calls the service makes on the callback
            // channel land in that object.
            factory = new DuplexChannelFactory<IAc_AccessControlService>(new InstanceContext(Callback), binding, new EndpointAddress(ServiceHostFixture.Address));
            Service = factory.CreateChannel();
        }

        /// <summary>
        /// Abort is used instead of Close, so a channel faulted by a failing test does not throw
        /// from Dispose, and nothing waits for a graceful session close.
        /// </summary>
        public void Dispose()
        {
            ((IClientChannel)Service).Abort();
            factory.Abort();
        }
    }
}
