/*
 * Turns the object itself into a JSON request body. ToString serializes its public properties with
 * JavaScriptSerializer, so a derived class's properties form the payload, and ToHttpContent wraps
 * that text as UTF-8 application/json.
 */
using PmePaieApiClient.Client.COMModels;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;

namespace PmePaieApiClient.ApiClient
{
    [Guid("68EBF194-F475-4837-947C-AEC0BFF6F31C")]
    [ComVisible(true)]
    public class ApiJsonBody : IAPIBody
    {
        public override string ToString()
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(this);
        }
        public System.Net.Http.HttpContent ToHttpContent()
        {
            return new System.Net.Http.StringContent(this.ToString(), System.Text.Encoding.UTF8, "application/json");
        }
    }
}
