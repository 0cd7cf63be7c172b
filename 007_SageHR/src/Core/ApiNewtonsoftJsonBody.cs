using Newtonsoft.Json;
using PmePaieApiClient.Client.COMModels;
using System.Net.Http;
using System.Text;

namespace Sage.HR.Core
{
    /// <summary>
    /// JSON body written by Newtonsoft, so that the models' JsonProperty, JsonConverter and
    /// DefaultValue attributes apply. Null and default values are left out unless a body sets
    /// IgnoreDefaultValue to false.
    /// </summary>
    public class ApiNewtonsoftJsonBody : IAPIBody
    {
        [JsonIgnore]
        public bool IgnoreDefaultValue { get; set; } = true;

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this, new JsonSerializerSettings
            {
                DefaultValueHandling = IgnoreDefaultValue ? DefaultValueHandling.Ignore : DefaultValueHandling.Include
            });
        }

        public HttpContent ToHttpContent()
        {
            return new StringContent(this.ToString(), Encoding.UTF8, "application/json");
        }
    }
}
