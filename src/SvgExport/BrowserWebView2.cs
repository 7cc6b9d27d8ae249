/*
 * Implements IBrowserApi with the WebView2 control. ConfigureEnvironment must be awaited before
 * Navigate or GetCookieContainer, because both use CoreWebView2, which stays null until that
 * initialization completes. GetCookieContainer copies the browser's cookies for a URL into a
 * CookieContainer that HTTP requests can send.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace SvgExport
{
    /// <summary>
    /// The WebView2 (Edge) browser, keeping its profile under the user's local application data.
    /// </summary>
    internal class BrowserWebView2 : IBrowserApi
    {
        public Control Create()
        {
            return new WebView2 { Dock = DockStyle.Fill };
        }

        public async Task ConfigureEnvironment(Control browser)
        {
            var userDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SvgExport", "WebView2");
            var environment = await CoreWebView2Environment.CreateAsync(null, userDataFolder);
            await ((WebView2) browser).EnsureCoreWebView2Async(environment);
        }

        public void Navigate(Control browser, string url, Action onStarted, Action<string> onNavigated)
        {
            var webView = (WebView2) browser;
            webView.NavigationStarting += (sender, e) => onStarted();
            // The callback gets the address the control ended on, which after a redirect differs
            // from the requested url.
            webView.NavigationCompleted += (sender, e) => onNavigated(webView.Source.ToString());
            webView.CoreWebView2.Navigate(url);
        }

        public async Task<CookieContainer> GetCookieContainer(Control browser, string url)
        {
            var container = new CookieContainer();
            foreach (var cookie in await ((WebView2) browser).CoreWebView2.CookieManager.GetCookiesAsync(url))
            {
                container.Add(cookie.ToSystemNetCookie());
            }
            return container;
        }
    }
}
