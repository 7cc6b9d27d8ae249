/*
 * Collects the SharePoint site URL, authentication mode, credentials, target file name and
 * support-file choice, and writes them back into the shared publish options. The constructor fills
 * the controls from IPublishOptions, the saved URL history and the credential store. Before each
 * connect, UpdateSharePointOptions copies the controls into _options.SharePoint. Connect may first
 * rewrite a page URL to its site URL or switch to the Claims mode. ConnectInternal then runs a
 * callback against an authenticated ClientContext; the default callback records the site's
 * document libraries in _advancedOptions, which the advanced settings dialog edits and copies
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using GenerateVisioSvg.Properties;
using Microsoft.Online.SharePoint.TenantAdministration;
using Microsoft.SharePoint.Client;
using Control = System.Windows.Forms.Control;
using Form = System.Windows.Forms.Form;

namespace GenerateVisioSvg
{
    public partial class ExportToSharePointForm : Form
    {
        /// <summary>
        /// Cue banner texts that UpdateButtons shows in the username box; which one is used depends
        /// on the selected authentication mode.
        /// </summary>
        private const string EXAMPLE_USERNAME_NOT_APPLICABLE = "";
        private const string EXAMPLE_USERNAME_DEFAULT = "DOMAIN\\username";
        private const string EXAMPLE_USERNAME_SHAREPOINT_ONLINE = "username@company.onmicrosoft.com";

        /// <summary>
        /// Holds the advanced settings and the document library list between connects and dialogs;
        /// UpdateSharePointOptions copies it into _options.SharePoint before every connect.
        /// </summary>
        private readonly ExportToSharePointAdvancedSettingsForm.Options _advancedOptions = new ExportToSharePointAdvancedSettingsForm.Options();
        /// <summary>
        /// Shared options object owned by the caller; this form reads it on construction and writes
        /// results back into it.
        /// </summary>
        private readonly IPublishOptions _options;

        public ExportToSharePointForm(IPublishOptions options)
        {
            _options = options;
            InitializeComponent();

            try
            {
                // The URL text is set before the history items are added; duplicate history
                // entries are dropped with Distinct.
                tbSiteUrl.Text = _options.SharePoint.SiteUrl;
                (Settings.Default.SharePointUrlHistory ?? new StringCollection()).OfType<string>().Distinct().ToList().ForEach(x => tbSiteUrl.Items.Add(x));

                // Seeds the advanced settings from the incoming options. The reverse copy in
                // UpdateSharePointOptions uses the same call with its arguments swapped.
                SharePointPublishOptions.CopyBasicData(_advancedOptions, _options.SharePoint);

                // Setting the index fires SelectedIndexChanged, and UpdateButtons clears both
                // credential boxes. The username and password must therefore be assigned after
                // this line. The cast assumes the combo items follow the AuthenticationMode order.
                cbAuthentication.SelectedIndex = (int) _options.SharePoint.AuthenticationMode;
                cbRememberPassword.Checked = _options.SharePoint.SavePassword;
                tbUsername.Text = _options.SharePoint.UserName;
                // Checking the box fires CheckedChanged, which clears the credentials again; this
                // is harmless here because the username is already empty and the password is
                // filled only afterwards.
                if (tbUsername.Text.Length == 0)
                    cbUseCurrentUserCredentials.Checked = true;

                // Password lookup order: first the one in the options, then the credential store
                // keyed by site URL. If neither has one, "remember password" is unticked.
                if (!string.IsNullOrEmpty(_options.SharePoint.Password))
                {
                    tbPassword.Text = _options.SharePoint.Password;
                }
                else if (CredManUtil.TryGetPassword(_options.SharePoint.SiteUrl, out string p, StorageType.SharePoint))
                {
                    tbPassword.Text = p;
                }
                else cbRememberPassword.Checked = false;

                FileName = _options.FileName;
                SupportFiles = _options.SupportFiles;
                // The extension combo shows the extension of the incoming name, e.g.
                // "Diagram.aspx" gives ".aspx", while the text box shows only "Diagram".
                comboBoxExtension.Text = Path.GetExtension(_options.FileName);
                checkBoxOpenPublishedFile.Checked = _options.OpenTargetFileInBrowser;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Export failed: {ex}");
                MessageBox.Show(ex.Message, @"SvgPublish addin", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// The combo index maps directly to SupportFilesOption, so the item order must match the
        /// enum values.
        /// </summary>
        private SupportFilesOption SupportFiles
        {
            get => (SupportFilesOption) cbSupportFiles.SelectedIndex;
            set => cbSupportFiles.SelectedIndex = (int) value;
        }

        /// <summary>
        /// On read, the base name is trimmed and given the chosen extension, e.g. " Diagram " with
        /// ".aspx" becomes "Diagram.aspx". An empty name is returned unchanged. On write, directory
        /// and extension are stripped.
        /// </summary>
        private string FileName
        {
            get => !string.IsNullOrEmpty(txtFileName.Text)
                ? Path.ChangeExtension(txtFileName.Text.Trim(), comboBoxExtension.Text)
                : txtFileName.Text;
            set => txtFileName.Text = string.IsNullOrEmpty(value) ? value : Path.GetFileNameWithoutExtension(value).Trim();
        }

        /// <summary>
        /// Moves the current control values into _options.SharePoint; every connect is preceded by
        /// this so the attempt uses what is on screen.
        /// </summary>
        private void UpdateSharePointOptions()
        {
            _options.SharePoint.AuthenticationMode = (AuthenticationMode) cbAuthentication.SelectedIndex;
            SharePointPublishOptions.CopyBasicData(_options.SharePoint, _advancedOptions);
            _options.SharePoint.UserName = tbUsername.Text;
            _options.SharePoint.Password = tbPassword.Text;
            _options.SharePoint.SiteUrl = tbSiteUrl.Text.TrimEnd('/');
            _options.SharePoint.SavePassword = cbRememberPassword.Checked;
        }

        /// <summary>
        /// Turns off DenyAddAndCustomizePages for the site through the tenant admin endpoint,
        /// working on a copy of the options so the caller's URL is not changed.
        /// </summary>
        private void EnableAddCustomizePages(ISharePointPublishOptions options)
        {
            var adminOptions = new SharePointPublishOptions();
            Clone.CopyObject(adminOptions, options);

            var resUri = new Uri(options.SiteUrl);
            if (resUri.Authority.Contains(".sharepoint.com"))
                adminOptions.SiteUrl = "https://" + resUri.Authority.Replace(".sharepoint.com", "") + "-admin.sharepoint.com";

            ConnectInternal(adminOptions, cc =>
            {
                var adminTenant = new Tenant(cc);
                var adminSite = adminTenant.GetSitePropertiesByUrl(options.SiteUrl, true);
                adminTenant.Context.Load(adminSite);
                adminTenant.Context.ExecuteQuery();
                adminSite.DenyAddAndCustomizePages = DenyAddAndCustomizePagesStatus.Disabled;
                var siteOperation = adminSite.Update();
                // Only IsComplete and PollingInterval are loaded. The loop then sleeps
                // PollingInterval milliseconds between refreshes until the server reports the
                // update finished.
                adminTenant.Context.Load(siteOperation, op => op.IsComplete, op => op.PollingInterval);
                adminTenant.Context.ExecuteQuery();
                while (!siteOperation.IsComplete)
                {
                    Thread.Sleep(siteOperation.PollingInterval);
                    siteOperation.RefreshLoad();
                    if (!siteOperation.IsComplete) adminTenant.Context.ExecuteQuery();
                }

                MessageBox.Show(@"The custom pages were enabled for this site. Please try connecting again.", @"Permissions", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            });
        }

        /// <summary>
        /// Fixes the order of work: copy the controls, connect and validate, and only on success
        /// store the file choices, persist settings and close. A failed connect leaves the dialog
        /// open with nothing saved.
        /// </summary>
        private void btnPublish_Click(object sender, EventArgs args)
        {
            UpdateSharePointOptions();
            if (!Connect(_options.SharePoint)) return;

            // FileName already carries the chosen extension; this applies the combo extension once
            // more to the stored value.
            _options.FileName = Path.ChangeExtension(FileName, comboBoxExtension.Text);
            _options.SupportFiles = SupportFiles;
            _options.OpenTargetFileInBrowser = checkBoxOpenPublishedFile.Checked;
            Properties.Settings settings = Settings.Default;
            string url = _options.SharePoint.SiteUrl;
            StringCollection history = settings.SharePointUrlHistory ?? new StringCollection();
            // The URL is added to the history only if no existing entry matches it, ignoring case.
            if (history.Count == 0 || history.OfType<string>().All(s => string.Compare(s, url, StringComparison.OrdinalIgnoreCase) != 0))
                history.Add(url);
            settings.SharePointUrlHistory = history;
            settings.SharePointPagesLibrary = _options.SharePoint.PagesLibrary;
            settings.SharePointAssetsLibrary = _options.SharePoint.AssetsLibrary;
            settings.SharePointUrl = _options.SharePoint.SiteUrl;
            settings.SharePointUserName = _options.SharePoint.UserName;
            settings.SharePointAuthentication = (int) _options.SharePoint.AuthenticationMode;
            settings.Save();
            // Runs after Connect, so a site URL rewritten during connect is the key used for the
            // stored credentials.
            SavePassword();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Returns false when the user cancels a prompt or the connection fails. Both prompts may
        /// change options and the on-screen controls before the real connect.
        /// </summary>
        private bool Connect(ISharePointPublishOptions options)
        {
            // Query characters, layout paths or ".aspx" suggest a page URL rather than a site URL.
            if (new[] {"?", "#", "&", "=", "_layouts/", ".aspx"}.Any(options.SiteUrl.Contains))
            {
                var ret = MessageBox.Show("The specified SharePoint Site URL appears to be a file URL.\n\nDo you want it to be automatically set to the Site URL? ", "Export", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                switch (ret)
                {
                    case DialogResult.No: break;
                    case DialogResult.Cancel: return false;
                    case DialogResult.Yes:
                    {
                        var fileUri = new Uri(options.SiteUrl);
                        options.SiteUrl = fileUri.Scheme + Uri.SchemeDelimiter + fileUri.Authority;
                        if (!ConnectInternal(options, cc =>
                        {
                            var webUri = Web.WebUrlFromPageUrlDirect(cc, fileUri);
                            options.SiteUrl = webUri.ToString();
                            tbSiteUrl.Text = options.SiteUrl;
                        })) return false;
                    }
                        break;
                }
            }

            // An online host not set to Claims triggers an offer to switch. Choosing Yes changes
            // both the option and the combo. The combo change fires UpdateButtons, which clears
            // the typed credentials, but this attempt already holds them in options.
            if (options.SiteUrl.Contains(".sharepoint.com") && options.AuthenticationMode != AuthenticationMode.Claims)
            {
                var ret = MessageBox.Show("The specified SharePoint Site URL appears to an office 365 URL, but your authentication is not set to Office 365.\n\nDo you want it to authenticate using Office 365? ", "Export", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                switch (ret)
                {
                    case DialogResult.No: break;
                    case DialogResult.Cancel: return false;
                    case DialogResult.Yes:
                    {
                        options.AuthenticationMode = AuthenticationMode.Claims;
                        cbAuthentication.SelectedIndex = (int) AuthenticationMode.Claims;
                    }
                        break;
                }
            }

            // Loads the web's server-relative URL and every document library's default view URL in
            // one round trip, then derives library paths from them.
            bool ConnectAction(ClientContext cc)
            {
                _advancedOptions.DocumentLibraries = new List<string>();

                cc.Load(cc.Web, w => w.ServerRelativeUrl);
                IEnumerable<List> docLibs = cc.LoadQuery(cc.Web.Lists.Include(lst => lst.Id, lst => lst.DefaultViewUrl).Where(lst => lst.BaseType == BaseType.DocumentLibrary));
                cc.ExecuteQuery();
                string webRelUrl = cc.Web.ServerRelativeUrl;
                foreach (List docLib in docLibs)
                {
                    string viewUrl = docLib.DefaultViewUrl;
                    // Library paths are made relative to the web, e.g. web "/sites/a" and view
                    // "/sites/a/Docs/Forms/AllItems.aspx" give "/Docs". For the root web "/" the
                    // view URL is left as is, which yields the same leading-slash form.
                    if (viewUrl.StartsWith(webRelUrl) && webRelUrl != "/") viewUrl = viewUrl.Remove(0, webRelUrl.Length);
                    int formsIndex = viewUrl.IndexOf("/Forms/", StringComparison.CurrentCultureIgnoreCase);
                    // Libraries whose default view is not under "/Forms/" are skipped, as are the
                    // listed system library prefixes.
                    if (formsIndex < 0) continue;
                    string docLibUrl = viewUrl.Substring(0, formsIndex);
                    if (docLibUrl.StartsWith("/_catalogs")
                        || docLibUrl.StartsWith("/IWConvertedForms")
                        || docLibUrl.StartsWith("/FormServerTemplates")) continue;
                    _advancedOptions.DocumentLibraries.Add(docLibUrl);
                }

                Validate(cc, options);
                return true;
            }

            return ConnectInternal(options, c => ConnectAction(c));
        }

        /// <summary>
        /// Disables the action buttons while the synchronous call runs and re-enables them in
        /// finally. Any exception from authentication or from the callback is shown to the user and
        /// turned into false. The context is disposed when the callback returns.
        /// </summary>
        private bool ConnectInternal(ISharePointPublishOptions options, Action<ClientContext> action)
        {
            btnPublish.Enabled = false;
            btnConnect.Enabled = false;
            btnAdvancedSettings.Enabled = false;
            try
            {
                using (ClientContext ctx = SharePointContext.GetAuthenticatedClient(options))
                {
                    action(ctx);
                    return true;
                }
            }
            catch (WebException wbex)
            {
                MessageBox.Show(
                    $@"Unable to connect to the web site {options.SiteUrl}: {wbex.Message} Please check the site url and authentication parameters, such as username/password",
                    @"SvgPublish", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show($@"Unable to connect to the web site {options.SiteUrl}: {ex.Message}",
                    @"SvgPublish", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            finally
            {
                btnConnect.Enabled = true;
                btnPublish.Enabled = true;
                btnAdvancedSettings.Enabled = true;
            }
        }

        /// <summary>
        /// Recomputes control states from the URL and the authentication mode. It always clears the
        /// username and password, so any URL edit or mode change discards typed credentials.
        /// </summary>
        private void UpdateButtons()
        {
            // Connect, Publish and logout stay disabled until the text is a well-formed absolute
            // URL.
            bool enabled = Uri.IsWellFormedUriString(tbSiteUrl.Text, UriKind.Absolute);
            btnConnect.Enabled = enabled;
            btnPublish.Enabled = enabled;
            linkLabelForceLogout.Enabled = enabled;
            cbUseCurrentUserCredentials.Enabled = true;
            tbUsername.Enabled = true;
            tbPassword.Enabled = true;
            cbRememberPassword.Enabled = true;
            tbUsername.Text = string.Empty;
            tbPassword.Text = string.Empty;

            // The cast relies on the combo item order matching AuthenticationMode. An index with
            // no matching case leaves every credential control enabled.
            switch ((AuthenticationMode) cbAuthentication.SelectedIndex)
            {
                case AuthenticationMode.Default:
                    cbUseCurrentUserCredentials.Enabled = true;
                    // In Default mode, using the current user's credentials disables the username,
                    // password and "remember" fields.
                    tbUsername.Enabled = !cbUseCurrentUserCredentials.Checked;
                    tbPassword.Enabled = !cbUseCurrentUserCredentials.Checked;
                    cbRememberPassword.Enabled = !cbUseCurrentUserCredentials.Checked;
                    tbUsername.SetCueBanner(EXAMPLE_USERNAME_DEFAULT);
                    linkLabelForceLogout.Visible = false;
                    break;
                case AuthenticationMode.SharePointOnline:
                    cbUseCurrentUserCredentials.Enabled = false;
                    // Unchecking here can fire CheckedChanged and re-enter this method. The nested
                    // call finds the box already unchecked, so it does not recurse again.
                    cbUseCurrentUserCredentials.Checked = false;
                    tbUsername.Enabled = true;
                    tbPassword.Enabled = true;
                    cbRememberPassword.Enabled = true;
                    tbUsername.SetCueBanner(EXAMPLE_USERNAME_SHAREPOINT_ONLINE);
                    linkLabelForceLogout.Visible = false;
                    break;
                case AuthenticationMode.Anonymous:
                    cbUseCurrentUserCredentials.Enabled = false;
                    cbUseCurrentUserCredentials.Checked = false;
                    tbUsername.Enabled = false;
                    tbPassword.Enabled = false;
                    cbRememberPassword.Enabled = false;
                    tbUsername.SetCueBanner(EXAMPLE_USERNAME_NOT_APPLICABLE);
                    linkLabelForceLogout.Visible = false;
                    break;
                case AuthenticationMode.Forms:
                    cbUseCurrentUserCredentials.Enabled = false;
                    cbUseCurrentUserCredentials.Checked = false;
                    tbUsername.Enabled = true;
                    tbPassword.Enabled = true;
                    cbRememberPassword.Enabled = true;
                    tbUsername.SetCueBanner(EXAMPLE_USERNAME_NOT_APPLICABLE);
                    linkLabelForceLogout.Visible = false;
                    break;
                case AuthenticationMode.Claims:
                    cbUseCurrentUserCredentials.Enabled = false;
                    cbUseCurrentUserCredentials.Checked = false;
                    tbUsername.Enabled = false;
                    tbPassword.Enabled = false;
                    cbRememberPassword.Enabled = false;
                    tbUsername.SetCueBanner(EXAMPLE_USERNAME_NOT_APPLICABLE);
                    linkLabelForceLogout.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Stores the credentials only when "remember" is both enabled and ticked. Otherwise any
        /// stored entry for the trimmed site URL is deleted. Failures are reported, but the publish
        /// still completes.
        /// </summary>
        private void SavePassword()
        {
            try
            {
                if (cbRememberPassword.Enabled && cbRememberPassword.Checked)
                {
                    CredManUtil.SaveCredentials(tbSiteUrl.Text.Trim(), tbUsername.Text.Trim(), tbPassword.Text, StorageType.SharePoint);
                }
                else
                {
                    CredManUtil.DeleteCredentials(tbSiteUrl.Text.Trim(), StorageType.SharePoint);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Save password failed: {ex}");
                MessageBox.Show(ex.Message, @"SvgPublish addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cbAuthentication_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void cbUseCurrentUserCredentials_CheckedChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Connects with the current values only to test them and refresh the library list; nothing
        /// is persisted.
        /// </summary>
        private void btConnect_Click(object sender, EventArgs e)
        {
            UpdateSharePointOptions();
            Connect(_options.SharePoint);
        }

        /// <summary>
        /// Builds dialog options with default titles derived from the current file name and the
        /// library list from the last connect. Edits are copied back into _advancedOptions only
        /// when the dialog returns OK.
        /// </summary>
        private void btnAdvancedSettings_Click(object sender, EventArgs e)
        {
            var advanced = new ExportToSharePointAdvancedSettingsForm.Options
            {
                DefaultWebPartTitle = ExportToSharePoint.MakeWebPartTitle(_options.SharePoint.WebPartTitle, FileName),
                DefaultWebPartPageTitle = ExportToSharePoint.MakeFullPageFileName(_options.SharePoint.WebPartPageTitle, FileName),
                DocumentLibraries = _advancedOptions.DocumentLibraries
            };
            SharePointPublishOptions.CopyBasicData(advanced, _advancedOptions);

            using (var dlg = new ExportToSharePointAdvancedSettingsForm(advanced))
            {
                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    SharePointPublishOptions.CopyBasicData(_advancedOptions, advanced);
                }
            }
        }

        /// <summary>
        /// Does nothing for an empty URL; otherwise it asks a LoginForm for that URL to log out.
        /// </summary>
        private void linkLabelForceLogout_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string url = tbSiteUrl.Text;
            if (string.IsNullOrEmpty(url)) return;
            var form = new LoginForm(url);
            form.Logout();
        }

        /// <summary>
        /// TextUpdate fires on user typing and SelectedIndexChanged on picking a history entry;
        /// both recompute control states.
        /// </summary>
        private void tbSiteUrl_TextUpdate(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void tbSiteUrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }
    }
}
