// Replacement for the WPF browsers of Auth0.OidcClient (the package is not served): WebBrowserBrowser and
// WebViewBrowser show the sign-in pages in a window holding WPF's WebBrowser control, and end when it is sent to
// the end URL, or with a cancel when the window is closed first.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using IdentityModel.OidcClient.Browser;

namespace Auth0.OidcClient
{
    public class WebBrowserBrowser : IBrowser
    {
        private readonly Func<Window> _windowFactory;
        private readonly bool _shouldCloseWindow;

        public WebBrowserBrowser(string title = "Authenticating...", int width = 1024, int height = 768)
            : this(() => new Window { Name = "WebAuthentication", Title = title, Width = width, Height = height })
        {
        }

        public WebBrowserBrowser(Func<Window> windowFactory, bool shouldCloseWindow = true)
        {
            _windowFactory = windowFactory;
            _shouldCloseWindow = shouldCloseWindow;
        }

        public Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            var tcs = new TaskCompletionSource<BrowserResult>();
            Window window = _windowFactory();
            var browser = new WebBrowser();

            browser.Navigating += (sender, e) =>
            {
                if (e.Uri.AbsoluteUri.StartsWith(options.EndUrl))
                {
                    e.Cancel = true;
                    tcs.TrySetResult(new BrowserResult { ResultType = BrowserResultType.Success, Response = e.Uri.AbsoluteUri });
                    if (_shouldCloseWindow)
                        window.Close();
                    else
                        window.Content = null;
                }
            };
            window.Closing += (sender, e) => tcs.TrySetResult(new BrowserResult { ResultType = BrowserResultType.UserCancel });

            window.Content = browser;
            window.Show();
            browser.Navigate(options.StartUrl);
            return tcs.Task;
        }
    }

    public class WebViewBrowser : WebBrowserBrowser
    {
        public WebViewBrowser(string title = "Authenticating...", int width = 1024, int height = 768) : base(title, width, height)
        {
        }

        public WebViewBrowser(Func<Window> windowFactory, bool shouldCloseWindow = true) : base(windowFactory, shouldCloseWindow)
        {
        }
    }
}
