/*
 * Builds the Polly retry policy for bridge HTTP calls, retrying on request exceptions and on 202
 * Accepted responses.
 */
using Polly;
using Polly.Contrib.WaitAndRetry;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace Sage.HR.Core.ConnectedBridge
{
    public static class ConnectedBridgePolicies
    {
        public static IAsyncPolicy<HttpResponseMessage> GetPostRetryPolicies()
        {
            // Allows up to 70 retries with jittered waits, each clamped to 60 s, so the waits
            // total at most 4200 s.
            return Policy
                .Handle<HttpRequestException>()
                .OrResult<HttpResponseMessage>(msg => msg.StatusCode == HttpStatusCode.Accepted)
                .WaitAndRetryAsync(Backoff.AwsDecorrelatedJitterBackoff(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(60), 70).Select(s => TimeSpan.FromTicks(Math.Min(s.Ticks, TimeSpan.FromSeconds(60).Ticks))));
        }
    }
}
