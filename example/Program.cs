// Does the COM client's part: creates KNmDortebex and calls it through IKNmDortebex and IAppServer.
// Start: mono Example.exe HOST PORT USER PASSWORD
using System;
using KNmDortebexBD;
using Midas;

namespace Example
{
    static class Program
    {
        /// <summary>
        /// Reads HOST, PORT, USER and PASSWORD from args[0] to args[3]; with fewer arguments the
        /// IndexOutOfRangeException is thrown inside the try, so it is printed and the bridge is
        /// still disposed.
        /// </summary>
        static void Main(string[] args)
        {
            KNmDortebex server = new KNmDortebex();
            // client and provider are the same object seen through its two interfaces, so the
            // provider calls below run on the object that has already logged in.
            IKNmDortebex client = server;
            IAppServer provider = server;
            try
            {
                client.Set_Appserver(args[0], args[1]);
                object dataOut;
                string error;
                int login = client.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error);
                Console.WriteLine("ProgramLogin: " + login + " " + error);
                // A nonzero result means the login was refused; the early return still runs the
                // finally block, so the bridge is disposed.
                if (login != 0)
                    return;

                client.AsignaEmpresa(new object[] { "01" });
                int errorCount;
                object ownerData = null;
                provider.AS_ApplyUpdates("CLIENTES", "1;Ana", 0, out errorCount, ref ownerData);
                Console.WriteLine("AS_ApplyUpdates 1;Ana: ErrorCount " + errorCount);
                provider.AS_ApplyUpdates("CLIENTES", "2;Luis", 0, out errorCount, ref ownerData);
                Console.WriteLine("AS_ApplyUpdates 2;Luis: ErrorCount " + errorCount);

                int recsOut;
                object parameters = DBNull.Value;
                object records = provider.AS_GetRecords("CLIENTES", -1, out recsOut, 0, null, ref parameters, ref ownerData);
                Console.WriteLine("AS_GetRecords: " + recsOut + " rows\n" + records);
                Console.WriteLine("AS_GetProviderNames: " + provider.AS_GetProviderNames());
                Console.WriteLine("BuscarFechaServidor: " + client.BuscarFechaServidor());

                int result = client.EjecutarSQL(new object[] { "UPDATE CLIENTES SET ACTIVO = 1" }, out dataOut, out error);
                // The cast expects dataOut to be an object array; anything else throws and is
                // reported by the catch below.
                Console.WriteLine("EjecutarSQL: " + result + " " + string.Join(" | ", (object[])dataOut) + error);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
            finally
            {
                server.Dispose();
            }
        }
    }
}
