/*
 * Defines the COM-visible contract, under a fixed GUID, for the application calls that KNmDortebex
 * forwards to the service beyond the provider ones. Parameters typed object carry COM variants,
 * which the implementation converts to object[] before sending.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmDortebexBD
{
    [ComVisible(true)]
    [Guid("6E426D46-59CD-4BBD-9367-E885AD9C1664")]
    public interface IKNmDortebex
    {
         void Set_Appserver(string host, string port);
         int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
         int Generic(object pDataIN, out object pDataOUT);
         DateTime BuscarFechaServidor();
         void ActualizarSalidas(string pStCodProg);
         void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
         int GenerarRMT(object pDataIN);
         void AsignaEmpresa(object pDataIN);
         int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
