/*
 * Dialog that edits the GitHub part of a shared IPublishOptions. The constructor fills the
 * controls from the options and from the saved token. Only the Publish button writes the values
 * back, saves repository and token to the user settings and closes with DialogResult.OK, so
 * cancelling leaves the options untouched.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GenerateVisioSvg.Properties;

namespace GenerateVisioSvg
{
    public partial class ExportToGitHubForm : Form
    {
        private readonly IPublishOptions _options;

        public ExportToGitHubForm(IPublishOptions options)
        {
            _options = options;
            // InitializeComponent has to run first, because the lines below write to the controls
            // it creates.
            InitializeComponent();

            tbRepository.Text = _options.GitHub.GitHubRepositoryName;
            tbToken.Text = Settings.Default.GitHubToken;
            FileName = _options.FileName;
            SupportFiles = _options.SupportFiles;
            comboBoxExtension.Text = Path.GetExtension(_options.FileName);
            checkBoxOpenPublishedFile.Checked = _options.OpenTargetFileInBrowser;
        }

        /// <summary>
        /// The cast relies on cbSupportFiles items staying in SupportFilesOption order.
        /// </summary>
        private SupportFilesOption SupportFiles
        {
            get => (SupportFilesOption) cbSupportFiles.SelectedIndex;
            set => cbSupportFiles.SelectedIndex = (int) value;
        }

        /// <summary>
        /// The getter trims the name and attaches the chosen extension: "Plan " with ".html" gives
        /// "Plan.html". An empty name stays empty. The setter strips the extension again, so
        /// "Plan.html" shows as "Plan".
        /// </summary>
        private string FileName
        {
            // The extension lives in its own combo, as in ExportToSharePointForm.
            get => !string.IsNullOrEmpty(txtFileName.Text)
                ? Path.ChangeExtension(txtFileName.Text.Trim(), comboBoxExtension.Text)
                : txtFileName.Text;
            set => txtFileName.Text = string.IsNullOrEmpty(value) ? value : Path.GetFileNameWithoutExtension(value).Trim();
        }

        private void btnPublish_Click(object sender, EventArgs args)
        {
            _options.GitHub.GitHubRepositoryName = tbRepository.Text.Trim();
            _options.FileName = FileName;
            _options.SupportFiles = SupportFiles;
            _options.OpenTargetFileInBrowser = checkBoxOpenPublishedFile.Checked;
            Settings.Default.GitHubRepository = _options.GitHub.GitHubRepositoryName;
            Settings.Default.GitHubToken = tbToken.Text;
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
