// Stand-in for the application server: hosts the library's own contract IAppServerService over
// net.tcp with users given at start and tables kept in memory, so that KNmDortebex can be run.
// Start: mono AppServer.exe PORT USER=PASSWORD...
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmDortebexBD.ServiceReference;

namespace AppServer
{
    /// <summary>
    /// One host a port; its users and tables are shared by its sessions and by no other host.
    /// </summary>
    public class AppServerHost : ServiceHost
    {
        public readonly Dictionary<string, string> Users;
        public readonly Dictionary<string, List<string>> Tables = new Dictionary<string, List<string>>();

        public AppServerHost(int port, Dictionary<string, string> users)
            : base(typeof(AppServerService), new Uri("net.tcp://localhost:" + port + "/"))
        {
            Users = users;
            AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.None), "");
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServerService : IAppServerService
    {
        string user;
        string company = "";

        static AppServerHost Host
        {
            get { return (AppServerHost)OperationContext.Current.Host; }
        }

        /// <summary>
        /// The rows of one table, created empty when first named; fails until the session has logged in.
        /// </summary>
        List<string> Table(string providerName)
        {
            CheckSession();
            Dictionary<string, List<string>> tables = Host.Tables;
            List<string> rows;
            lock (tables)
                if (!tables.TryGetValue(providerName, out rows))
                    tables[providerName] = rows = new List<string>();
            return rows;
        }

        void CheckSession()
        {
            if (user == null)
                throw new FaultException("Sesión no iniciada");
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string password;
            string name = Convert.ToString(pDataIN[0]);
            if (Host.Users.TryGetValue(name, out password)
                && password == Convert.ToString(pDataIN[1]))
            {
                user = name;
                pDataOUT = new object[] { name };
                pStError = "";
                return 0;
            }
            pDataOUT = new object[0];
            pStError = "Usuario o clave incorrectos";
            return 1;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            List<string> rows = Table(ProviderName);
            lock (rows)
                rows.Add(Convert.ToString(Delta));
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            List<string> rows = Table(ProviderName);
            string[] found;
            lock (rows)
                found = rows.Where(r => r.Contains(CommandText)).Take(Count > 0 ? Count : int.MaxValue).ToArray();
            RecsOut = found.Length;
            OwnerData = Params.Length;
            return string.Join("\n", found);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            CheckSession();
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            CheckSession();
            Dictionary<string, List<string>> tables = Host.Tables;
            lock (tables)
                return string.Join(",", tables.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            List<string> rows = Table(ProviderName);
            lock (rows)
                return rows.Count;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            List<string> rows = Table(ProviderName);
            lock (rows)
                return rows[Convert.ToInt32(Row)];
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            List<string> rows = Table(ProviderName);
            lock (rows)
                Params = rows.RemoveAll(r => r.Contains(CommandText));
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            CheckSession();
            pDataOUT = pDataIN.Reverse().ToArray();
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            CheckSession();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            CheckSession();
            if (pStCodProg == "")
                throw new FaultException("Programa no indicado");
            Console.WriteLine("Salida " + pStCodProg + " de " + user);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            CheckSession();
            pDataOUT = pArrPrograma.Select(p => (object)(company + "/" + p)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            CheckSession();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            CheckSession();
            company = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            CheckSession();
            string statement = Convert.ToString(pDataIN[0]);
            if (statement == "")
            {
                pDataOUT = new object[0];
                pStError = "Sentencia vacía";
                return 1;
            }
            pDataOUT = new object[] { statement, company };
            pStError = "";
            return 0;
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            Dictionary<string, string> users = args.Skip(1).Select(a => a.Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0], p => p[1]);
            AppServerHost host = new AppServerHost(int.Parse(args[0]), users);
            host.Open();
            Console.WriteLine("AppServer listening on net.tcp://localhost:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
