/*
 * Internal COM-facing token result exposing idToken and integer expire through ITokenResponse.
 */
using PmePaieLpdHelper.ComModels.Token;

namespace PmePaieLpdHelper.Models.Token.Com
{
    internal class TokenResult : ITokenResponse
    {
        public string idToken { get; set; }

        public int expire { get; set; }
    }
}
