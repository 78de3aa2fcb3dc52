/*
 * Declares the WCF contract that KNmDortebex calls through its channel, one operation per
 * forwarded call. Each operation is bound to fixed SOAP action strings, and the contract requires
 * a session, so every channel opens its own session and a replacement channel starts a new one.
 * Arguments declared as object or object[] carry the untyped values that arrive from COM.
 */
namespace KNmDortebexBD.ServiceReference {
    using System;
    
    
    /// <summary>
    /// ConfigurationName is the contract name a client endpoint in configuration has to name, which
    /// differs from this interface's name.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://valrevia", ConfigurationName="ServiceReference.IKNmDortebexWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IAppServerService {
        
        /// <summary>
        /// Action and ReplyAction are spelled out, so renaming this interface or its methods leaves
        /// the messages unchanged, while any edit to these strings has to match the server.
        /// ServiceKnownType(object[]) lets arguments declared as object, such as Delta and
        /// OwnerData, carry object arrays.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/AS_ApplyUpdates", ReplyAction="http://valrevia/IKNmDortebexWCF/AS_ApplyUpdatesResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        /// <summary>
        /// Params is ref object[] here but ref object on the COM side; ref arguments travel in both
        /// request and reply, while out ones such as RecsOut travel only in the reply.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/AS_GetRecords", ReplyAction="http://valrevia/IKNmDortebexWCF/AS_GetRecordsResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        /// <summary>
        /// Data is an object[] in the contract, so AS_DataRequest turns DBNull into a one-element
        /// array before calling.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/AS_DataRequest", ReplyAction="http://valrevia/IKNmDortebexWCF/AS_DataRequestResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        /// <summary>
        /// AS_GetProviderNames, BuscarFechaServidor and ActualizarSalidas are the only operations
        /// without ServiceKnownType(object[]).
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/AS_GetProviderNames", ReplyAction="http://valrevia/IKNmDortebexWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/AS_GetParams", ReplyAction="http://valrevia/IKNmDortebexWCF/AS_GetParamsResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/AS_RowRequest", ReplyAction="http://valrevia/IKNmDortebexWCF/AS_RowRequestResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        /// <summary>
        /// Params and OwnerData come back in the reply; the operation has no result value.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/AS_Execute", ReplyAction="http://valrevia/IKNmDortebexWCF/AS_ExecuteResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        /// <summary>
        /// The integer result is the login status; KNmDortebex treats 1 as failure when it replays
        /// this call after a reconnect.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/ProgramLogin", ReplyAction="http://valrevia/IKNmDortebexWCF/ProgramLoginResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/Generic", ReplyAction="http://valrevia/IKNmDortebexWCF/GenericResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        /// <summary>
        /// Returns the date and time of the application server's clock, not the client's.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/BuscarFechaServidor", ReplyAction="http://valrevia/IKNmDortebexWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        /// <summary>
        /// Returns nothing but is not one-way: a ReplyAction is set, so the client waits for the
        /// reply and server faults still arrive.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/ActualizarSalidas", ReplyAction="http://valrevia/IKNmDortebexWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        /// <summary>
        /// Its result comes only through the out array, which the wrapper hands back to COM as an
        /// object.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/BuscarPathProgramaArreglo", ReplyAction="http://valrevia/IKNmDortebexWCF/BuscarPathProgramaArregloResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/GenerarRMT", ReplyAction="http://valrevia/IKNmDortebexWCF/GenerarRMTResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/AsignaEmpresa", ReplyAction="http://valrevia/IKNmDortebexWCF/AsignaEmpresaResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        /// <summary>
        /// Same shape as ProgramLogin, with an integer status plus out data and error text; the
        /// wrapper resends it once after a reconnect.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://valrevia/IKNmDortebexWCF/EjecutarSQL", ReplyAction="http://valrevia/IKNmDortebexWCF/EjecutarSQLResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
