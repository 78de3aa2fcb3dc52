/*
 * Checks calls that act on the logged-in session through IKNmDortebex against the AppServer host
 * each test opens. Each test logs in as admin and, where it matters, sets company 07 first,
 * because the host answers EjecutarSQL and program paths with the session's company.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KNmDortebexBD.Tests
{
    public class CallTests : StandInTests
    {
        [Fact]
        public void EjecutarSQLAnswersInTheSessionsCompany()
        {
            IKNmDortebex client = LoggedIn();
            object dataOut;
            string error;
            client.AsignaEmpresa(new object[] { "07" });

            Assert.Equal(0, client.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1", "07" }, (object[])dataOut);
            // An empty statement is refused by the host with result 1 and its error text in
            // pStError, not with an exception.
            Assert.Equal(1, client.EjecutarSQL(new object[] { "" }, out dataOut, out error));
            Assert.Equal("Sentencia vacía", error);
        }

        [Fact]
        public void GenericSendsItemsAndDBNullAsOneEmptyItem()
        {
            IKNmDortebex client = LoggedIn();
            object dataOut;

            Assert.Equal(2, client.Generic(new object[] { "a", 1 }, out dataOut));
            Assert.Equal(new object[] { 1, "a" }, (object[])dataOut);
            // DBNull.Value is expected to reach the host as one empty item, so the reversed copy
            // is one empty string and the count is 1.
            Assert.Equal(1, client.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, (object[])dataOut);
        }

        [Fact]
        public void BuscarFechaServidorAnswersTheServerClock()
        {
            IKNmDortebex client = LoggedIn();

            // The host and the test read the same machine's clock, so a minute either way covers
            // the round trip.
            Assert.InRange(client.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void CompanyAndProgramCallsReachTheSession()
        {
            IKNmDortebex client = LoggedIn();
            object dataOut;
            client.AsignaEmpresa(new object[] { "07" });

            client.BuscarPathProgramaArreglo(new object[] { "VENTAS", "CAJA" }, "", "A", "admin", out dataOut);
            Assert.Equal(new object[] { "07/VENTAS", "07/CAJA" }, (object[])dataOut);
            Assert.Equal(3, client.GenerarRMT(new object[] { "a", "b", "c" }));
            client.ActualizarSalidas("VENTAS");
            // The host's FaultException for an empty program code is expected to surface as a
            // COMException that carries its text.
            Assert.Contains("Programa no indicado", Assert.Throws<COMException>(() => client.ActualizarSalidas("")).Message);
        }
    }
}
