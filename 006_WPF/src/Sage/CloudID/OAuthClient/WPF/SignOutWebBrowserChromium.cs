/*
 * Runs an OIDC sign-out in a WebView2 window that is minimized and hidden from the taskbar by
 * default. It finishes with the redirect address when navigation reaches the end URL, or with a
 * user-cancel result if the window closes first. Its default user data folder matches the sign-in
 * browser's, so the logout runs against the stored session.
 */
using IdentityModel.OidcClient.Browser;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Sage.CloudID.OAuthClient.WPF
{
    public class SignOutWebBrowserChromium : IBrowser
    {
        private readonly Func<Window> _formFactory;
        private readonly string _userDataFolder;

        public SignOutWebBrowserChromium(Func<Window> formFactory, string userDataFolder)
        {
            _formFactory = formFactory;
            // A null folder selects the shared default profile path under local application data.
            _userDataFolder = userDataFolder ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                @"examplecorp\sciwebview");
        }

        public SignOutWebBrowserChromium(WindowState windowState = WindowState.Minimized, bool showInTaskbar = false, string userDataFolder = null) :
            this(() => { return new Window() { Name = "WebAuthentication", WindowState = windowState, ShowInTaskbar = showInTaskbar }; }, userDataFolder)
        { }

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            var tcs = new TaskCompletionSource<BrowserResult>();
            var frm = _formFactory();
            var webView = new WebView2();

            frm.Content = webView;

            // An address starting with EndUrl completes the task with that address and then closes
            // the window.
            webView.NavigationStarting += (sender, e) =>
            {
                if (e.Uri.StartsWith(options.EndUrl))
                {
                    tcs.SetResult(new BrowserResult()
                    {
                        ResultType = BrowserResultType.Success,
                        Response = e.Uri.ToString()
                    });
                    frm.Close();
                }
            };

            // Unlike the sign-in browser, this class disposes the control on every close.
            frm.Closed += (sender, e) =>
            {
                webView.Dispose();
            };

            // Reports UserCancel only if no success result was set first.
            frm.Closing += (sender, e) =>
            {
                if (!tcs.Task.IsCompleted)
                {
                    tcs.SetResult(new BrowserResult()
                    {
                        ResultType = BrowserResultType.UserCancel
                    });
                }
            };

            // The window is shown before the environment is created, which is the reverse of the
            // order used by the sign-in browser.
            frm.Show();

            var environment = await CoreWebView2Environment.CreateAsync(
                                            null,
                                            _userDataFolder,
                                            null
                                         );

            await webView.EnsureCoreWebView2Async(environment);
            webView.CoreWebView2.Navigate(options.StartUrl);
            return await tcs.Task;
        }
    }
}
