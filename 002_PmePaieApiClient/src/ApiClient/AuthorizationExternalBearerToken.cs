/*
 * Adds a bearer token obtained elsewhere to each request; no authentication exchange is needed, so
 * Authenticate does nothing.
 */
using PmePaieApiClient.Client.COMModels;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;

namespace PmePaieApiClient.ApiClient
{
    [Guid("DC2F1767-9635-46D1-BD9F-248E319892E4")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class AuthorizationExternalBearerToken : IAPIAuthentification
    {
        public string Token { get; set; }
        public string AuthServer { get; set; }

        public void Authenticate(HttpClient client)
        {

        }

        public void Authorize(HttpClient client)
        {
            // Produces the header "Authorization: Bearer <token>". SendRequest clears the default
            // headers first, so the header is not added twice.
            client.DefaultRequestHeaders.Add(System.Net.HttpRequestHeader.Authorization.ToString(), "Bearer " + Token);
        }

        public AuthorizationExternalBearerToken(string token)
        {
            Token = token;
        }
    }
}
