/*
 * Contract of the sign-in flow: each call receives the factory that supplies the client id, the
 * scope and fresh clients, and takes a cancellation token for the network or browser step.
 */
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using Sage.CloudID.OAuthClient.Interfaces;

namespace Sage.CloudID.OAuthClient
{
    public interface IOAuth
    {
        Task<AuthorisationResult> AuthoriseAsync(IAuth0ClientFactory clientFactory, string audience, OAuthOptions options, CancellationToken cancellationToken);

        Task<UserInfoResult> GetUserInfoAsync(IAuth0ClientFactory clientFactory, Token accessToken, CancellationToken cancellationToken);

        Task<LogoutResult> LogoutAsync(IAuth0ClientFactory clientFactory, bool operateSilently, CancellationToken cancellationToken);
    }
}
