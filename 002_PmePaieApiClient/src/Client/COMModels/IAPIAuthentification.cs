/*
 * COM-visible authentication contract holding an auth server string, with Authenticate and
 * Authorize steps that each act on a given HttpClient.
 */
using System.Net.Http;
using System.Runtime.InteropServices;

namespace PmePaieApiClient.Client.COMModels
{
    [ComVisible(true)]
    [Guid("E78E9426-6D3C-4409-9661-1A8E35584F02")]
    public interface IAPIAuthentification
    {
        string AuthServer { get; set; }
        void Authenticate(HttpClient client);
        void Authorize(HttpClient client);
    }
}
