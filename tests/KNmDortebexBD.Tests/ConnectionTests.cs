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
            KNmDortebex bridge = LoggedIn();
            IAppServer provider = bridge;
            IKNmDortebex client = bridge;
            int count;
            object ownerData = null;
            object parameters = DBNull.Value;
            object dataOut;
            string error;
            client.AsignaEmpresa(new object[] { "07" });

            Drop();
            Assert.Equal("", provider.AS_GetRecords("CLIENTES", 0, out count, 0, null, ref parameters, ref ownerData));
            Drop();
            Assert.Same(DBNull.Value, provider.AS_ApplyUpdates("CLIENTES", "1;Ana", 0, out count, ref ownerData));
            Drop();
            Assert.Equal(0, client.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1", "" }, (object[])dataOut);
        }

        [Fact]
        public void ARefusedReplayedLoginReachesTheClient()
        {
            IAppServer provider = LoggedIn();
            int count;
            object ownerData = null;

            Drop("changed");

            Assert.Contains("Usuario o clave incorrectos", Assert.Throws<COMException>(() => provider.AS_ApplyUpdates("CLIENTES", "1;Ana", 0, out count, ref ownerData)).Message);
        }

        [Fact]
        public void ErrorsReachTheClientAsCOMException()
        {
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
