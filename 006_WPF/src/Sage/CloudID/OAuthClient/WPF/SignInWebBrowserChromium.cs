/*
 * Runs an OIDC sign-in inside a WPF window that hosts a WebView2 control. It finishes with the
 * redirect address once navigation reaches the end URL, or with a user-cancel result if the window
 * closes first. InvokeAsync connects the navigation and window events to one TaskCompletionSource
 * and creates a WebView2 environment in a user data folder. It then shows the window, runs the
 * optional cookie and settings callbacks, paints a plain background and navigates to the start
 * URL. An optional spinner covers the page until five seconds after a page's DOM loads, or until
 * the window starts closing.
 */
using IdentityModel.OidcClient.Browser;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Sage.CloudID.OAuthClient.WPF
{
    public class SignInWebBrowserChromium : IBrowser
    {
        /// <summary>
        /// Rendered with NavigateToString before the start URL, so the window shows a flat colour
        /// rather than an empty control while the login page loads.
        /// </summary>
        private const string DefaultBackgroundHtml = "<html><body style=\"background-color: #E9EDEF\"></body></html>";
        private readonly Func<Window> _formFactory;
        /// <summary>
        /// When false, the WebView2 control is disposed as the window closes; when true it is left
        /// alone.
        /// </summary>
        private readonly bool _keepSession;
        private readonly bool _useSpinner;
        /// <summary>
        /// WebView2 keeps its profile here, including cookies, so later runs that use the same
        /// folder can reuse a login session.
        /// </summary>
        private readonly string _userDataFolder;
        /// <summary>
        /// Both callbacks run once per InvokeAsync, after the core WebView2 exists and before the
        /// start URL loads, so their changes apply to the login request.
        /// </summary>
        private readonly Action<CoreWebView2CookieManager> _cookieFactory;
        private readonly Action<CoreWebView2Settings> _settingsFactory;

        public SignInWebBrowserChromium(
            Func<Window> formFactory,
            bool keepSession,
            string userDataFolder,
            bool useSpinner,
            Action<CoreWebView2CookieManager> cookieFactory,
            Action<CoreWebView2Settings> settingsFactory)
        {
            _formFactory = formFactory;
            _keepSession = keepSession;
            _useSpinner = useSpinner;

            // A null folder falls back to the same path under local application data that
            // SignOutWebBrowserChromium uses, so sign-in and sign-out share one profile.
            _userDataFolder = userDataFolder ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                @"examplecorp\sciwebview");

            _cookieFactory = cookieFactory;
            _settingsFactory = settingsFactory;
        }

        public SignInWebBrowserChromium(
            Func<Window> formFactory,
            bool keepSession,
            string userDataFolder,
            bool useSpinner)
            : this(formFactory, keepSession, userDataFolder, useSpinner, null, null) { }

        /// <summary>
        /// The window factory captures the title and size, and each InvokeAsync call gets a new
        /// window from it.
        /// </summary>
        public SignInWebBrowserChromium(
            string title = "Sign in with Examplecorp ID",
            int width = 1024,
            int height = 768,
            bool keepSession = true,
            string userDataFolder = null,
            bool useSpinner = true,
            Action<CoreWebView2CookieManager> cookieFactory = null,
            Action<CoreWebView2Settings> settingsFactory = null)
            : this(
                () => new Window
                {
                    Name = "WebAuthentication",
                    Title = title,
                    Width = width,
                    Height = height
                },
                keepSession,
                userDataFolder,
                useSpinner,
                cookieFactory,
                settingsFactory) { }

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            var tcs = new TaskCompletionSource<BrowserResult>();
            var frm = _formFactory();

            var webView = new WebView2
            {
                DefaultBackgroundColor = System.Drawing.Color.Transparent
            };

            // With the spinner off, spinner stays null and RemoveUIElement returns at once for it.
            Spinner spinner = _useSpinner ? new Spinner() : null;

            var panel = new Grid();
            panel.Children.Add(webView);

            if (_useSpinner)
            {
                panel.Children.Add(spinner);
                // A z-index of 2000 draws the spinner above the WebView2 control in the same Grid
                // cell.
                Panel.SetZIndex(spinner, 2000);
            }

            frm.Content = panel;

            // Any navigation whose address starts with EndUrl counts as success, and the full
            // address, including its query, becomes the response. Closing the window afterwards
            // raises Closing, which sees the task already completed and does not report a cancel.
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

            frm.Closed += (sender, e) =>
            {
                if (!_keepSession) webView.Dispose();
            };

            // The spinner is removed at once, with a delay of 0. Any close that happens before the
            // end URL is reached, for example the user shutting the window, completes the task as
            // UserCancel.
            frm.Closing += async (sender, e) =>
            {
                await RemoveUIElement(panel, spinner, 0);

                if (!tcs.Task.IsCompleted)
                {
                    tcs.SetResult(new BrowserResult()
                    {
                        ResultType = BrowserResultType.UserCancel
                    });
                }
            };

            // A null browser folder and null options make WebView2 use the installed runtime and
            // its default settings.
            var environment = await CoreWebView2Environment.CreateAsync(
                                        null,
                                        _userDataFolder,
                                        null
                                     );

            frm.Show();
            await webView.EnsureCoreWebView2Async(environment);

            // CoreWebView2 is only available after EnsureCoreWebView2Async completes, which is why
            // these callbacks run here rather than earlier.
            _cookieFactory?.Invoke(webView.CoreWebView2.CookieManager);
            _settingsFactory?.Invoke(webView.CoreWebView2.Settings);

            webView.NavigateToString(DefaultBackgroundHtml);

            // Each loaded page schedules the spinner's removal five seconds later; the first to
            // run removes it, and the rest find it already gone.
            webView.CoreWebView2.DOMContentLoaded += async (sender, e) =>
            {
                await RemoveUIElement(panel, spinner, 5000);
            };

            webView.CoreWebView2.Navigate(options.StartUrl);

            return await tcs.Task;
        }

        /// <summary>
        /// Waits for the delay when it is positive, then removes the child only if the panel still
        /// holds it, so repeated calls for the same child do no harm.
        /// </summary>
        private async Task RemoveUIElement(Panel panel, UIElement child, int delay = 5000)
        {
            if (child == null || panel == null) return;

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
