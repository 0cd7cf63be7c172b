/*
 * Gives the base client factory a WPF browser for the Auth0 login window and builds Auth0 clients
 * from the domain, client ID, scope and browser that the base class holds.
 */
using Auth0.OidcClient;
using Sage.CloudID.OAuthClient.Interfaces;

namespace Sage.CloudID.OAuthClient.WPF
{
    public class Auth0WPFClientFactory : Auth0ClientFactory
    {
        /// <summary>
        /// When no browser is passed, an embedded 1024 by 768 window titled "Authenticating..." is
        /// used.
        /// </summary>
        public Auth0WPFClientFactory(string domain, string clientID, string scope) 
            : base(domain, clientID, scope, new WebBrowserBrowser("Authenticating...", 1024, 768))
        {
        }

        public Auth0WPFClientFactory(string domain, string clientID, string scope, IdentityModel.OidcClient.Browser.IBrowser browser) 
            : base(domain, clientID, scope, browser)
        {

        }

        /// <summary>
        /// Each call builds a new client from the stored values, so the caller gets a separate
        /// client instance every time.
        /// </summary>
        public override IAuth0Client CreateClientInstance()
        {
            return new Auth0Client(new Auth0ClientOptions()
            {
                Domain = Domain,
                ClientId = ClientID,
                Scope = Scope,
                Browser = Browser
            });
        }
    }
}
