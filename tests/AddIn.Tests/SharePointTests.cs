/*
 * Drives ExportToSharePointForm and its advanced settings dialog against a SharePointServer.Server
 * on a free localhost port, reaching private controls and fields by name through Get. Each test
 * opens a shown form through Open and clicks buttons with PerformClick. Dialogs answers each
 * message box or dialog that appears, and Answer collects the message texts. Dispose stops the
 * server and resets Settings.Default, because publishing writes the URL, user name and history
 * there. FreePort is also used by LoginTests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using GenerateVisioSvg;
using Xunit;
using Settings = GenerateVisioSvg.Properties.Settings;

namespace AddIn.Tests
{
    /// <summary>The SharePoint dialogs against the stand-in server with the sample sites file, on a free localhost port.</summary>
    public class SharePointTests : IDisposable
    {
        private readonly SharePointServer.Server _server = new SharePointServer.Server();
        private readonly string _host;

        public SharePointTests()
        {
            _host = $"http://localhost:{FreePort()}";
            _server.Start(new Uri(_host).Port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/SharePointServer/sites.txt"));
        }

        public void Dispose()
        {
            _server.Stop();
            Settings.Default.Reset();
        }

        /// <summary>
        /// Binding port 0 lets the system pick an unused port, which is read back and released.
        /// Tests also call it on its own to get an address where nothing listens.
        /// </summary>
        internal static int FreePort()
        {
            var probe = TcpListener.Create(0);
            probe.Start();
            int port = ((System.Net.IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// A wrong field name makes GetField return null, so the call throws instead of returning a
        /// default.
        /// </summary>
        internal static T Get<T>(object o, string field) => (T) o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>Answers every message box with the button, keeping its text.</summary>
        internal static Dialogs Answer(List<string> texts, DialogResult button, Form form) =>
            new Dialogs(box => Dialogs.Press(box, button) && Add(texts, Dialogs.MessageText(box)), form);

        private static bool Add(List<string> texts, string text)
        {
            texts.Add(text);
            return true;
        }

        private static ExportToSharePointForm Open(string url, AuthenticationMode mode, string user = "", string password = "")
        {
            // SavePassword is on for every form, so a successful publish stores the password for
            // later forms to find.
            var options = new PublishOptions { FileName = "Plan.html" };
            options.SharePoint.SiteUrl = url;
            options.SharePoint.AuthenticationMode = mode;
            options.SharePoint.UserName = user;
            options.SharePoint.Password = password;
            options.SharePoint.SavePassword = true;
            var form = new ExportToSharePointForm(options);
            form.Show();
            return form;
        }

        [Fact]
        public void PublishSavesTheHistoryOnceAndThePasswordIsFoundForTheUrlWithASlash()
        {
            string url = _host + "/sites/secure";
            // The history already holds the URL in upper case, and after publishing it must still
            // hold that single entry, with no second one in lower case.
            Settings.Default.SharePointUrlHistory = new System.Collections.Specialized.StringCollection { url.ToUpper() };
            var form = Open(url, AuthenticationMode.Default, @"CONTOSO\alice", "secret");
            try
            {
                Get<Button>(form, "btnPublish").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(new[] { url.ToUpper() }, Settings.Default.SharePointUrlHistory.Cast<string>());
                Assert.Equal(url, Settings.Default.SharePointUrl);
                Assert.Equal(@"CONTOSO\alice", Settings.Default.SharePointUserName);

                // Opening the same site with a trailing slash and no password still fills in the
                // stored password and ticks remember, so the lookup ignores the slash.
                using (var again = Open(url + "/", AuthenticationMode.Default, @"CONTOSO\alice"))
                {
                    Assert.Equal("secret", Get<TextBox>(again, "tbPassword").Text);
                    Assert.True(Get<CheckBox>(again, "cbRememberPassword").Checked);
                }
            }
            finally
            {
                form.Dispose();
                // The stored credential is deleted whether or not the asserts passed.
                CredManUtil.DeleteCredentials(url, StorageType.SharePoint);
            }
        }

        [Fact]
        public void ConnectFillsTheAdvancedDialogWhoseOkKeepsAndCancelDropsTheEdits()
        {
            var seen = new List<string>();
            // round counts the dialogs shown. The first sets /Docs with web part pages on and
            // presses OK; later ones set /SiteAssets with it off and press Cancel.
            int round = 0;
            using (var form = Open(_host + "/sites/team/", AuthenticationMode.Anonymous))
            using (new Dialogs(dlg =>
            {
                var pages = (ComboBox) dlg.Controls.Find("comboBoxPagesLibrary", false)[0];
                seen.Add(string.Join(",", pages.Items.Cast<string>()) + "|" + pages.Text);
                pages.Text = round == 0 ? "/Docs" : "/SiteAssets";
                ((CheckBox) dlg.Controls.Find("checkBoxSpWebPartPage", false)[0]).Checked = round == 0;
                return Dialogs.Press(dlg, round++ == 0 ? DialogResult.OK : DialogResult.Cancel);
            }, form))
            {
                Get<Button>(form, "btnConnect").PerformClick();
                // Worked sequence: the first opening shows an empty pages text, the second shows
                // the /Docs kept by OK, and the third shows /Docs again because the second's edit
                // was cancelled.
                for (int i = 0; i < 3; i++) Get<Button>(form, "btnAdvancedSettings").PerformClick();
                // _advancedOptions holds what the last OK accepted.
                var kept = Get<ExportToSharePointAdvancedSettingsForm.Options>(form, "_advancedOptions");
                Assert.Equal("/Docs", kept.PagesLibrary);
                Assert.True(kept.EnableWebPartPage);
            }
            Assert.Equal(new[] { "/Docs,/SiteAssets|", "/Docs,/SiteAssets|/Docs", "/Docs,/SiteAssets|/Docs" }, seen);
        }

        /// <summary>
        /// Each expected string gives T or F per flag, in the order listed in the comment below.
        /// For example, Default without the current user gives FTTTTF, leaving user and password
        /// open, while Default with the current user gives TTFFFF, closing them.
        /// </summary>
        [Theory]
        [InlineData(AuthenticationMode.Default, false, "FTTTTF")]
        [InlineData(AuthenticationMode.Default, true, "TTFFFF")]
        [InlineData(AuthenticationMode.SharePointOnline, true, "FFTTTF")]
        [InlineData(AuthenticationMode.Anonymous, false, "FFFFFF")]
        [InlineData(AuthenticationMode.Forms, false, "FFTTTF")]
        [InlineData(AuthenticationMode.Claims, false, "FFFFFT")]
        public void EachAuthenticationModeEnablesItsFieldsAndClearsThem(AuthenticationMode mode, bool currentUser, string expected)
        {
            // Flags: current user checked, current user enabled, user, password, remember enabled, logout link shown.
            using (var form = Open(_host + "/sites/team", AuthenticationMode.Default, "someone", "pw"))
            {
                var combo = Get<ComboBox>(form, "cbAuthentication");
                // Setting SelectedIndex to the value it already has raises no change, so clearing
                // it first makes even the Default row trigger the mode switch.
                combo.SelectedIndex = -1;
                combo.SelectedIndex = (int) mode;
                var current = Get<CheckBox>(form, "cbUseCurrentUserCredentials");
                current.Checked = currentUser;
                var flags = new[] { current.Checked, current.Enabled, Get<TextBox>(form, "tbUsername").Enabled, Get<TextBox>(form, "tbPassword").Enabled,
                    Get<CheckBox>(form, "cbRememberPassword").Enabled, Get<LinkLabel>(form, "linkLabelForceLogout").Visible };
                Assert.Equal(expected, string.Concat(flags.Select(f => f ? "T" : "F")));
                // After the switches, the user name and password the form opened with are both
                // cleared.
                Assert.Equal("", Get<TextBox>(form, "tbUsername").Text + Get<TextBox>(form, "tbPassword").Text);
            }
        }

        [Fact]
        public void APageUrlIsTurnedIntoItsSiteUrl()
        {
            var texts = new List<string>();
            // A list view address under the site is taken for a file URL, and answering Yes
            // replaces it with the site part.
            using (var form = Open(_host + "/sites/team/Docs/Forms/AllItems.aspx", AuthenticationMode.Anonymous))
            using (Answer(texts, DialogResult.Yes, form))
            {
                Get<Button>(form, "btnConnect").PerformClick();
                Assert.Contains("appears to be a file URL", Assert.Single(texts));
                Assert.Equal(_host + "/sites/team", Get<ComboBox>(form, "tbSiteUrl").Text);
            }
        }

        [Fact]
        public void APageUrlWhoseSiteCannotBeFoundStopsAtThatError()
        {
            var texts = new List<string>();
            // Nothing listens on this port, so the first box offers the site URL and the second
            // reports that the site cannot be reached.
            using (var form = Open($"http://localhost:{FreePort()}/sites/team/Docs/Forms/AllItems.aspx", AuthenticationMode.Anonymous))
            using (Answer(texts, DialogResult.Yes, form))
            {
                Get<Button>(form, "btnPublish").PerformClick();
                Assert.Equal(2, texts.Count);
                Assert.Contains("Unable to connect to the web site", texts[1]);
                // Nothing is saved when the publish fails.
                Assert.Equal("", Settings.Default.SharePointUrl);
            }
        }

        [Theory]
        [InlineData("/sites/secure", "wrong", "(401) Unauthorized")]
        [InlineData("/sites/nowhere", "secret", "(404) Not Found")]
        [InlineData(null, "secret", "Unable to connect to the web site")]
        public void AConnectionErrorIsShownAndTheDialogStaysOpen(string site, string password, string error)
        {
            // A null site uses a port nothing listens on, so the failure is a connection error
            // rather than an HTTP status.
            string url = site == null ? $"http://localhost:{FreePort()}/sites/secure" : _host + site;
            var texts = new List<string>();
            using (var form = Open(url, AuthenticationMode.Default, @"CONTOSO\alice", password))
            using (Answer(texts, DialogResult.OK, form))
            {
                Get<Button>(form, "btnPublish").PerformClick();
                // DialogResult stays None and the form stays visible, so the user can correct the
                // entry and try again.
                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.True(form.Visible);
                Assert.Contains(error, Assert.Single(texts));
                Assert.Equal("", Settings.Default.SharePointUrl);
            }
        }

        [Fact]
        public void ASiteDenyingCustomPagesIsEnabledThroughTenantAdministrationAfterYes()
        {
            var texts = new List<string>();
            using (var form = Open(_host + "/sites/nocustom", AuthenticationMode.Anonymous))
            using (Answer(texts, DialogResult.Yes, form))
            {
                Get<Button>(form, "btnConnect").PerformClick();
                // Yes to the offer leads to three boxes: the offer, the confirmation that custom
                // pages were enabled, and the note that the site still does not let pages be
                // added.
                Assert.Equal(3, texts.Count);
                Assert.Contains("enable custom pages", texts[0]);
                Assert.Contains("custom pages were enabled", texts[1]);
                Assert.Contains("does not let you add and customize pages", texts[2]);

                Get<Button>(form, "btnConnect").PerformClick();
                // A second connect shows no further box.
                Assert.Equal(3, texts.Count);
            }
        }
    }
}
