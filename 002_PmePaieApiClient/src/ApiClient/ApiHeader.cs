/*
 * Name/value pair for one request header; ApiClient adds each to the HttpClient's default headers
 * before sending.
 */
using System.Net.WebSockets;

namespace PmePaieApiClient.ApiClient
{
    public class ApiHeader
    {
        public string Name
        {
            get; set;
        }
        public string Value
        {
            get; set;
        }
        public ApiHeader(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
