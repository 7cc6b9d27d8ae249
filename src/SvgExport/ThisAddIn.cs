/*
 * Runs the add-in's commands against the Visio application it was given. Startup registers the
 * instance in Globals, sets up the trace log, picks the UI culture from the saved language and
 * caches whether publishing is allowed. Both publish commands check that cached flag. They then
 * build PublishOptions with the active document's name turned into an .html file name, and hand
 * the options to the GitHub exporter or to the SharePoint form. Errors from a GitHub export are
 * shown in a message box and are not passed on to Visio.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GenerateVisioSvg;
using SvgExport.Properties;
using Visio = Microsoft.Office.Interop.Visio;

namespace SvgExport
{
    /// <summary>
    /// The add-in as Visio starts it: the host creates it with its Application, calls Startup,
    /// and then runs the ribbon commands.
    /// </summary>
    public class ThisAddIn
    {
        /// <summary>
        /// SetupLog finds its own listener by this name, so repeated calls never add a second file
        /// listener and never remove other listeners.
        /// </summary>
        private const string LogListenerName = "SvgExportLog";

        /// <summary>
        /// Decides whether the publish commands run; re-read by UpdateUI.
        /// </summary>
        private bool _canPublish;

        public ThisAddIn(Visio.Application application)
        {
            this.Application = application;
        }

        public Visio.Application Application { get; }

        public void Startup()
        {
            Globals.ThisAddIn = this;
            SetupLog();
            // This sets the culture only on the calling thread, so resources read on this thread
            // afterwards use the saved language.
            Thread.CurrentThread.CurrentUICulture = SupportedLanguage.All[GenerateVisioSvg.Properties.Settings.Default.Language].Culture;
            UpdateUI();
        }

        /// <summary>
        /// Adds the log file listener when logging is on and removes it when it is off.
        /// </summary>
        public static void SetupLog()
        {
            var listener = Trace.Listeners[LogListenerName];
            if (GenerateVisioSvg.Properties.Settings.Default.EnableLog && listener == null)
            {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SvgExport");
                Directory.CreateDirectory(folder);
                Trace.Listeners.Add(new TextWriterTraceListener(Path.Combine(folder, "SvgExport.log"), LogListenerName));
                // Each trace line is written to the file at once, not held until the writer
                // closes.
                Trace.AutoFlush = true;
            }
            else if (!GenerateVisioSvg.Properties.Settings.Default.EnableLog && listener != null)
            {
                Trace.Listeners.Remove(listener);
                // Disposing closes the log file, so a later call can reopen it when logging is
                // turned back on.
                listener.Dispose();
            }
        }

        /// <summary>
        /// Publishing runs with a valid licence, a running evaluation or a community licence.
        /// </summary>
        public void UpdateUI()
        {
            _canPublish = License.IsLicenseValid(License.GetLicense()) || License.IsEvaluation() || License.IsCommunity();
        }

        public void About()
        {
            FormAbout.PromptAbout(this.Application.WindowHandle32);
        }

        public void PublishToGitHub()
        {
            if (!CheckLicense()) return;

            // ChangeExtension replaces the last extension, so "Plan.vsdx" becomes "Plan.html".
            var options = new PublishOptions { FileName = Path.ChangeExtension(this.Application.ActiveDocument.Name, ".html") };
            var export = new ExportToGitHub(options);
            // Nothing is exported when ShowOptionsForm returns false.
            if (!export.ShowOptionsForm()) return;

            try
            {
                var url = export.Export(this.Application.ActiveDocument);
                if (options.OpenTargetFileInBrowser)
                    Process.Start(url);
                else
                    MessageBox.Show(url, Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // GetBaseException shows the innermost cause rather than the exception that wraps
                // it.
                MessageBox.Show(ex.GetBaseException().Message, Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void PublishToSharePoint()
        {
            if (!CheckLicense()) return;

            var options = new PublishOptions { FileName = Path.ChangeExtension(this.Application.ActiveDocument.Name, ".html") };
            using (var form = new ExportToSharePointForm(options))
                form.ShowDialog();
        }

        private bool CheckLicense()
        {
            // The warning includes the purchase link; both publish commands return right after it.
            if (!_canPublish)
                MessageBox.Show(string.Format(Resources.EvaludationExpired, FormAbout.BuyUrl), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return _canPublish;
        }
    }
}
