/*
 * Exposes a sessionful WCF service to COM clients by forwarding each provider call and each
 * application call to the channel held in com, reshaping COM variants into the object[] arguments
 * the contract needs. A client calls Set_Appserver to build the channel and then ProgramLogin,
 * whose input is saved alongside the host and port. When a call fails with a dropped connection,
 * most provider calls and EjecutarSQL go through InicializaServer, which rebuilds the channel and
 * replays the saved login so the call can be sent once more; the other calls turn the failure into
 * a COMException straight away. Server faults pass through as their message text, and Dispose
 * closes or aborts the channel according to its state.
 */
using Midas;
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using ValreviaDiscovery;
using KNmDortebexBD.ServiceReference;

namespace KNmDortebexBD
{
    /// <summary>
    /// COM class exposing both the data-provider calls of IAppServer and the extra calls of
    /// IKNmDortebex; every remote error reaches the client as a COMException.
    /// </summary>
    [ComVisible(true)]
    [ProgId("KNmDortebexBD.KNmDortebex")]
    [Guid("6E8D71C9-770F-4C98-A6F4-122446C9A7A4")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class KNmDortebex : IKNmDortebex, IAppServer, IDisposable
    {
        /// <summary>
        /// Channel to the service; null until Set_Appserver runs, so a call made earlier raises
        /// NullReferenceException, which a catch then converts to a COMException. It is replaced
        /// whenever the connection is rebuilt.
        /// </summary>
        IAppServerService com;

        /// <summary>
        /// Text used for timeouts and, from Generic to AsignaEmpresa, for dropped connections. The
        /// AS_ methods and Generic append it straight after the type name, so a timeout reads as
        /// System.TimeoutException followed by this text with no space; the methods after Generic
        /// insert two spaces.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente"; 
        /// <summary>
        /// Last input given to ProgramLogin, which InicializaServer replays to log in again on a
        /// new channel.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// g_data_out and g_Txterror only receive the outputs of a replayed login; g_Txterror
        /// becomes the COMException text when that replay returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
	    /// <summary>
	    /// Endpoint saved by Set_Appserver so the channel can be rebuilt after a dropped
	    /// connection.
	    /// </summary>
	    private string g_host;
	    private string g_port;

        /// <summary>
        /// Leaves com null; COM creates the object through this parameterless constructor, and
        /// Set_Appserver supplies the endpoint afterwards.
        /// </summary>
        public KNmDortebex()
        {

        }

        /// <summary>
        /// On CommunicationException the channel is rebuilt, the login replayed and the call sent
        /// once more; a second failure escapes from inside the catch block unwrapped. A timeout is
        /// not retried, as the server may already have applied the delta.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                // A null result is replaced by DBNull.Value, which COM interop passes as a Null
                // variant rather than an Empty one.
                return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
            }
            catch (FaultException e)
            {
                // FaultException derives from CommunicationException, so this catch has to stay
                // ahead of the next one; otherwise a server-side fault would trigger a reconnect
                // and resend instead of reaching the caller.
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Rebuilds the channel and logs in again with the saved input before resending; if
                // that login fails, its error text is thrown from here and the resend never
                // happens.
                InicializaServer();
                return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                // Any other exception reaches COM as its full type name joined directly to its
                // message, for example System.InvalidCastException followed by the message text
                // with no space.
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

         public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";

            // The contract needs Params as object[]: DBNull becomes an empty string and any
            // non-array value is wrapped in a one-element array, so DBNull is sent as {""} and a
            // single value 5 as {5}, while an array passes through as is.
            if (Params is DBNull)
                Params = "";
    
            object[] aux_params;
            if (Params is object[])
                aux_params = (object[])Params;
            else
            {
                aux_params = new object[1];
                aux_params[0] = Params;
            }
            object data;
            try
            {
                data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref aux_params, ref OwnerData);
                // After success the caller's Params comes back as an empty string; whatever the
                // service wrote into aux_params is not copied to it.
                Params = "";
                return data;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
             catch (CommunicationException)
            {
                InicializaServer();
                data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref aux_params, ref OwnerData);
                Params = "";
                return data;
            }
             catch (TimeoutException)
             {
                 // A timeout here also rebuilds the channel, logs in again and resends the read
                 // once, which the other AS_ methods do not do.
                 InicializaServer();
                 data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref aux_params, ref OwnerData);
                 Params = "";
                 return data;
             }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

         public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] data;
            // Any Data other than DBNull must already be an object[]; the cast runs before the
            // try, so a wrong type raises InvalidCastException that none of the catches below
            // convert.
            if (!(Data is  DBNull))
                data = (object[])Data;
            else
            {
                data = new object[1];
                data[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, data);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
             {
                 InicializaServer();
                 return com.AS_DataRequest(ProviderName, data);
             }
            catch (TimeoutException e)
            {
                // Unlike AS_GetRecords, a timeout here is not retried; only a dropped connection
                // triggers a new login.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Same reconnect and single resend as AS_ApplyUpdates; AS_GetParams and
                // AS_RowRequest follow the same path.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

       public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            } 
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
           catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // A dropped connection is not healed here: it reaches the caller as a COMException
                // with only the exception message, and com keeps the same channel until
                // Set_Appserver runs, directly or through a retrying method's reconnect.
                throw new COMException(e.Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        private void InicializaServer() 
        {
            // The channel is rebuilt first because a new channel opens a new session, and the
            // saved login is then replayed on it. Only a result of exactly 1 counts as failure;
            // any other value lets the caller's resend go ahead.
            Set_Appserver(g_host, g_port);
            // ProgramLogin returns 1 on its own connection errors too, so a failed reconnect throws.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

        /// <summary>
        /// Must be called before any other member. Each call aborts the previous channel and
        /// replaces it.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            // Host and port are kept for InicializaServer, which calls back into this method to
            // rebuild the channel.
            g_host = host;
            g_port = port;
            // Abort is used rather than Close because Close throws on a faulted channel, which is
            // what a reconnect may find after a communication error.
            if (com != null)
                ((IClientChannel)com).Abort();
            com = new ServiceWrapper<IAppServerService>(host,port).Channel;
            
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is saved before the cast, so a later replay uses it even if this
                // attempt fails.
                g_data_in = p_data_in;
                // p_data_in must be an object[]; anything else raises InvalidCastException, which
                // the last catch turns into a COMException carrying only its message, without the
                // type name.
                object[] aux_Data_in = (object[])p_data_in;
                object[] aux_data_out;
                int result = com.ProgramLogin(aux_Data_in, out aux_data_out, out p_txtError);
                p_data_out = aux_data_out;
                return result;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e) //Error de comunicación
            {
                // Connection and timeout failures do not throw: the call returns 1 with the
                // exception message in p_txtError and a boxed 0 in p_data_out, so callers have to
                // test the result.
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch (TimeoutException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }
        }

         public int Generic(object pDataIN, out object pDataOUT)
         {
             object[] aux_data_in;

             // DBNull is sent as a one-element array holding an empty string; any other value must
             // be an object[], and this cast, outside the try, throws InvalidCastException
             // unconverted otherwise.
             if (pDataIN is DBNull)
             {
                 aux_data_in = new object[1];
                 aux_data_in[0] = "";
             }
             else
                 aux_data_in = (object[])pDataIN;
             
             try
             {
                 object[] aux_data_out;
                 int result = com.Generic(aux_data_in, out aux_data_out);
                 pDataOUT = aux_data_out;
                 return result;
             }
             catch (FaultException e)
             {
                 throw new COMException(e.Message);
             }
             catch (CommunicationException e) //Error de comunicación
             {
                 // No reconnect here: a dropped connection and a timeout both produce the type
                 // name followed directly by Message, so the caller cannot tell them apart by the
                 // text alone.
                 throw new COMException(e.GetType().FullName + Message);
             }
             catch (TimeoutException e)
             {
                 throw new COMException(e.GetType().FullName + Message);
             }
             catch (Exception e)
             {
                 throw new COMException(e.GetType().FullName + e.Message);
             }
         }

         public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e) //Error de comunicación
            {
                // From here on the type name and text are joined by two spaces; GetType reports
                // the runtime type, so an EndpointNotFoundException caught as
                // CommunicationException shows its own name.
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e) //Error de comunicación
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // This cast sits inside the try, so a non-array pArrPrograma comes back as a
                // COMException starting with System.InvalidCastException, unlike the casts in
                // AS_DataRequest and Generic.
                object[] pAuxArrPrograma = (object[])pArrPrograma;
                object[] pAuxDataOUT;
                com.BuscarPathProgramaArreglo(pAuxArrPrograma, pStParams, pStTipUsua, pStCodUsua, out pAuxDataOUT);
                pDataOUT = pAuxDataOUT;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e) //Error de comunicación
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] pAuxDataIN = (object[])pDataIN;
                // Returns the service's integer unchanged; a dropped connection is reported, not
                // retried, unlike EjecutarSQL.
                return com.GenerarRMT(pAuxDataIN);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e) //Error de comunicación
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] pAuxDataIN = (object[])pDataIN;
                // As in GenerarRMT, pDataIN must be an object[] and a dropped connection is
                // reported rather than healed.
                com.AsignaEmpresa(pAuxDataIN);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e) //Error de comunicación
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }


        /// <summary>
        /// Same reconnect and single retry as AS_ApplyUpdates; the cast is repeated in the catch
        /// because the try-block locals are out of scope.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] aux_pDataIN = (object[])pDataIN;
                object[] auxpDataOUT;
                // pStError and pDataOUT come only from whichever call completes; on the retry path
                // the first call threw, so both hold the second call's values.
                int result = com.EjecutarSQL(aux_pDataIN, out auxpDataOUT, out pStError);
                pDataOUT = auxpDataOUT;
                return result;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object[] aux_pDataIN = (object[])pDataIN;
                object[] auxpDataOUT;
                int result = com.EjecutarSQL(aux_pDataIN, out auxpDataOUT, out pStError);
                pDataOUT = auxpDataOUT;
                return result;            
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
             catch (Exception e)
             {
                 throw new COMException(e.GetType().FullName + "  " + e.Message);
             }
        }


        #region IDisposable Members

        public void Dispose()
        {
            // Nothing to release when Set_Appserver was never called.
            if (com != null)
            {
                // A faulted channel cannot be closed gracefully, so it is aborted; otherwise Close
                // lets the session end in an orderly way.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                else
                    ((IClientChannel)com).Close();
            }
        }

        #endregion
    }
}
