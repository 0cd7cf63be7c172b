/*
 * COM-exposed helper whose SynchroniseSalarie takes an ISalarieSociete and returns a string; error
 * details come from LastErrorMessage and LastHttpErrorCode.
 */
using PmePaieApiClient.Helper.COMModels;
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.Salarie
{
    [ComVisible(true)]
    [Guid("FEF30661-0C9E-4253-B6B4-3FD960C089D1")]
    public interface ISalarieHelper: IApiHelper
    {
        string SynchroniseSalarie(ISalarieSociete salariesociete);
        string LastErrorMessage { get; }
        int LastHttpErrorCode { get; }
    }
}
