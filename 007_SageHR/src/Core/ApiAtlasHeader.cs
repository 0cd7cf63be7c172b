using PmePaieApiClient.ApiClient;
using System;

namespace Sage.HR.Core
{
    /// <summary>
    /// Header of the HR API calls: each instance carries its own X-Idempotency-Key (a new UUID),
    /// which the helpers copy to the manager's XIdempotencyKey.
    /// </summary>
    public class ApiAtlasHeader : ApiStandardHeader
    {
        public ApiAtlasHeader()
        {
            AddHeader("X-Idempotency-Key", Guid.NewGuid().ToString());
        }
    }
}
