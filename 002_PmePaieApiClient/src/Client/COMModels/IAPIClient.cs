/*
 * COM-visible client contract with one string-returning method per HTTP verb, each taking the
 * HttpClient to use, an endpoint, an IAPIHeader and IAPIParameters; Post, Put, Patch and Delete
 * also take an IAPIBody, and a second Get overload takes an IAPIPaginationHandler. Read-only
 * LastHttpCode and LastHttpErrorMessage sit beside settable Authentification and LogEnabled.
 */
using System.Net.Http;
using System.Runtime.InteropServices;

namespace PmePaieApiClient.Client.COMModels
{
    [ComVisible(true)]
    [Guid("B2B15636-1D1E-40AB-893B-B62313EDAFEB")]
    public interface IAPIClient
    {
        IAPIAuthentification Authentification { get; set; }
        int LastHttpCode { get; }
        string LastHttpErrorMessage { get; }
        bool LogEnabled { get; set; }
        string Get(HttpClient httpClient, string Endpoint, IAPIHeader Header, IAPIParameters Parameters = null);
        string Get(HttpClient httpClient, string Endpoint, IAPIHeader Header, IAPIParameters Parameters, PmePaieApiClient.COMModels.Client.IAPIPaginationHandler PaginationHandler);
        string Post(HttpClient httpClient, string Endpoint, IAPIHeader Header, IAPIParameters Parameters, IAPIBody Body);
        string Put(HttpClient httpClient, string Endpoint, IAPIHeader Header, IAPIParameters Parameters, IAPIBody Body);
        string Patch(HttpClient httpClient, string Endpoint, IAPIHeader Header, IAPIParameters Parameters, IAPIBody Body);
        string Delete(HttpClient httpClient, string Endpoint, IAPIHeader Header, IAPIParameters Parameters, IAPIBody Body);
    }
}
