/*
 * Logs each HTTP exchange passing through an HttpClient handler pipeline. SendAsync writes the
 * request line, the headers with the Authorization value masked, and the body. It then forwards
 * the request to the inner handler and logs the status code, response headers and body before
 * returning the same response object. All output goes at Information level through the injected
 * logger.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace PmePaieApiClient.Core
{
    internal class HttpMessageLoggingHandler : DelegatingHandler
    {
        private readonly ILogger<HttpMessageLoggingHandler> _logger;

        /// <summary>
        /// Instancie un nouveau message handler pour HttpClient
        /// </summary>
        /// <param name="logger">Logger</param>
        public HttpMessageLoggingHandler(ILogger<HttpMessageLoggingHandler> logger)
        {
            _logger = logger;
        }

        protected async override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {

            //Log request
            _logger.LogInformation("Request: {Method} {Url}", request.Method, request.RequestUri);

            if (request.Headers != null)
            {
                string headerInfo = request.Headers.ToString();
                if (request.Headers.Authorization != null)
                {
                    // Every occurrence of the Authorization value's text in the header dump
                    // becomes ***, so "Bearer abc" is logged as ***.
                    headerInfo = headerInfo.Replace(request.Headers.Authorization.ToString(), "***");
                }
                _logger.LogInformation("Request Header: {Header}", headerInfo);
            }

            // Reading the body as a string puts the whole payload in the log, including any form
            // or file parts.
            if (request.Content != null)
            {
                string requestBody = await request.Content.ReadAsStringAsync();
                _logger.LogInformation("Request Body: {Body}", requestBody);
            }

            //Send request
            HttpResponseMessage response = await base.SendAsync(request, cancellationToken);

            //Log response
            _logger.LogInformation("Response: {StatusCode}", ((int)response.StatusCode).ToString());

            if (response.Headers != null)
            {
                string headerInfo = response.Headers.ToString();
                _logger.LogInformation("Response Header: {Header}", headerInfo);
            }

            // The response body is read in full for logging before the caller receives the
            // response.
            if (response.Content != null)
            {
                string responseBody = await response.Content.ReadAsStringAsync();
                _logger.LogInformation("Response Body: {ResponseBody}", responseBody);
            }

            return response;

        }
    }
}
