/*
 * Checks what callers see when the connection breaks or was never made. Drop aborts the host and
 * opens an empty one on the same port. The tests expect reads to log in again, writes and refused
 * logins to fail, and every error to arrive as a COMException.
 */
using System;
using System.Runtime.InteropServices;
using Midas;
using Xunit;

namespace KNmDortebexBD.Tests
{
    public class ConnectionTests : StandInTests
    {
        [Fact]
        public void RetryingCallsReplayTheLoginAfterADroppedConnection()
        {
            IAppServer provider = LoggedIn();
            IAppServer writer = LoggedIn();
            IKNmDortebex client = LoggedIn();
            int count;
            object ownerData = null;
            object parameters = DBNull.Value;
            object dataOut;
            string error;

            Drop();
            // The new host has no tables and an unchanged password, so an empty string here means
            // the login was replayed and the read was retried.
            Assert.Equal("", provider.AS_GetRecords("CLIENTES", 0, out count, 0, null, ref parameters, ref ownerData));

            // Under Mono a dropped connection shows as a timeout, after which a write is not sent again.
            Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => writer.AS_ApplyUpdates("CLIENTES", "1;Ana", 0, out count, ref ownerData)).Message);
            Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => client.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error)).Message);
        }

        [Fact]
        public void ARefusedReplayedLoginReachesTheClient()
        {
            IAppServer provider = LoggedIn();
            int count;
            object ownerData = null;
            object parameters = DBNull.Value;

            // The new host knows admin only under the changed password, so the replayed login with
            // secret is refused.
            Drop("changed");

            Assert.Contains("Usuario o clave incorrectos", Assert.Throws<COMException>(() => provider.AS_GetRecords("CLIENTES", 0, out count, 0, null, ref parameters, ref ownerData)).Message);
        }

        [Fact]
        public void ErrorsReachTheClientAsCOMException()
        {
            // A bridge that was never given a host by Set_Appserver is expected to fail with a
            // COMException as well.
            Assert.Throws<COMException>(() => ((IAppServer)new KNmDortebex()).AS_GetProviderNames());
            Assert.Contains("Sesión no iniciada", Assert.Throws<COMException>(() => ((IAppServer)Connect()).AS_GetProviderNames()).Message);

            IAppServer provider = LoggedIn();
            Drop();
            Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => provider.AS_GetProviderNames()).Message);
        }

        [Fact]
        public void ACallAfterDisposeFails()
        {
            KNmDortebex bridge = LoggedIn();
            bridge.Dispose();

            Assert.Throws<COMException>(() => ((IAppServer)bridge).AS_GetProviderNames());
        }
    }
}
