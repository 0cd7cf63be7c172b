/*
 * Token API types: an empty Token class, an empty JSON body, and a response with idToken and an
 * integer expire.
 */
using PmePaieApiClient.ApiClient;
using System;

namespace PmePaieLpdHelper.Models.Token.Api
{
    [Serializable]
    public class Token
    {

    }

    [Serializable]
    public class TokenBody : ApiJsonBody
    {
    }

    [Serializable]
    public class TokenResponse
    {
        public string idToken { get; set; }

        public int expire { get; set; }
    }
}
