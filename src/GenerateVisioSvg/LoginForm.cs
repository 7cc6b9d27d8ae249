/*
 * Runs a modal browser form to obtain SharePoint cookies or to sign out. Loading the form creates
 * the browser and then takes one of two paths. If Logout has set both URLs, it opens the sign-out
 * page. Otherwise it copies the browser's cookies and tests them with a client query. If the query
 * is refused, the form shows a forms login page and watches navigation until the browser reaches
 * an end URL. Done records the outcome and closes the form; callers then read CookieContainer and
 * ErrorMessage.
 */
using Microsoft.SharePoint.Client;
using System;
using System.Windows.Forms;
using System.Net;
using System.Web;
using System.Linq;
using SvgExport;

namespace GenerateVisioSvg
{
    internal class LoginForm : Form
    {
        private readonly IBrowserApi _browserApi;
        private Control _browser;
        private readonly string _siteUrl;
        public CookieContainer CookieContainer { get; private set; }
        private string _startUrl;
        private string _endUrl;

        private const string CLAIM_HEADER_RETURN_URL = "X-Forms_Based_Auth_Return_Url";
        private const string CLAIM_HEADER_AUTH_REQUIRED = "X-FORMS_BASED_AUTH_REQUIRED";

        private System.ComponentModel.IContainer components;

        public LoginForm(string siteUrl)
        {
            _siteUrl = siteUrl;
            // The setting chooses between two browser implementations behind IBrowserApi, so the
            // rest of the form is written against that interface only.
            _browserApi = Properties.Settings.Default.EnableWebView2 ? (IBrowserApi) new BrowserWebView2() : new BrowserWebControl();
            // Cancel is the default, so closing the window before Done runs counts as failure.
            DialogResult = DialogResult.Cancel;
            InitializeComponent();
        }

        public bool Login()
        {
            // Zero opacity keeps the window invisible while saved cookies are tried silently;
            // TryConnecting sets it back to 1 on any WebException.
            Opacity = 0;
            return ShowDialog() == DialogResult.OK;
        }

        public bool Logout()
        {
            // _startUrl is set only here, so InitBrowser takes the sign-out branch only after
            // Logout.
            _startUrl = _siteUrl + "/_layouts/15/SignOut.aspx";
            _endUrl = _siteUrl + "/_layouts/15/SignedOut.aspx";
            return ShowDialog() == DialogResult.OK;
        }

        private async void InitBrowser()
        {
            // The browser is created and its environment configured before it is added to the
            // form.
            _browser = _browserApi.Create();
            await _browserApi.ConfigureEnvironment(_browser);
            Controls.Add(_browser);

            if (_startUrl != null && _endUrl != null)
            {
                _browserApi.Navigate(_browser, _startUrl, () => { }, target => { });
            }
            else
            {
                // Existing browser cookies for the site are reused first, so a live session skips
                // the login page.
                CookieContainer = await _browserApi.GetCookieContainer(_browser, _siteUrl);
                TryConnecting();
            }

        }

        private void LoginForm_Load(object sender, EventArgs e)
        {
            InitBrowser();
        }

        /// <summary>
        /// Both ref arguments are overwritten with the header values, which are null when a header
        /// is absent. If reading the headers throws, only loginUrl changes, to the response URI.
        /// The response is closed on both paths.
        /// </summary>
        private static bool ExtractHeadersFromResponse(WebResponse response, ref string loginUrl, ref string navigationEndUrl)
        {
            try
            {
                // We want to capture the following response headers here:
                //  X-Forms_Based_Auth_Required: the site's /_forms/default.aspx login page
                //  X-Forms_Based_Auth_Return_Url: / OR /otherSite
                var authRequiredHeader = response.Headers[CLAIM_HEADER_AUTH_REQUIRED];
                var authReturnUrlHeader = response.Headers[CLAIM_HEADER_RETURN_URL];

                loginUrl = authRequiredHeader;
                navigationEndUrl = authReturnUrlHeader;

                response.Close();
                return true;
            }
            catch
            {
                if (response.ResponseUri != null)
                {
                    loginUrl = response.ResponseUri.ToString();
                }
                response.Close();
                return false;
            }
        }

        private void Done(string errorMessage = null)
        {
            ErrorMessage = errorMessage;
            // A null or empty message means success.
            DialogResult = string.IsNullOrEmpty(errorMessage) ? DialogResult.OK : DialogResult.Cancel;
        
            Close();
        }

        public string ErrorMessage { get; private set; }

        private void TryConnecting()
        {
            ClientContext clientContext = new ClientContext(_siteUrl);
            // The handler attaches the browser's cookies to every request this context sends.
            clientContext.ExecutingWebRequest += (sender, e) =>
            {
                e.WebRequestExecutor.WebRequest.CookieContainer = CookieContainer;
            };

            try
            {
                // Loading only the web title is a small query that succeeds only if the cookies
                // grant access.
                clientContext.Load(clientContext.Web, w => w.Title);
                clientContext.ExecuteQuery();
                Done();
            }
            catch (WebException ex)
            {
                Opacity = 1;
                if (ex.Response is HttpWebResponse response)
                {
                    // A 404 means the URL is wrong, so no login is attempted.
                    if (response.StatusCode == HttpStatusCode.NotFound)
                        Done("The specified SharePoint Site URL does not seem to exist (received 'not found' response'). Please check if there is a typo in the site URL maybe or maybe the site is down.");
                    else if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        // These site URL defaults do not survive the call below, because it
                        // replaces both with header values.
                        var loginUrl = _siteUrl;
                        var endUrl = _siteUrl;
                        ExtractHeadersFromResponse(ex.Response, ref loginUrl, ref endUrl);
                        _endUrl = endUrl;
                        // Only when both headers are absent is the URL built by hand.
                        if (string.IsNullOrEmpty(loginUrl) && string.IsNullOrEmpty(_endUrl))
                        {
                            // SharePoint 2013 sometimes does not return the special HTTP headers that indicate where to go for authentication (_forms/default.aspx). Instead we will try sites.asmx, which will redirect us to login page automatically.
                            // The error.aspx return url keeps SignIn.aspx from redirecting to default.aspx, so the login url becomes something like:
                            // /_forms/default.aspx?ReturnUrl=/_layouts/15/error.aspx&Source=%2fdocuments%2f_vti_bin%2fsites.asmx
                            var siteUrlObj = new Uri(_siteUrl);
                            var authority = siteUrlObj.GetLeftPart(UriPartial.Authority);
                            var sourceUrlPart = siteUrlObj.LocalPath + "/_vti_bin/sites.asmx";
                            var errorUrlPart = "/_layouts/15/error.aspx";
                            loginUrl = authority + "/_forms/default.aspx?ReturnUrl=" + errorUrlPart + "&Source=" + HttpUtility.UrlEncode(sourceUrlPart);
                            // Reaching the error page is the sign that the login round trip has
                            // finished.
                            _endUrl = authority + errorUrlPart;
                        }
                        // If only one header is absent, the site URL stands in for it.
                        if (string.IsNullOrEmpty(loginUrl)) loginUrl = _siteUrl;
                        if (string.IsNullOrEmpty(_endUrl)) _endUrl = _siteUrl;

                        // The second callback runs for each navigated URL. The check is a prefix
                        // match, so an end URL equal to the site URL completes on any page under
                        // the site. Cookies are read again only at that point.
                        _browserApi.Navigate(_browser, loginUrl, () => { },
                            async url =>
                            {
                                if (url.StartsWith(_endUrl))
                                {
                                    CookieContainer = await _browserApi.GetCookieContainer(_browser, _siteUrl);
                                    Done();
                                }
                            });
                    }
                    else
                    {
                        // Other HTTP statuses end the dialog with the exception text.
                        Done(ex.Message);
                    }
                }
                else
                {
                    // A WebException without an HTTP response, such as a failed connection, also
                    // ends with its message.
                    Done(ex.Message);
                }
            }
            catch (Exception ex)
            {
                // Any non-web failure of the query ends the dialog the same way.
                Done(ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooking Load here means browser setup starts only when the dialog is first shown.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "LoginForm";
            ShowIcon = false;
            Load += LoginForm_Load;
            ResumeLayout(false);
        }
    }
}
