/*
 * Drives the Claims sign-in of SharePointContext against a SharePointServer.Server started on a
 * free localhost port with the sample sites file, with no visible browser. Browser installs a
 * Dialogs handler for each LoginForm that opens. The handler swaps the form's private _browserApi
 * for a NotingBrowser, reruns the named private step by reflection, and records the window's
 * opacity and last address in _windows. NotingBrowser follows a ReturnUrl parameter at once, so a
 * sign-in ends as soon as its page is reached. Each test then compares _windows with the sign-in
 * pages it expects, or expects it empty when no window should open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using GenerateVisioSvg;
using Xunit;

namespace AddIn.Tests
{
    /// <summary>The browser sign-in of the Office 365 (Claims) mode against the SharePoint stand-in; the browser shows nothing here.</summary>
    public class LoginTests : IDisposable
    {
        private readonly SharePointServer.Server _server = new SharePointServer.Server();
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own port and server, and
        /// Dispose stops that server.
        /// </summary>
        private readonly string _host = $"http://localhost:{SharePointTests.FreePort()}";
        private readonly List<string> _windows = new List<string>();

        public LoginTests()
        {
            // The five ../ steps climb from the test binaries' folder to the folder holding stubs.
            _server.Start(new Uri(_host).Port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/SharePointServer/sites.txt"));
        }

        public void Dispose() => _server.Stop();

        /// <summary>
        /// Mono's WebBrowser keeps no address, so when the window shows, the step that drove it runs
        /// again with a browser that notes the address and, like a sign-in page, returns to ReturnUrl.
        /// </summary>
        private Dialogs Browser(string step, params Form[] keep) => new Dialogs(window =>
        {
            var browser = new NotingBrowser();
            // Replacing the field before rerunning the step makes the rerun navigate through
            // NotingBrowser instead of the window's own browser.
            typeof(LoginForm).GetField("_browserApi", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, browser);
            typeof(LoginForm).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
            _windows.Add(window.Opacity + " " + browser.Url);
            // A window the step already closed with OK counts as handled. Otherwise Cancel is
            // pressed and Press's result is returned.
            return window.DialogResult == DialogResult.OK || Dialogs.Press(window, DialogResult.Cancel);
        }, keep);

        private sealed class NotingBrowser : SvgExport.IBrowserApi
        {
            public string Url;

            public Control Create() => new Panel();

            public Task ConfigureEnvironment(Control browser) => Task.CompletedTask;

            public void Navigate(Control browser, string url, Action onStarted, Action<string> onNavigated)
            {
                Url = url;
                int back = url.IndexOf("ReturnUrl=", StringComparison.Ordinal);
                if (back > 0) onNavigated(new Uri(new Uri(url), url.Substring(back + 10).Split('&')[0]).ToString());
            }

            /// <summary>
            /// Each sign-in hands back a new empty container, so the tests can only check that a
            /// container is attached, not what cookies it holds.
            /// </summary>
            public Task<CookieContainer> GetCookieContainer(Control browser, string url) => Task.FromResult(new CookieContainer());
        }

        /// <summary>
        /// For sites that demand a sign-in, this call is where the LoginForm opens.
        /// </summary>
        private static Microsoft.SharePoint.Client.ClientContext Connect(string url) =>
            SharePointContext.GetAuthenticatedClient(new SharePointPublishOptions { SiteUrl = url, AuthenticationMode = AuthenticationMode.Claims });

        [Fact]
        public void AnAcceptingSiteClosesTheWindowWithOkAndTheBrowserCookiesGoWithEveryRequest()
        {
            using (Browser("TryConnecting"))
            using (var cc = Connect(_host + "/sites/team"))
            {
                CookieContainer sent = null;
                // The handler keeps the container of the last request, so the test can see that
                // one was attached.
                cc.ExecutingWebRequest += (s, e) => sent = e.WebRequestExecutor.WebRequest.CookieContainer;
                cc.Load(cc.Web, w => w.Title);
                cc.ExecuteQuery();
                Assert.Equal("Team Site", cc.Web.Title);
                Assert.NotNull(sent);
            }
            // No window was recorded, so this site connected without a sign-in page.
            Assert.Empty(_windows);
        }

        [Fact]
        public void AnUnknownSiteFailsWithTheNotFoundMessage()
        {
            using (Browser("TryConnecting"))
            {
                // Assert.Throws matches the exact type, so the failure must be a plain Exception
                // carrying the not-found wording.
                var error = Assert.Throws<Exception>(() => Connect(_host + "/sites/nowhere"));
                Assert.Contains("does not seem to exist", error.Message);
            }
            Assert.Empty(_windows);
        }

        [Theory]
        [InlineData("/sites/claims", "/_forms/default.aspx?ReturnUrl=/_layouts/15/error.aspx")]
        [InlineData("/sites/secure", "/_forms/default.aspx?ReturnUrl=/_layouts/15/error.aspx&Source=%2fsites%2fsecure%2f_vti_bin%2fsites.asmx")]
        public void ASiteWantingASignInShowsTheWindowOnItsSignInPageAndTheReturnEndsIt(string site, string page)
        {
            using (Browser("TryConnecting"))
            {
                Assert.NotNull(Connect(_host + site));
            }
            // The recorded address is the sign-in page named by the server. In the second row the
            // Source parameter stays as sent, percent-escapes and all.
            Assert.Equal(new[] { "1 " + _host + page }, _windows);
        }

        [Fact]
        public void ASignInPageNamedWithoutAReturnAddressEndsOnTheSite()
        {
            string host = $"http://localhost:{SharePointTests.FreePort()}";
            using (var site = new HttpListener())
            {
                // Answers every request with the sign-in page alone, which returns to the site.
                site.Prefixes.Add(host + "/");
                site.Start();
                Task.Run(() =>
                {
                    while (site.IsListening)
                    {
                        var ctx = site.GetContext();
                        // A 401 carrying X-FORMS_BASED_AUTH_REQUIRED names the sign-in page. Its
                        // ReturnUrl points back at /sites/forms, so NotingBrowser returns to the
                        // site itself.
                        ctx.Response.StatusCode = 401;
                        ctx.Response.AddHeader("X-FORMS_BASED_AUTH_REQUIRED", host + "/_forms/default.aspx?ReturnUrl=/sites/forms");
                        ctx.Response.Close();
                    }
                });
                using (Browser("TryConnecting"))
                {
                    Assert.NotNull(Connect(host + "/sites/forms"));
                }
            }
            Assert.Equal(new[] { "1 " + host + "/_forms/default.aspx?ReturnUrl=/sites/forms" }, _windows);
        }

        [Fact]
        public void TheSignOutLinkOpensTheWindowOnTheSignOutPage()
        {
            var options = new PublishOptions();
            options.SharePoint.SiteUrl = _host + "/sites/claims";
            options.SharePoint.AuthenticationMode = AuthenticationMode.Claims;
            using (var form = new ExportToSharePointForm(options))
            using (Browser("InitBrowser", form))
            {
                form.Show();
                // The click handler is called directly by reflection with a null sender and null
                // event arguments.
                typeof(ExportToSharePointForm).GetMethod("linkLabelForceLogout_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
            }
            // The single window is sent to the site's /_layouts/15/SignOut.aspx.
            Assert.Equal(new[] { "1 " + _host + "/sites/claims/_layouts/15/SignOut.aspx" }, _windows);
        }
    }
}
