/*
 * Base for factories that hold the sign-in domain, client id, scope and browser, fixed at
 * construction. Each subclass decides how an Auth0 client is built from them.
 */
using Auth0.OidcClient;
using IdentityModel.OidcClient.Browser;
using Sage.CloudID.OAuthClient.Interfaces;

namespace Sage.CloudID.OAuthClient
{
    public abstract class Auth0ClientFactory : IAuth0ClientFactory
    {
        public string Domain { get; }
        public string ClientID { get; }
        public string Scope { get; }
        public IBrowser Browser { get; }

        protected Auth0ClientFactory(string domain, string clientID, string scope, IBrowser browser)
        {
            Domain = domain;
            ClientID = clientID;
            Scope = scope;
            Browser = browser;
        }

        public abstract IAuth0Client CreateClientInstance();
    }
}
