/*
 * Runs the sign-out page in a WebView2 window that by default is minimized and kept off the
 * taskbar. It reports Success with the URL once a navigation begins with the end URL, or
 * UserCancel if the window closes first. It uses the same default user data folder as the sign-in
 * browser, so it acts on the session stored in that profile.
 */
using IdentityModel.OidcClient.Browser;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Sage.CloudID.Helper.Core
{
    public class SignOutWebBrowserChromium : IBrowser
    {
        private readonly Func<Window> _formFactory;
        private readonly string _userDataFolder;

        public SignOutWebBrowserChromium(Func<Window> formFactory, string userDataFolder)
        {
            _formFactory = formFactory;
            _userDataFolder = userDataFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"sage\sciwebview");
        }

        public SignOutWebBrowserChromium(WindowState windowState = WindowState.Minimized
                                        , bool showInTaskbar = false
                                        , string userDataFolder = null) : this(
            formFactory: () => new Window()
            {
                Name = "WebAuthentication",
                WindowState = windowState,
                ShowInTaskbar = showInTaskbar
            },
            userDataFolder: userDataFolder)
        {
        }

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            var tcs = new TaskCompletionSource<IdentityModel.OidcClient.Browser.BrowserResult>();
            Window window = _formFactory();
            var webView = new WebView2();
            window.Content = webView;

            webView.NavigationStarting += (sender, e) =>
            {
                if (e.Uri.StartsWith(options.EndUrl))
                {
                    tcs.SetResult(new IdentityModel.OidcClient.Browser.BrowserResult() { ResultType = BrowserResultType.Success, Response = e.Uri.ToString() });
                    window.Close();
                }
            };

            // The web view is disposed on every close; no keep-session setting applies here.
            window.Closed += (sender, e) =>
            {
                webView.Dispose();
            };

            window.Closing += (sender, e) => 
            {
                // A close that follows a match at the end URL finds the task complete, so only an
                // earlier close reports UserCancel.
                if (!tcs.Task.IsCompleted)
                {
                    tcs.SetResult(new IdentityModel.OidcClient.Browser.BrowserResult() { ResultType = BrowserResultType.UserCancel });
                }
            };

            // Here the window is shown before the environment is created. Navigate must still wait
            // for EnsureCoreWebView2Async, since CoreWebView2 is null until it completes.
            window.Show();

            CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(null, _userDataFolder);

            await webView.EnsureCoreWebView2Async(environment);

            webView.CoreWebView2.Navigate(options.StartUrl);

            return await tcs.Task;
        }
    }
}
