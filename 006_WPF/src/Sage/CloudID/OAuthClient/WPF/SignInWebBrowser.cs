/*
 * An embedded Auth0 sign-in browser whose window size and title have defaults a caller can
 * override.
 */
using Auth0.OidcClient;
using System.Windows;

namespace Sage.CloudID.OAuthClient.WPF
{
    public class SignInWebBrowser : WebViewBrowser
    {
        public SignInWebBrowser(string title = "Sign in with Examplecorp ID", int width = 1024, int height = 768) : base(title, width, height)
        {
        }
    }
}
