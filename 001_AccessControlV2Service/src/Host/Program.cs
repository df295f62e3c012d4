using System;
using System.ServiceModel;
using System.Threading;

namespace AccessControl_V2_Service
{
    /// <summary>
    /// Start program in place of IIS: opens the service on net.tcp (duplex) from App.config and keeps running.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            ServiceHost host = new ServiceHost(typeof(Ac_AccessControlService));
            host.Open();
            foreach (var endpoint in host.Description.Endpoints)
                Console.WriteLine("Ac_AccessControlService listening on " + endpoint.Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
