/*
 * Supplies the client id and scope that key stored tokens, and new clients.
 */
using Auth0.OidcClient;

namespace Sage.CloudID.OAuthClient.Interfaces
{
    public interface IAuth0ClientFactory
    {
        string ClientID { get; }
        string Scope { get; }

        IAuth0Client CreateClientInstance();
    }
}
