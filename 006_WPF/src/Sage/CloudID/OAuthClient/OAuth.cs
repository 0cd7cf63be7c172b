/*
 * Runs the sign-in, user-info and sign-out flows against Auth0 clients built by the given factory.
 * AuthoriseAsync tries the in-memory access token, then the persisted refresh token, then the
 * browser sign-in. Each new token pair goes through Store into both stores under the same key.
 * Service errors become OAuthCloudIDWebException, a user cancel becomes OAuthCancelledException,
 * and progress is reported through the log callback.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Auth0.OidcClient;
using IdentityModel.OidcClient;
using Sage.CloudID.OAuthClient.Exceptions;
using Sage.CloudID.OAuthClient.Interfaces;
using Sage.CloudID.OAuthClient.Storage;

namespace Sage.CloudID.OAuthClient
{
    /// <summary>
    /// Severity passed to the log callback; Exception marks a failed sign-in.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Warning,
        Exception
    }

    /// <summary>
    /// Tokens are stored per client id, scope, audience and storage partition.
    /// </summary>
    public class OAuth : IOAuth
    {
        private readonly Action<LogLevel, string> _log;
        private readonly InMemoryOAuthAccessTokenStorage _accessTokenStorage;
        private readonly PersistentOAuthRefreshTokenStorage _refreshTokenStorage;

        public OAuth(Action<LogLevel, string> log, InMemoryOAuthAccessTokenStorage accessTokenStorage, PersistentOAuthRefreshTokenStorage refreshTokenStorage)
        {
            _log = log;
            _accessTokenStorage = accessTokenStorage;
            _refreshTokenStorage = refreshTokenStorage;
        }

        /// <summary>
        /// Uses the stored access token while it is valid, else the stored refresh token, else signs in through the
        /// factory's browser unless user interaction is suppressed.
        /// </summary>
        async Task<AuthorisationResult> IOAuth.AuthoriseAsync(IAuth0ClientFactory clientFactory, string audience, OAuthOptions options, CancellationToken cancellationToken)
        {
            // A null options object means no partition and no flags, which is why every options
            // read below uses ?.
            string partition = options?.StoragePartition;
            Token accessToken = _accessTokenStorage.Read(clientFactory.ClientID, clientFactory.Scope, audience, partition);
            // ExpiresAt is already UTC, so it is compared like with like. A token whose expiry
            // equals the current instant counts as expired.
            if (accessToken != null && accessToken.ExpiresAt > DateTime.UtcNow)
            {
                _log(LogLevel.Debug, "Stored access token used");
                return new AuthorisationResult(accessToken);
            }

            // The try covers both network steps, so a cancellation raised by either becomes
            // OAuthCancelledException(false). The OAuth exceptions thrown inside are not
            // OperationCanceledException and pass through unchanged.
            try
            {
                IAuth0Client client = clientFactory.CreateClientInstance();
                RefreshToken refreshToken = _refreshTokenStorage.Read(clientFactory.ClientID, clientFactory.Scope, audience, partition);
                if (refreshToken != null)
                {
                    var refreshed = await client.RefreshTokenAsync(refreshToken.RawToken.FromSecureString(), cancellationToken);
                    if (!refreshed.IsError)
                    {
                        _log(LogLevel.Debug, "Access token refreshed");
                        // When the refresh answer carries no new refresh token, Store keeps the
                        // one already on disk.
                        return Store(clientFactory, audience, partition, refreshed.AccessToken, refreshed.AccessTokenExpiration, refreshed.RefreshToken);
                    }
                    // A failed refresh is only logged: the flow falls through to sign-in, and the
                    // stored refresh token stays.
                    _log(LogLevel.Warning, $"Refresh failed: {refreshed.Error}");
                }

                if (options?.SupressUserInteraction == true)
                    throw new OAuthException("No valid stored token and user interaction is suppressed");

                // The audience is always sent; the other parameters are sent only when their
                // option is set, so empty locale or device strings are left out.
                var parameters = new Dictionary<string, string> { ["audience"] = audience };
                if (options?.ForceUserInteraction == true)
                    parameters["prompt"] = "login";
                if (!string.IsNullOrEmpty(options?.UILocales))
                    parameters["ui_locales"] = options.UILocales;
                if (!string.IsNullOrEmpty(options?.DeviceName))
                    parameters["device"] = options.DeviceName;

                LoginResult login = await client.LoginAsync(parameters, cancellationToken);
                if (login.IsError)
                {
                    _log(LogLevel.Exception, $"Sign-in failed: {login.Error}");
                    // Only the error text UserCancel counts as the user's cancel; any other error
                    // keeps its code in the thrown exception.
                    throw login.Error == "UserCancel" ? new OAuthCancelledException(true) : new OAuthCloudIDWebException(login.Error, "Sign-in failed");
                }
                return Store(clientFactory, audience, partition, login.AccessToken, login.AccessTokenExpiration, login.RefreshToken);
            }
            catch (OperationCanceledException)
            {
                throw new OAuthCancelledException(false);
            }
        }

        async Task<UserInfoResult> IOAuth.GetUserInfoAsync(IAuth0ClientFactory clientFactory, Token accessToken, CancellationToken cancellationToken)
        {
            // This call is outside any try, so a cancellation here surfaces as
            // OperationCanceledException, not OAuthCancelledException. A null accessToken throws
            // before any request is made.
            var result = await clientFactory.CreateClientInstance().GetUserInfoAsync(accessToken.RawToken.FromSecureString(), cancellationToken);
            if (result.IsError)
                throw new OAuthCloudIDWebException(result.Error, "User info request failed");
            return new UserInfoResult(result.Claims);
        }

        /// <summary>
        /// Silently, the service's session is left as it is; otherwise the browser goes through the sign-out page.
        /// The caller clears its stored tokens.
        /// </summary>
        async Task<LogoutResult> IOAuth.LogoutAsync(IAuth0ClientFactory clientFactory, bool operateSilently, CancellationToken cancellationToken)
        {
            // Returns an empty result without creating a client or opening the browser.
            if (operateSilently)
                return new LogoutResult();
            LogoutResult result = await clientFactory.CreateClientInstance().LogoutAsync(cancellationToken);
            if (result.IsError)
                throw result.Error == "UserCancel" ? new OAuthCancelledException(true) : new OAuthCloudIDWebException(result.Error, "Sign-out failed");
            return result;
        }

        /// <summary>
        /// Writes the access token to memory and, when one was issued, the refresh token to disk,
        /// both under the key built from client id, scope, audience and partition. The returned
        /// result holds the same Token instance that was cached.
        /// </summary>
        private AuthorisationResult Store(IAuth0ClientFactory clientFactory, string audience, string partition, string accessToken, DateTime expiration, string refreshToken)
        {
            var token = new Token(accessToken, expiration);
            _accessTokenStorage.Store(clientFactory.ClientID, clientFactory.Scope, audience, partition, token);
            if (!string.IsNullOrEmpty(refreshToken))
                _refreshTokenStorage.Store(clientFactory.ClientID, clientFactory.Scope, audience, partition, new RefreshToken(refreshToken));
            return new AuthorisationResult(token);
        }
    }
}
