/*
 * Shows a sign-in page in a WPF window hosting WebView2 and turns the outcome into an OIDC browser
 * result. InvokeAsync builds the window, stacks the web view and an optional spinner in one grid,
 * wires handlers, initializes WebView2 over a user data folder, then navigates to the start URL
 * and awaits a task completion source. That source completes as Success when a navigation begins
 * with the end URL, as UserCancel when the window closes first, or as cancelled through the token.
 * RemoveUIElement takes the spinner away.
 */
using IdentityModel.OidcClient.Browser;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Sage.CloudID.OAuthClient.WPF;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Sage.CloudID.Helper.Core
{
    public class SignInWebBrowserChromiumDevToolsFree : IBrowser
    {
        private const string DefaultBackgroundHtml = "<html><body style=\"background-color: #E9EDEF\"></body></html>";

        private readonly Func<Window> _formFactory;
        private readonly bool _keepSession;
        private readonly bool _useSpinner;
        private readonly string _userDataFolder;

        public SignInWebBrowserChromiumDevToolsFree(Func<Window> formFactory, bool keepSession, string userDataFolder, bool useSpinner)
        {
            _formFactory = formFactory;
            _keepSession = keepSession;
            _useSpinner = useSpinner;
            // A null folder falls back to a fixed folder under local application data, the same
            // default the sign-out browser uses, so both work on one WebView2 profile.
            _userDataFolder = userDataFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"sage\sciwebview");
        }

        public SignInWebBrowserChromiumDevToolsFree(string title = "Sign in with Sage ID"
                                            , int width = 1024
                                            , int height = 768
                                            , bool keepSession = true
                                            , string userDataFolder = null
                                            , bool useSpinner = true) : this(
            formFactory: () => new Window()
            {
                Name = "WebAuthentication",
                Title = title,
                Width = width,
                Height = height
            },
            keepSession: keepSession,
            userDataFolder: userDataFolder,
            useSpinner: useSpinner)
        {
        }

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            var tcs = new TaskCompletionSource<BrowserResult>();
            Window window = _formFactory();

            WebView2 webView = new()
            {
                DefaultBackgroundColor = System.Drawing.Color.Transparent,
            };

            Spinner spinner = _useSpinner ? new Spinner() : null;
            Grid panel = new();
            panel.Children.Add(webView);
            if (_useSpinner)
            {
                panel.Children.Add(spinner);
                // The high z-index keeps the spinner drawn above the web view in the same grid
                // cell.
                spinner.SetValue(Panel.ZIndexProperty, 2000);
            }

            window.Content = panel;
                       
            webView.NavigationStarting += (sender, e) =>
            {
                // Matching is a plain prefix test on the URI string, and the full URI, query
                // included, is the response. When the window then closes, the Closing handler
                // finds the task already complete.
                if (e.Uri.StartsWith(options.EndUrl))
                {
                    tcs.SetResult(new BrowserResult() { ResultType = BrowserResultType.Success, Response = e.Uri.ToString() });
                    window.Close();
                }
            };
                                    
            webView.CoreWebView2InitializationCompleted += (sender, e) =>
            {
                if (e.IsSuccess)
                {
                    WebView2 view = (WebView2)sender;
                    view.CoreWebView2.Settings.AreDevToolsEnabled = false;
                    view.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    view.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                }
            };

            window.Closed += (sender, e) =>
            {
                if (!_keepSession)
                {
                    webView.Dispose();
                }
            };

            window.Closing += async (sender, e) =>
            {
                // Delay 0 drops the spinner at once. Only a close that comes before the end URL is
                // seen, such as the user closing the window, reports UserCancel.
                await RemoveUIElement(panel, spinner, 0);
                if (!tcs.Task.IsCompleted)
                {
                    tcs.SetResult(new BrowserResult() { ResultType = BrowserResultType.UserCancel });
                }
            };

            CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(null, _userDataFolder);

            window.Show();

            // This must finish before CoreWebView2 is touched, because that property is null until
            // initialization completes; the DOMContentLoaded hookup and Navigate below depend on
            // it.
            await webView.EnsureCoreWebView2Async(environment);

            webView.NavigateToString(DefaultBackgroundHtml);
                                    
            webView.CoreWebView2.DOMContentLoaded += async (sender, e) =>
            {
                // This uses the default 5000 ms delay, so the spinner stays five seconds after the
                // first DOM is ready; later loads find it already removed.
                await RemoveUIElement(panel, spinner);
            };
            
            webView.CoreWebView2.Navigate(options.StartUrl);

            // A cancelled token cancels the task and closes the window.
            using var registration = cancellationToken.Register(() => window.Dispatcher.BeginInvoke(new Action(() =>
            {
                tcs.TrySetCanceled();
                window.Close();
            })));

            return await tcs.Task;
        }

        /// <summary>
        /// Returns without change when either argument is null, e.g. when no spinner was created; a
        /// child already removed is left alone.
        /// </summary>
        private async Task RemoveUIElement(Panel panel, UIElement child, int delay = 5000)
        {
            if (child == null || panel == null)
                return;
            
            if (delay > 0)
            {
                await Task.Delay(delay);
            }

            if (panel.Children.Contains(child))
            {
                panel.Children.Remove(child);
            }
        }
    }
}
