/*
 * COM-exposed helper whose MakeControleSalarie takes no arguments and returns an
 * IControleSalarieSocieteResponse; error details come from LastErrorMessage and LastHttpErrorCode.
 */
using PmePaieApiClient.Helper.COMModels;
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.ControleSalarie
{
    [ComVisible(true)]
    [Guid("F239D8D6-C43E-429D-8E6C-23E7241D59FF")]
    public interface IControleSalarieHelper:IApiHelper
    {
        IControleSalarieSocieteResponse MakeControleSalarie();
        string LastErrorMessage { get; }
        int LastHttpErrorCode { get; }
    }
}
