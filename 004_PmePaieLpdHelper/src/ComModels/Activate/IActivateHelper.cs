/*
 * COM-exposed helper whose Activation call takes an IActivate and returns an IActivateResponse;
 * error details come from the LastErrorMessage and LastHttpErrorCode properties.
 */
using PmePaieApiClient.Helper.COMModels;
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.Activate
{
    [ComVisible(true)]
    [Guid("D27D3406-9090-48DC-8DB7-1848E04AA8A8")]
    public interface IActivateHelper: IApiHelper
    {
        IActivateResponse Activation(IActivate activate);
        string LastErrorMessage { get; }
        
        int LastHttpErrorCode { get; }
    }
}
