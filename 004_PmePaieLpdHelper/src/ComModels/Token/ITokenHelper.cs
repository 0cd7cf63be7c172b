/*
 * COM-exposed helper whose GetNewToken returns a token string; error details come from
 * LastErrorMessage and LastHttpErrorCode.
 */
using PmePaieApiClient.Helper.COMModels;
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.Token
{
    [ComVisible(true)]
    [Guid("328B9398-9E9B-4F87-98E4-DC2E729436AF")]
    public interface ITokenHelper: IApiHelper
    {
        string GetNewToken();
        string LastErrorMessage { get; }
        int LastHttpErrorCode { get; }
    }
}
