/*
 * Drives the About and licence key dialogs the way the add-in opens them and checks what they show
 * or save. A Dialogs callback receives each form as it is shown and acts on it. Each test sets up
 * its licence state with a LicenceProfile scoped by a using block. Dispose then resets the
 * settings and calls SetupLog again, so the logging and settings choices made by one test do not
 * carry into the next.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SvgExport;
using Xunit;
using Settings = GenerateVisioSvg.Properties.Settings;

namespace AddIn.Tests
{
    /// <summary>The About dialog and the licence key dialog, opened as the add-in opens them.</summary>
    public class AboutTests : IDisposable
    {
        public void Dispose()
        {
            // Reset alone only changes the settings; SetupLog is called after it so the logging
            // state matches the reset value again.
            Settings.Default.Reset();
            ThisAddIn.SetupLog();
        }

        /// <summary>
        /// Searches all nested child controls, because of the true argument, and Single throws
        /// unless exactly one control has the name, so a renamed control fails the test at once.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T) form.Controls.Find(name, true).Single();

        [Theory]
        [InlineData(null, "Evaluation: 30 days left")]
        [InlineData(31, "The evaluation has ended. Buy a licence at http://vendor.example/products/svg-publish")]
        public void AboutShowsTheEvaluationState(int? startedDaysAgo, string expected)
        {
            string text = null;
            // With null the dialog is expected to report a fresh 30-day evaluation, and with 31
            // days an ended one.
            using (new LicenceProfile(startedDaysAgo))
            using (new Dialogs(f =>
            {
                text = Find<RichTextBox>(f, "licenseInfo").Text;
                return Dialogs.Press(f, DialogResult.Cancel);
            }))
            {
                FormAbout.PromptAbout(0);
            }

            Assert.Contains(expected, text);
            Assert.Contains("Version 1.0.0.0", text);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OkSavesTheSettingsAndTurnsLoggingOnOrOffAtOnce(bool on)
        {
            // The test starts from the opposite logging state, so the assertion below proves that
            // pressing OK switched logging, rather than finding it already that way.
            Settings.Default.EnableLog = !on;
            ThisAddIn.SetupLog();
            using (new LicenceProfile(null))
            using (new Dialogs(f =>
            {
                Find<CheckBox>(f, "checkBoxEnableLog").Checked = on;
                Find<CheckBox>(f, "checkBoxEnableWebView2").Checked = on;
                Find<ComboBox>(f, "comboBoxLanguage").SelectedIndex = 1;
                f.AcceptButton.PerformClick();
                return true;
            }))
            {
                FormAbout.PromptAbout(0);
            }

            Assert.Equal(on, StartTests.Logs());
            // Reload reads the stored settings back, so the assertions check what OK saved and not
            // only the values held in memory.
            Settings.Default.Reload();
            Assert.Equal(on, Settings.Default.EnableLog);
            Assert.Equal(on, Settings.Default.EnableWebView2);
            Assert.Equal(1, Settings.Default.Language);
        }

        [Fact]
        public void RegisterRefusesAMadeUpKeyWithTheWarningAndKeepsNothing()
        {
            string warning = null;
            var clicked = false;
            using (new LicenceProfile(null))
            using (var form = new FormRegister())
            using (new Dialogs(f =>
            {
                // Any form other than the register dialog is the warning box raised by the
                // rejected key: its text is kept and the box is closed with OK.
                if (f != form)
                {
                    warning = Dialogs.MessageText(f);
                    return Dialogs.Press(f, DialogResult.OK);
                }
                // On later calls for the register dialog, it is cancelled once the warning has
                // been seen, so ShowDialog returns Cancel.
                if (warning != null)
                    return Dialogs.Press(f, DialogResult.Cancel);
                if (clicked)
                    return false;
                clicked = true;
                Find<TextBox>(f, "textKey").Text = "ABCD-EFGH-IJKL-MNOP";
                // BeginInvoke posts the click to the form's message queue, so it runs after this
                // callback has returned rather than inside it, and the warning box it raises
                // reaches the callback as a separate form.
                f.BeginInvoke((Action) (() => f.AcceptButton.PerformClick()));
                return true;
            }))
            {
                Assert.Equal(DialogResult.Cancel, form.ShowDialog());
                Assert.StartsWith("This licence key is not valid", warning);
                // A rejected key must leave no licence behind.
                Assert.Null(License.GetLicense());
            }
        }
    }
}
