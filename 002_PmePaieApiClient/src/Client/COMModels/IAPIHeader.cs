/*
 * COM-visible header collection exposed as an ApiHeader array, filled by name or by a standard
 * HttpRequestHeader value.
 */
using PmePaieApiClient.ApiClient;
using System.Net;
using System.Runtime.InteropServices;

namespace PmePaieApiClient.Client.COMModels
{
    [ComVisible(true)]
    [Guid("DAB38E58-52F3-40A0-9B4E-DF533BEF5AA7")]
    public interface IAPIHeader
    {
        ApiHeader[] Headers { get; }
        void AddHeader(string name, string value);
        void AddHeader(HttpRequestHeader header, string value);
    }
}
