using PmePaieApiClient.ApiClient;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;

namespace PmePaieLpdHelper.Core {
    /// <summary>
    /// COM registration keeps this fixed GUID, and AutoDual exposes the class members to both
    /// late-bound and early-bound COM clients.
    /// </summary>
    [ComVisible(true)]
    [Guid("0CEE572F-2BFE-4395-B864-0E22CD498270")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    class LpdAuthorizationExternalBearerToken : AuthorizationExternalBearerToken {

        /// <summary>
        /// The Token property is set from the response of the subscriptions/token call made with
        /// the X-Gravitee-Api-Key header.
        /// </summary>
        public void Authenticate(HttpClient client) {

            // The key goes on this request only, so a second call does not add it to the client again.
            var request = new HttpRequestMessage(new HttpMethod("GET"), "/subscriptions/token");
            request.Headers.Add("X-Gravitee-Api-Key", ApiKey);
            var response = client.SendAsync(request).Result;
            JavaScriptSerializer ser = new JavaScriptSerializer();
            this.Token = (string)ser.Deserialize(response.Content.ReadAsStringAsync().Result, typeof(string));
        }

        /// <summary>
        /// Clé délivrée par POST Activate, envoyée dans X-Gravitee-Api-Key.
        /// </summary>
        public string ApiKey { get; set; }

        /// <summary>
        /// The object starts with an empty token until Authenticate sets it.
        /// </summary>
        public LpdAuthorizationExternalBearerToken() : base("") { }
    }

    class LpdHeader {
        public class ApiLpdHeader : ApiStandardHeader {
            /// <summary>
            /// Every call carries the API key in X-Gravitee-Api-Key and asks for a JSON response.
            /// </summary>
            public ApiLpdHeader(string ApiKey)  {
                AddHeader(HttpRequestHeader.Accept, "application/json");
                AddHeader("X-Gravitee-Api-Key", ApiKey);
            }

            /// <summary>
            /// Constructor with no key header, for calls made before an API key exists, such as
            /// activation.
            /// </summary>
            public ApiLpdHeader() { }
        }
    }
}
