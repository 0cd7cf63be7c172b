/*
 * Builds a retry policy for polling the employee check. It retries on transient HTTP errors,
 * cancelled tasks, aggregate exceptions, 5xx or 408 replies, and replies whose parsed statut is
 * PROCESSING or PENDING. Waits use decorrelated jitter from a two-second median, each capped at
 * 300 seconds, for up to 70 retries.
 */
using Polly;
using Polly.Extensions.Http;
using Polly.Contrib.WaitAndRetry;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Linq;
using System;
using PmePaieLpdHelper.Models.ControleSalarie;

namespace PmePaieLpdHelper.Core.ControleSalarie
{
    public static class ControleSalariePolicies  {
        
        /// <summary>
        /// The statut predicate reads the body synchronously and parses it as
        /// ControleSalarieResponse on every reply.
        /// </summary>
        public static IAsyncPolicy<HttpResponseMessage> GetPostRetryPolicies() {
            return HttpPolicyExtensions
                  .HandleTransientHttpError()
                  .Or<TaskCanceledException>()
                  .Or<AggregateException>()
                  .OrResult(msg => new[] { "PROCESSING", "PENDING" }.Contains(
                              WebServiceHelper.ConvertWebServiceResult<ControleSalarieResponse>(msg.Content.ReadAsStringAsync().Result).statut
                          ))
                  .OrResult(r => ((int)r.StatusCode) >= 500 || r.StatusCode == HttpStatusCode.RequestTimeout)
                  .WaitAndRetryAsync(Backoff.AwsDecorrelatedJitterBackoff(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(300), 70));
        }

    }
}
