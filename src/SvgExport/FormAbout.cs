/*
 * Shows the about and settings dialog: it fills a read-only rich text box from an RTF template
 * with version and license status, and lets the user register a key and change logging, WebView2
 * and language settings. The constructor is private, so PromptAbout is the way in. The constructor
 * loads the saved settings into the controls, and buttonOK_Click saves them again.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using SvgExport.Properties;

namespace SvgExport
{
    public partial class FormAbout : Form
    {
        internal const string BuyUrl = "http://vendor.example/products/svg-publish";

        private FormAbout()
        {
            // Must run first, because UpdateLicenseInfo and the lines below use the controls it
            // creates.
            InitializeComponent();

            UpdateLicenseInfo();

            // Items are added before SelectedIndex is set below; the saved Language is an index
            // into this list, in SupportedLanguage.All order.
            comboBoxLanguage.Items.AddRange(SupportedLanguage.All.Select(x => x.Name).ToArray());
            checkBoxEnableLog.Checked = GenerateVisioSvg.Properties.Settings.Default.EnableLog;
            checkBoxEnableWebView2.Checked = GenerateVisioSvg.Properties.Settings.Default.EnableWebView2;
            // The box still shows the saved choice, but it cannot be changed when no suitable
            // runtime is found.
            checkBoxEnableWebView2.Enabled = IsWebView2RuntimeInstalled();
            comboBoxLanguage.SelectedIndex = GenerateVisioSvg.Properties.Settings.Default.Language;
        }

        private void UpdateLicenseInfo()
        {
            var license = License.GetLicense();
            var status = Resources.AboutText;
            string replaced;
            if (License.IsLicenseValid(license))
            {
                buttonOrderLicense.Visible = false;
                var info = License.GetLicenseInfo(license);
                var expires = info.ExpireDate.HasValue ? info.ExpireDate.Value.ToString("d") : string.Empty;
                // RTF \cf3 or \cf2 picks a color from the template's color table, depending on
                // whether the expiry date is still ahead, and \cf0 switches back; with no expiry
                // date the text is empty.
                var expires2 = info.ExpireDate.HasValue && info.ExpireDate.Value > DateTime.Now ?
                    "\\cf3\n" + expires + "\n\\cf0" : "\\cf2\n" + expires + "\n\\cf0";

                var licensedTo = info.ProductName + " " + string.Format(Resources.RegisteredUserName, info.UserName);
                var licensedTo2 = "\\cf3" + licensedTo + "\n\\cf0";

                replaced = status.Replace("$version$", Assembly.GetExecutingAssembly().GetName().Version.ToString())
                    .Replace("$expire$", expires2).Replace("$licenseWarning$", licensedTo2);
            }
            else
            {
                buttonOrderLicense.Visible = true;
                string info;
                // Unlicensed states are tested in order: evaluation, then community, and otherwise
                // expired with the purchase link.
                if(License.IsEvaluation())
                {
                    info = "\\cf4\n" + string.Format(Resources.EvaludationExpires, License.GetEvaluationDyasLeft()) + "\n\\cf0";
                } else if(License.IsCommunity())
                {
                    info = "\\cf4\n" + string.Format(Resources.CommunityLicense) + "\n\\cf0";
                }
                else
                {
                    info = "\\cf2\n" + string.Format(Resources.EvaludationExpired, BuyUrl) + "\n\\cf0";

                }

                replaced = status.Replace("$version$", Assembly.GetExecutingAssembly().GetName().Version.ToString())
                    .Replace("$expire$", string.Empty).Replace("$licenseWarning$", info);
            }

            // Non-ASCII characters are escaped first so that the RTF text stays ASCII.
            licenseInfo.Rtf = GetRtfUnicodeEscapedString(replaced);
        }

        private static string GetRtfUnicodeEscapedString(string s)
        {
            var sb = new StringBuilder();
            foreach (var c in s)
            {
                if (c <= 0x7f)
                    sb.Append(c);
                else
                    sb.Append("\\u" + Convert.ToUInt32(c) + "?");
            }
            return sb.ToString();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            var form = new FormRegister();
            // Only a confirmed registration refreshes the license text and the add-in UI.
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                UpdateLicenseInfo();

                Globals.ThisAddIn.UpdateUI();
            }
        }

        private static void OpenLink(string link)
        {
            Process.Start(link);
        }

        private void licenseInfo_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            OpenLink(e.LinkText);
        }

        private void buttonOrderLicense_Click(object sender, EventArgs e)
        {
            OpenLink(BuyUrl);
        }

        /// <summary>
        /// The native window from the handle becomes the owner of the modal dialog; the form is
        /// disposed when it closes.
        /// </summary>
        public static void PromptAbout(int appWindowHandle)
        {
            using (var dlg = new FormAbout())
                dlg.ShowDialog(NativeWindow.FromHandle(new IntPtr(appWindowHandle)));
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // buttonOK carries DialogResult.OK, so the form closes after this handler; settings
            // are saved only on OK.
            GenerateVisioSvg.Properties.Settings.Default.EnableLog = checkBoxEnableLog.Checked;
            GenerateVisioSvg.Properties.Settings.Default.EnableWebView2 = checkBoxEnableWebView2.Checked;
            GenerateVisioSvg.Properties.Settings.Default.Language = comboBoxLanguage.SelectedIndex;
            GenerateVisioSvg.Properties.Settings.Default.Save();
            ThisAddIn.SetupLog();
        }

        private bool IsWebView2RuntimeInstalled()
        {
            string v = null;
            try
            {
                v = CoreWebView2Environment.GetAvailableBrowserVersionString();
            }
            catch (WebView2RuntimeNotFoundException ex)
            {
                if (GenerateVisioSvg.Properties.Settings.Default.EnableLog)
                    Trace.TraceWarning($"WebView2 runtime not found: {ex}");
            }

            // False when the runtime is missing (the exception is caught and traced only if
            // logging is on) or older than 100.0.0.0.
            return v != null && CoreWebView2Environment.CompareBrowserVersions(v, "100.0.0.0") >= 0;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://go.microsoft.com/fwlink/p/?LinkId=2124703");
        }
    }
}
