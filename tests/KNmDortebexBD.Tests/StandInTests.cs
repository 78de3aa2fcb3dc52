using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using AppServer;
using KNmDortebexBD;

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

        /// <summary>
        /// Opens a new host on the same port; with Host aborted first, that drops every session.
        /// </summary>
        protected AppServerHost Open(string adminPassword)
        {
            AppServerHost host = new AppServerHost(Port, new Dictionary<string, string> { { "admin", adminPassword } });
            host.Open();
            return host;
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
