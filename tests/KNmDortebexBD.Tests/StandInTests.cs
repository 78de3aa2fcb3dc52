using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using AppServer;
using KNmDortebexBD;
using Xunit;

// Mono's configuration reading is not safe when hosts are built on several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KNmDortebexBD.Tests
{
    /// <summary>
    /// Opens the application server stand-in on a free loopback port for each test, with the user
    /// admin/secret, and closes it after.
    /// </summary>
    public abstract class StandInTests : IDisposable
    {
        protected readonly int Port;
        protected AppServerHost Host;

        protected StandInTests()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Host = Open("secret");
        }

        AppServerHost Open(string adminPassword)
        {
            AppServerHost host = new AppServerHost(Port, new Dictionary<string, string> { { "admin", adminPassword } });
            host.Open();
            return host;
        }

        /// <summary>
        /// Aborts the host and opens a new one on the same port: every session is dropped.
        /// </summary>
        protected void Drop(string adminPassword = "secret")
        {
            Host.Abort();
            Host = Open(adminPassword);
        }

        protected KNmDortebex Connect()
        {
            KNmDortebex bridge = new KNmDortebex();
            ((IKNmDortebex)bridge).Set_Appserver("localhost", Port.ToString());
            return bridge;
        }

        protected KNmDortebex LoggedIn()
        {
            KNmDortebex bridge = Connect();
            object dataOut;
            string error;
            ((IKNmDortebex)bridge).ProgramLogin(new object[] { "admin", "secret" }, out dataOut, out error);
            return bridge;
        }

        public void Dispose()
        {
            Host.Abort();
        }
    }
}
