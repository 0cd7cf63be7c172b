/*
 * Collects extra request headers as name/value pairs, in order and with duplicates kept; ApiClient
 * adds each one to the HttpClient's default headers before sending.
 */
using PmePaieApiClient.Client.COMModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Runtime.InteropServices;

namespace PmePaieApiClient.ApiClient
{
    [Guid("266A6CC5-E88B-4AA5-B821-F4ECF750EAC4")]
    [ComVisible(true)]
    public class ApiStandardHeader : IAPIHeader
    {
        private List<ApiHeader> headers = new List<ApiHeader>();
        public ApiHeader[] Headers
        {
            get
            {
                return headers.ToArray();
            }
        }
        public void AddHeader(string name, string value)
        {
            headers.Add(new ApiHeader(name, value));
        }
        public void AddHeader(HttpRequestHeader header, string value)
        {
            // The name is the enum member's name, e.g. HttpRequestHeader.ContentType gives
            // "ContentType", not "Content-Type".
            headers.Add(new ApiHeader(header.ToString(), value));
        }
    }
}
