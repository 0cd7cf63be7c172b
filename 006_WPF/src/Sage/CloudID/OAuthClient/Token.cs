/*
 * Token holder types. The raw value lives in a SecureString and is turned back into a string only
 * at the point of use, through the two extension methods at the end.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security;
using System.Security.Claims;

namespace Sage.CloudID.OAuthClient
{
    public class Token
    {
        public SecureString RawToken { get; }

        /// <summary>
        /// UTC.
        /// </summary>
        public DateTime ExpiresAt { get; }

        public Token(string rawToken, DateTime expiresAt)
        {
            RawToken = rawToken.ToSecureString();
            // ToUniversalTime leaves a Utc value as it is and treats Local or Unspecified values
            // as local time, so ExpiresAt can be compared with DateTime.UtcNow.
            ExpiresAt = expiresAt.ToUniversalTime();
        }
    }

    public class AuthorisationResult
    {
        public Token AccessToken { get; }

        public AuthorisationResult(Token accessToken)
        {
            AccessToken = accessToken;
        }
    }

    public class UserInfoResult
    {
        public IEnumerable<Claim> Claims { get; }

        public UserInfoResult(IEnumerable<Claim> claims)
        {
            Claims = claims;
        }
    }

    public static class SecureStringExtensions
    {
        public static string FromSecureString(this SecureString value) => new NetworkCredential("", value).Password;

        public static SecureString ToSecureString(this string value) => new NetworkCredential("", value).SecurePassword;
    }
}
