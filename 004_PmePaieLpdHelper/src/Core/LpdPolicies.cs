/*
 * Shared retry policy. It retries up to three times on HttpRequestException,
 * TaskCanceledException, AggregateException, 5xx or 408. The delay is 200·2^attempt milliseconds,
 * with attempt starting at 1, so the waits are 400, 800 and 1600 ms. Each retry is logged at debug
 * level with its number and delay.
 */
using Polly;
using Polly.Extensions.Http;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using PmePaieApiClient.ApiClient;

namespace PmePaieLpdHelper.Core
{
    public static class LpdPolicies {
        public static IAsyncPolicy<HttpResponseMessage> GetRetryPolicies() {
            return Policy<HttpResponseMessage>
                                .Handle<HttpRequestException>()
                                .Or<TaskCanceledException>()
                                .Or<AggregateException>()
                                .OrResult(r => ((int)r.StatusCode) >= 500 || r.StatusCode == HttpStatusCode.RequestTimeout)
                                .WaitAndRetryAsync(3, attempt => TimeSpan.FromMilliseconds(200 * Math.Pow(2, attempt)), //Exponential backoff
                                                    (outcome, timespan, attempt, context) =>
                                                    {
                                                        // Logs before the wait, using the attempt number and
                                                        // the computed delay.
                                                        ApiClientManager.log.Debug(string.Format("Retry {0} après {1}ms", attempt,timespan.TotalMilliseconds));
                                                    });
        }
    }
}
