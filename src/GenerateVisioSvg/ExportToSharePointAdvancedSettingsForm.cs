/*
 * Lets the user view and edit SharePoint publishing settings held in an Options object passed to
 * the constructor. On Load the controls are filled from that object, and on FormClosing their
 * values are written back into the same object, so the caller reads the results from the instance
 * it passed in. Seven checkboxes share one CheckedChanged handler that recomputes which controls
 * are enabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GenerateVisioSvg
{
    internal partial class ExportToSharePointAdvancedSettingsForm : Form
    {
        private readonly Options _options;
        /// <summary>
        /// Adds data the dialog only reads: default titles for the cue banners and the library
        /// names offered in both combo boxes.
        /// </summary>
        public class Options : SharePointPublishOptions
        {
            public string DefaultWebPartTitle { get; set; }
            public string DefaultWebPartPageTitle { get; set; }
            public List<String> DocumentLibraries { get; set; }
        }

        public ExportToSharePointAdvancedSettingsForm(Options advancedOptions)
        {
            InitializeComponent();
            // The caller's instance is kept, not a copy, so FormClosing edits that object
            // directly.
            _options = advancedOptions;
        }

        private void ExportToSharePointAdvancedSettingsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs however the form closes, by OK or by Cancel, and overwrites every mapped
            // setting with the current state of the controls.
            _options.EnableWebPartPage = checkBoxSpWebPartPage.Checked;
            _options.EnableWebPartHeight = checkBoxSpWebPartEnableHeight.Checked;
            _options.EnableWebPartWidth = checkBoxSpWebPartEnableWidth.Checked;
            _options.EnableWebPartTitle = checkBoxSpWebPartEnableTitle.Checked;
            _options.WebPartTitle = textSpWebPartTitle.Text;
            _options.WebPartPageTitle = textSpWebPartPageTitle.Text;
            _options.UseModernPage = checkBoxSpUseModernPage.Checked;
            _options.LeftNavLink = checkBoxSpLeftNavLink.Checked;
            _options.TopNavLink = checkBoxSpTopNavLink.Checked;
            _options.AssetsLibrary = comboBoxAssetsLibrary.Text;
            _options.PagesLibrary = comboBoxPagesLibrary.Text;

            // Text that does not parse keeps the earlier value. For example, "300" stores 300,
            // while "" or "abc" leaves WebPartHeight unchanged. Width follows the same rule.
            if (Int32.TryParse(checkBoxSpWebPartHeight.Text, out int height))
            {
                _options.WebPartHeight = height;
            }
            if (Int32.TryParse(checkBoxSpWebPartWidth.Text, out int width))
            {
                _options.WebPartWidth = width;

            }
        }

        private void ExportToSharePointAdvancedSettingsForm_Load(object sender, EventArgs e)
        {
            // The saved names are set as typed text, so they still show when DocumentLibraries is
            // null or does not contain them.
            comboBoxAssetsLibrary.Text = _options.AssetsLibrary;
            comboBoxPagesLibrary.Text = _options.PagesLibrary;
            // With a null list, both drop-downs stay empty and only typed names can be chosen.
            if ( _options.DocumentLibraries != null)
            {
                comboBoxAssetsLibrary.Items.AddRange(_options.DocumentLibraries.ToArray());
                comboBoxPagesLibrary.Items.AddRange(_options.DocumentLibraries.ToArray());
            }
            // Each Checked assignment that changes a value raises the shared CheckedChanged
            // handler, so the enabled states follow the loaded settings.
            checkBoxSpWebPartPage.Checked = _options.EnableWebPartPage;
            checkBoxSpWebPartEnableHeight.Checked = _options.EnableWebPartHeight;
            checkBoxSpWebPartEnableWidth.Checked = _options.EnableWebPartWidth;
            checkBoxSpWebPartEnableTitle.Checked = _options.EnableWebPartTitle;
            checkBoxSpWebPartHeight.Text = _options.WebPartHeight.ToString();
            checkBoxSpWebPartWidth.Text = _options.WebPartWidth.ToString();
            textSpWebPartTitle.Text = _options.WebPartTitle;
            textSpWebPartPageTitle.Text = _options.WebPartPageTitle;
            checkBoxSpUseModernPage.Checked = _options.UseModernPage;
            checkBoxSpLeftNavLink.Checked = _options.LeftNavLink;
            checkBoxSpTopNavLink.Checked = _options.TopNavLink;
        }

        /// <summary>
        /// Despite its name, this handler is registered for all seven checkboxes. Every control
        /// that configures the web part page is enabled only while checkBoxSpWebPartPage is
        /// checked.
        /// </summary>
        private void checkBoxSpTopNavLink_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxSpWebPartEnableHeight.Enabled = checkBoxSpWebPartPage.Checked;
            checkBoxSpWebPartEnableWidth.Enabled = checkBoxSpWebPartPage.Checked;
            checkBoxSpWebPartEnableTitle.Enabled = checkBoxSpWebPartPage.Checked;             
            // A value box also needs its own enable checkbox. For example, with the page checked
            // but height unchecked, the height box stays disabled.
            checkBoxSpWebPartHeight.Enabled = checkBoxSpWebPartPage.Checked && checkBoxSpWebPartEnableHeight.Checked;
            checkBoxSpWebPartWidth.Enabled = checkBoxSpWebPartPage.Checked && checkBoxSpWebPartEnableWidth.Checked;
            textSpWebPartTitle.Enabled = checkBoxSpWebPartPage.Checked && checkBoxSpWebPartEnableTitle.Checked;
            textSpWebPartPageTitle.Enabled = checkBoxSpWebPartPage.Checked;
            checkBoxSpUseModernPage.Enabled = checkBoxSpWebPartPage.Checked;
            // The default titles from Options are applied again on every call.
            textSpWebPartTitle.SetCueBanner(_options.DefaultWebPartTitle);
            textSpWebPartPageTitle.SetCueBanner(_options.DefaultWebPartPageTitle);
        }
    }
}
