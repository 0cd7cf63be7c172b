/*
 * Read-only result of IActivateHelper.Activation, giving COM callers an apiKey string and a token
 * string.
 */
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.Activate
{
    [ComVisible(true)]
    [Guid("24BB7D7E-871F-40E8-9658-55000E08EC6C")]
    public interface IActivateResponse
    {
        string apiKey { get; }
        
        string token { get; }
    }
}
