/*
 * Builds the Polly retry policy for ERM HTTP calls. Request exceptions and 429 Too Many Requests
 * responses are retried up to 70 times with jittered backoff, bounded by 2 s and 60 s.
 */
using Polly;
using Polly.Contrib.WaitAndRetry;
using System;
using System.Net;
using System.Net.Http;

namespace Sage.HR.Core.Erm
{
    public static class ErmPolicies
    {
        public static IAsyncPolicy<HttpResponseMessage> GetPostRetryPolicies()
        {
            return Policy
                .Handle<HttpRequestException>()
                .OrResult<HttpResponseMessage>(msg => msg.StatusCode == (HttpStatusCode)429)
                .WaitAndRetryAsync(Backoff.AwsDecorrelatedJitterBackoff(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(60), 70));
        }
    }
}
