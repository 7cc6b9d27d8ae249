using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SvgExport
{
    /// <summary>
    /// The browser that LoginForm shows for the site's sign-in page.
    /// </summary>
    internal interface IBrowserApi
    {
        Control Create();
        Task ConfigureEnvironment(Control browser);
        /// <summary>
        /// onNavigated is called with each address the browser arrives at.
        /// </summary>
        void Navigate(Control browser, string url, Action onStarted, Action<string> onNavigated);
        Task<CookieContainer> GetCookieContainer(Control browser, string url);
    }
}
