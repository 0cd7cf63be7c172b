using ConnectImport.Tools;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace ConnectImport.View
{
    /// <summary>
    /// Logique d'interaction pour EmbededBrowser.xaml
    /// </summary>
    public partial class EmbededBrowser : Window
    {
        public EmbededBrowser()
        {
            InitializeComponent();
            InitializeWebView2Async();
        }

        private async void InitializeWebView2Async()
        {
            WebView2 webView = new WebView2();
            webView.HorizontalAlignment = HorizontalAlignment.Stretch; 
            webView.VerticalAlignment = VerticalAlignment.Stretch;
            // Awaited before the control is added, so the Loaded handler can use it. Its
            // user data folder is ConnectImport under the temp path.
            CoreWebView2Environment webViewEnv = await CoreWebView2Environment.CreateAsync(null, System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ConnectImport"));
        
            webView.Loaded += async (sender, e) =>
            {
                // Source is set only after this call, so the control runs in this environment
                // instead of starting implicitly with a default one.
                await webView.EnsureCoreWebView2Async(webViewEnv);
                webView.Source = new Uri("https://docs.vendor.example/aides/ConnectImportSPC.pdf");
            };

            mainGrid.Children.Add(webView);
        }
    }
}
