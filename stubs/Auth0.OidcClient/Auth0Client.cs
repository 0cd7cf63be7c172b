// Replacement for Auth0.OidcClient's client (the package is not served): the called members of Auth0Client,
// Auth0ClientOptions and IAuth0Client, handing the OpenID Connect work to IdentityModel.OidcClient.
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using IdentityModel.OidcClient.Results;

namespace Auth0.OidcClient
{
    public class Auth0ClientOptions
    {
        public string Domain { get; set; }
        public string ClientId { get; set; }
        public string Scope { get; set; }
        public IBrowser Browser { get; set; }
    }

    public interface IAuth0Client
    {
        Task<LoginResult> LoginAsync(IDictionary<string, string> extraParameters = null, CancellationToken cancellationToken = default);
        Task<RefreshTokenResult> RefreshTokenAsync(string refreshToken, CancellationToken cancellationToken = default);
        Task<UserInfoResult> GetUserInfoAsync(string accessToken, CancellationToken cancellationToken = default);
        Task<LogoutResult> LogoutAsync(CancellationToken cancellationToken = default);
    }

    public class Auth0Client : IAuth0Client
    {
        private readonly global::IdentityModel.OidcClient.OidcClient _client;

        /// <summary>
        /// The authority is https://{Domain}, or plain http for a loopback domain (the local stand-in), whose identity
        /// tokens, taken straight from its token endpoint, may be unsigned; the browser comes back to
        /// {authority}/callback after sign-in and sign-out.
        /// </summary>
        public Auth0Client(Auth0ClientOptions options)
        {
            string host = options.Domain.Split(':', '/')[0];
            bool loopback = host == "localhost" || IPAddress.TryParse(host, out IPAddress address) && IPAddress.IsLoopback(address);
            string authority = (loopback ? "http://" : "https://") + options.Domain;
            _client = new global::IdentityModel.OidcClient.OidcClient(new OidcClientOptions
            {
                Authority = authority,
                ClientId = options.ClientId,
                Scope = options.Scope,
                Browser = options.Browser,
                RedirectUri = authority + "/callback",
                PostLogoutRedirectUri = authority + "/callback",
                Flow = OidcClientOptions.AuthenticationFlow.AuthorizationCode,
                ResponseMode = OidcClientOptions.AuthorizeResponseMode.Redirect,
                Policy = new Policy { RequireIdentityTokenSignature = !loopback }
            });
        }

        public Task<LoginResult> LoginAsync(IDictionary<string, string> extraParameters = null, CancellationToken cancellationToken = default)
            => _client.LoginAsync(new LoginRequest { FrontChannelExtraParameters = extraParameters }, cancellationToken);

        public Task<RefreshTokenResult> RefreshTokenAsync(string refreshToken, CancellationToken cancellationToken = default)
            => _client.RefreshTokenAsync(refreshToken, null, cancellationToken);

        public Task<UserInfoResult> GetUserInfoAsync(string accessToken, CancellationToken cancellationToken = default)
            => _client.GetUserInfoAsync(accessToken, cancellationToken);

        /// <summary>
        /// Sign-out goes through IdentityModel's LogoutRequest, so the browser is sent to the
        /// end-session endpoint found by discovery. Auth0's own client instead sends it to the
        /// domain's /v2/logout address.
        /// </summary>
        public Task<LogoutResult> LogoutAsync(CancellationToken cancellationToken = default)
            => _client.LogoutAsync(new LogoutRequest(), cancellationToken);
    }
}
