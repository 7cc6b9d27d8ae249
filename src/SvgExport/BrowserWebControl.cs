using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using OfficeDevPnP.Core.Utilities;

namespace SvgExport
{
    /// <summary>
    /// The Windows Forms WebBrowser; it shares its cookies with Internet Explorer, where CookieReader
    /// finds them, HttpOnly ones included.
    /// </summary>
    internal class BrowserWebControl : IBrowserApi
    {
        public Control Create()
        {
            return new WebBrowser { Dock = DockStyle.Fill };
        }

        public Task ConfigureEnvironment(Control browser)
        {
            return Task.CompletedTask;
        }

        public void Navigate(Control browser, string url, Action onStarted, Action<string> onNavigated)
        {
            var webBrowser = (WebBrowser) browser;
            webBrowser.Navigating += (sender, e) => onStarted();
            webBrowser.Navigated += (sender, e) => onNavigated(e.Url.ToString());
            webBrowser.Navigate(url);
        }

        public Task<CookieContainer> GetCookieContainer(Control browser, string url)
        {
            var container = new CookieContainer();
            // The cookie string reads "a=1; b=2", while SetCookies takes comma-separated cookies.
            var cookies = CookieReader.GetCookie(url);
            if (cookies != null)
            {
                container.SetCookies(new Uri(url), cookies.Replace("; ", ","));
            }
            return Task.FromResult(container);
        }
    }
}
