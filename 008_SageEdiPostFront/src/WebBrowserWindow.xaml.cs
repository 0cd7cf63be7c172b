/*
 * Hosts a WebView2 page for login or registration and reports which outcome the page signalled.
 * After rendering, it opens Url, sending Headers as raw request headers when both are set.
 * NavigationStarting watches outgoing URIs for marker substrings, sets Result and closes the
 * window. Window_Closing asks for confirmation before leaving a registration page unless
 * ForceClose is set.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.IO;
using System.Windows;

namespace Sage.EdiPostFront
{
    /// <summary>
    /// Interaction logic for WebBrowserWindow.xaml
    /// </summary>
    public partial class WebBrowserWindow : Window
    {
        private static readonly string RedirectToClose = "RedirectToClose";
        private static readonly string ActionRegister = "actionRegister";
        private static readonly string ActionConnect = "actionConnect";

        public bool ForceClose { get; set; }

        public string Url { get; set; }

        public string Headers { get; set; }

        /// <summary>
        /// Stays Nothing unless an actionRegister or actionConnect URI is seen; a RedirectToClose
        /// URI closes the window without changing it.
        /// </summary>
        internal OpenAccountLoginStaticResult Result = OpenAccountLoginStaticResult.Nothing;

        public WebBrowserWindow(string url, string headers)
        {
            // Store Url and Headers before InitializeComponent so they are available during initialization if needed.
            this.Url = url;
            this.Headers = headers;

            InitializeComponent();
            ForceClose = false;
        }

        protected override async void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            try
            {
                // The user data folder is a fixed temp subfolder, so every window of this class
                // reuses the same browser profile.
                CoreWebView2Environment webView2Environment = await CoreWebView2Environment.CreateAsync(null, Path.Combine(System.IO.Path.GetTempPath(), "EdiWebView"));
                await WebBrowser.EnsureCoreWebView2Async(webView2Environment);

                if (!string.IsNullOrEmpty(Headers) && !string.IsNullOrEmpty(Url))
                {
                    // A custom request is built only when headers are present; otherwise Source is
                    // set directly below.
                    CoreWebView2WebResourceRequest request = WebBrowser.CoreWebView2.Environment.CreateWebResourceRequest(Url, "GET", null, Headers);
                    WebBrowser.CoreWebView2.NavigateWithWebResourceRequest(request);
                }
                else if (!string.IsNullOrEmpty(Url))
                {
                    WebBrowser.Source = new Uri(Url);
                }

                // CoreWebView2 exists only after EnsureCoreWebView2Async completes, so these
                // settings are applied after navigation has begun.
                WebBrowser.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                WebBrowser.CoreWebView2.Settings.AreDevToolsEnabled = false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ForceClose)
            {
                // On a page whose address contains RegisterUser, any answer but Yes cancels the
                // close.
                if (WebBrowser.Source != null && WebBrowser.Source.AbsoluteUri.Contains("RegisterUser"))
                {
                    e.Cancel = MessageBox.Show("Attention, vous abandonnez votre référencement Vireo Echanges nécessaire à l'utilisation du service." + Environment.NewLine + Environment.NewLine + "Confirmez-vous l'abandon ?", Title, MessageBoxButton.YesNo) != MessageBoxResult.Yes;
                }
            }
        }

        private void WebBrowser_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            // Markers are tested in this order with case-sensitive substring checks, so a URI
            // holding several is handled by the first match.
            if (e.Uri.Contains(RedirectToClose))
            {
                Close();
            }
            else if (e.Uri.Contains(ActionRegister))
            {
                this.Result = OpenAccountLoginStaticResult.Register;
                // Registration is done: no abandon warning, though the source still names its page.
                ForceClose = true;
                Close();
            }
            else if (e.Uri.Contains(ActionConnect))
            {
                this.Result = OpenAccountLoginStaticResult.Connect;
                Close();
            }
        }
    }
}
