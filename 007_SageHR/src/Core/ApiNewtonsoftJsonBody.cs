using Newtonsoft.Json;
using PmePaieApiClient.ApiClient;

namespace Sage.HR.Core
{
    /// <summary>
    /// JSON body written by Newtonsoft, so that the models' JsonProperty, JsonConverter and
    /// DefaultValue attributes apply. Null and default values are left out unless a body sets
    /// IgnoreDefaultValue to false. ApiJsonBody sends this ToString as application/json.
    /// </summary>
    public class ApiNewtonsoftJsonBody : ApiJsonBody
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
    }
}
