/*
 * Checks ProgramLogin against the host's single admin/secret pair: the right password gives 0, the
 * name echoed back and no error text; a wrong one gives 1 and the host's refusal.
 */
using KNmDortebexBD;
using Xunit;

namespace KNmDortebexBD.Tests
{
    public class LoginTests : StandInTests
    {
        [Fact]
        public void KnownPairLogsInAndWrongPasswordIsRefused()
        {
            IKNmDortebex client = Connect();
            object dataOut;
            string error;

            Assert.Equal(0, client.ProgramLogin(new object[] { "admin", "secret" }, out dataOut, out error));
            Assert.Equal(new object[] { "admin" }, (object[])dataOut);
            Assert.Equal("", error);

            Assert.Equal(1, client.ProgramLogin(new object[] { "admin", "wrong" }, out dataOut, out error));
            Assert.Equal("Usuario o clave incorrectos", error);
        }
    }
}
