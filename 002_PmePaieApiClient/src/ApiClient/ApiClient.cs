/*
 * Sends one HTTP request through a caller-supplied HttpClient and returns the response body as a
 * string. Every public verb method calls SendRequest. SendRequest clears the client's default
 * headers, lets the authentication object add its headers, adds the caller's headers, builds the
 * URL from Server, the endpoint and the parameters, and then sends. LastHttpCode and
 * LastHttpErrorMessage are reset at the start of each call and describe only the latest one, so
 * they must be read before the next request.
 */
using PmePaieApiClient.Client.COMModels;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace PmePaieApiClient.ApiClient
{
    [Guid("BAB438CF-07CE-4777-8D5D-540B32863252")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class ApiClient : IAPIClient
    {
        private string server = "";
        public string Server
        {
            get
            {
                return server;
            }
            set
            {
                server = value.TrimEnd(['/', '\\']);
            }
        }
        public IAPIAuthentification Authentification { get; set; }

        public int LastHttpCode { get; set;}
        public string LastHttpErrorMessage { get; set; }
        /// <summary>
        /// The public setters let this class update the values; COM clients see them read-only
        /// through IAPIClient.
        /// </summary>
        int IAPIClient.LastHttpCode => LastHttpCode;
        string IAPIClient.LastHttpErrorMessage => LastHttpErrorMessage;
        public bool Log { get; set; }
        bool IAPIClient.LogEnabled { get => Log; set => Log = value; }

        public ApiClient(IAPIAuthentification auth)
        {
            Authentification = auth;
            Log = false;
        }

        private void SetClientHeader(HttpClient httpClient, IAPIHeader? requestHeader)
        {
            if (requestHeader != null)
            {
                foreach (ApiHeader headernode in requestHeader.Headers)
                {
                    httpClient.DefaultRequestHeaders.Add(headernode.Name, headernode.Value);
                }
            }
        }

        /// <summary>
        /// Joins Url-type parameters into a query string: the first gets '?' and the rest '&amp;',
        /// all kept raw without encoding. For example, "page=2" then "size=10" give
        /// "?page=2&amp;size=10". Returns "" when there are none.
        /// </summary>
        private string GetUrlParameters(IAPIParameters? Parameters)
        {
            string urlParam = "";
            if (Parameters != null)
            {
                // Each entry must be an APIParameter, since the loop casts every element to it.
                foreach (APIParameter param in Parameters.Parameters)
                {
                    if (param.Type.Equals(ApiParameterType.Url))
                    {
                        if (urlParam.Equals(""))
                        {
                            urlParam = "?" + param.Parameter;
                        }
                        else
                        {
                            urlParam += "&" + param.Parameter;
                        }
                    }
                }
            }
            return urlParam;
        }

        /// <summary>
        /// Turns Path-type parameters into segments, each prefixed by '/', so "42" then "items"
        /// give "/42/items", placed right after the endpoint.
        /// </summary>
        private string GetEndpointPath(IAPIParameters? Parameters)
        {
            string urlParam = "";
            if (Parameters != null)
            {
                foreach (APIParameter param in Parameters.Parameters)
                {
                    if (param.Type.Equals(ApiParameterType.Path))
                    {
                        if (urlParam.Equals(""))
                        {
                            urlParam = "/" + param.Parameter;
                        }
                        else
                        {
                            urlParam += "/" + param.Parameter;
                        }
                    }
                }
            }
            return urlParam;
        }
        private void Authenticate(HttpClient httpClient)
        {
            Authentification?.Authenticate(httpClient);
        }
        private void Autorize(HttpClient httpClient)
        {
            Authentification?.Authorize(httpClient);
        }

        private async Task<String> SendRequest(HttpClient httpClient, TypeHttpRequest Method, string Endpoint, IAPIHeader? Header, IAPIParameters? Parameters, IAPIBody? Body, COMModels.Client.IAPIPaginationHandler? PaginationHandler)
        {
            // The HttpClient may be reused across calls, so its default headers are cleared first;
            // otherwise each call would add the auth and custom headers again.
            httpClient.DefaultRequestHeaders.Clear();
            LastHttpCode = 0;
            LastHttpErrorMessage = "";
            // Order is authentication, then authorization, then the caller's headers, all set on
            // DefaultRequestHeaders rather than on the single request.
            Authenticate(httpClient);
            Autorize(httpClient);
            SetClientHeader(httpClient, Header);
            HttpResponseMessage response = null;
            HttpRequestMessage request = null;
            HttpContent? body = null;
            if (Body != null)
            {
                body = Body.ToHttpContent();
            }
            try
            {
                switch (Method)
                {
                    case TypeHttpRequest.Get:
                        response = await httpClient.GetAsync($"{Server}{Endpoint}{GetEndpointPath(Parameters)}{GetUrlParameters(Parameters)}").ConfigureAwait(false);
                        break;

                    case TypeHttpRequest.Post:
                        response = await httpClient.PostAsync($"{Server}{Endpoint}{GetEndpointPath(Parameters)}{GetUrlParameters(Parameters)}", body).ConfigureAwait(false);
                        break;

                    case TypeHttpRequest.Put:
                        response = await httpClient.PutAsync($"{Server}{Endpoint}{GetEndpointPath(Parameters)}{GetUrlParameters(Parameters)}", body).ConfigureAwait(false);
                        break;

                    case TypeHttpRequest.Patch:
                        // PATCH and DELETE go through an explicit HttpRequestMessage so that a
                        // body can be attached; a fresh content is made from Body for it.
                        request = new HttpRequestMessage(new HttpMethod("PATCH"), $"{Server}{Endpoint}{GetEndpointPath(Parameters)}{GetUrlParameters(Parameters)}");
                        if (Body != null)
                        {
                            request.Content = Body.ToHttpContent();
                        }
                        response = await httpClient.SendAsync(request).ConfigureAwait(false);
                        break;

                    case TypeHttpRequest.Delete:
                        request = new HttpRequestMessage(HttpMethod.Delete, $"{Server}{Endpoint}{GetEndpointPath(Parameters)}{GetUrlParameters(Parameters)}");
                        if (Body != null)
                        {
                            request.Content = Body.ToHttpContent();
                        }
                        response = await httpClient.SendAsync(request).ConfigureAwait(false);
                        break;
                }
            }
            catch (Exception e)
            {
                // A failure before any response leaves the code at 0 and collects the message of
                // each exception down the inner chain, one per line, before rethrowing.
                LastHttpCode = 0;
                Exception? ecurrente = e;
                while (ecurrente != null)
                {
                    LastHttpErrorMessage = LastHttpErrorMessage + ecurrente.Message + "\r\n";
                    ecurrente = ecurrente.InnerException;
                }
                throw e;
            }

            var result = "";
            if (response != null)
            {
                LastHttpCode = (int)response.StatusCode;
                result = await response.Content.ReadAsStringAsync();

                try
                {
                    // Throws for any status outside 2xx, so the pagination handler only sees
                    // successful responses.
                    response.EnsureSuccessStatusCode();
                    if (PaginationHandler != null)
                    {
                        PaginationHandler.ReadResponse(response);
                    }
                }
                catch (HttpRequestException e)
                {
                    LastHttpErrorMessage = e.Message + "\r\n" + result;
                    throw;
                }
            }
            // Returns "" when no response was set, which happens for a Method outside the five
            // handled cases.
            return result;
        }

        public string Get(HttpClient httpClient, string Endpoint, IAPIHeader? Header, IAPIParameters? Parameters = null)
        {
            // Blocking on Result means a failure surfaces as an AggregateException wrapping the
            // original exception.
            return SendRequest(httpClient, TypeHttpRequest.Get, Endpoint, Header, Parameters, null, null).Result;
        }
        public string Get(HttpClient httpClient, string Endpoint, IAPIHeader? Header, IAPIParameters? Parameters, COMModels.Client.IAPIPaginationHandler? PaginationHandler)
        {
            return SendRequest(httpClient, TypeHttpRequest.Get, Endpoint, Header, Parameters, null, PaginationHandler).Result;
        }

        public string Post(HttpClient httpClient, string Endpoint, IAPIHeader? Header, IAPIParameters? Parameters, IAPIBody? Body)
        {
            return SendRequest(httpClient, TypeHttpRequest.Post, Endpoint, Header, Parameters, Body, null).Result;
        }
        public string Put(HttpClient httpClient, string Endpoint, IAPIHeader? Header, IAPIParameters? Parameters, IAPIBody? Body)
        {
            return SendRequest(httpClient, TypeHttpRequest.Put, Endpoint, Header, Parameters, Body, null).Result;
        }
        public string Patch(HttpClient httpClient, string Endpoint, IAPIHeader? Header, IAPIParameters? Parameters, IAPIBody? Body)
        {
            return SendRequest(httpClient, TypeHttpRequest.Patch, Endpoint, Header, Parameters, Body, null).Result;
        }
        public string Delete(HttpClient httpClient, string Endpoint, IAPIHeader? Header, IAPIParameters? Parameters, IAPIBody? Body)
        {
            return SendRequest(httpClient, TypeHttpRequest.Delete, Endpoint, Header, Parameters, Body, null).Result;
        }
    }
}
