/*
 * An embedded Auth0 sign-out browser whose window defaults to minimized and hidden from the
 * taskbar, so the logout page loads out of sight.
 */
using Auth0.OidcClient;
using System.Windows;

namespace Sage.CloudID.OAuthClient.WPF
{
    public class SignOutWebBrowser : WebViewBrowser
    {
        public SignOutWebBrowser(WindowState windowState = WindowState.Minimized, bool showInTaskbar = false) : 
            base(() => { return new Window() { Name = "WebAuthentication", WindowState = windowState, ShowInTaskbar = showInTaskbar }; },true)
        {
        }
    }
}
