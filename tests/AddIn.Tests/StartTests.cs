/*
 * Runs ThisAddIn.Startup as the host would, on a new Visio application with one document added,
 * and checks logging, UI language and the licence gate. Start wraps Startup in a LicenceProfile so
 * the evaluation state applies during start-up, then returns the started add-in. Dispose resets
 * the settings, calls ThisAddIn.SetupLog again and puts the thread's UI culture back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SvgExport;
using Xunit;
using Settings = GenerateVisioSvg.Properties.Settings;
using Visio = Microsoft.Office.Interop.Visio;

namespace AddIn.Tests
{
    /// <summary>The add-in's start as the host runs it: logging, language and the licence gate.</summary>
    public class StartTests : IDisposable
    {
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentUICulture;

        public void Dispose()
        {
            Settings.Default.Reset();
            ThisAddIn.SetupLog();
            Thread.CurrentThread.CurrentUICulture = _culture;
        }

        private static ThisAddIn Start(int? startedDaysAgo = 0)
        {
            var visio = new Visio.Application();
            visio.Documents.Add("drawing.svg");
            var addIn = new ThisAddIn(visio);
            // The licence values exist only while Startup runs. Later calls on the returned add-in
            // find the registry as it was before the test.
            using (new LicenceProfile(startedDaysAgo))
                addIn.Startup();
            return addIn;
        }

        /// <summary>Whether a trace line written now reaches the add-in's log file.</summary>
        internal static bool Logs()
        {
            // A fresh GUID makes the line unique, so finding it in the file shows that this very
            // call was written.
            var line = "probe " + Guid.NewGuid();
            Trace.TraceInformation(line);
            var log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SvgExport", "SvgExport.log");
            // FileShare.ReadWrite lets the file be read while the log writer holds it open, and
            // OpenOrCreate turns a missing log into empty text instead of an error.
            using (var reader = new StreamReader(new FileStream(log, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd().Contains(line);
        }

        [Fact]
        public void LoggingWritesTheLogFileOnlyWhileTheSettingIsOn()
        {
            Settings.Default.EnableLog = true;
            Start();
            Assert.True(Logs());

            // After a second start with the setting off, later trace lines must no longer reach
            // the file.
            Settings.Default.EnableLog = false;
            Start();
            Assert.False(Logs());
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void TheLanguageSettingSetsTheUICulture(int language)
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("de-DE");
            // Language is an index into SupportedLanguage.All, and the entry's Culture must become
            // the thread's UI culture.
            Settings.Default.Language = language;
            Start();
            Assert.Equal(SupportedLanguage.All[language].Culture, Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// A null start begins a fresh evaluation, so the publish form opens. At 31 days the 30-day
        /// evaluation is over, and a message box with the ended text opens in its place.
        /// </summary>
        [Theory]
        [InlineData("github", null, "ExportToGitHubForm")]
        [InlineData("sharepoint", null, "ExportToSharePointForm")]
        [InlineData("github", 31, "MessageBoxForm")]
        [InlineData("sharepoint", 31, "MessageBoxForm")]
        public void PublishingRunsOnlyWhileTheEvaluationDoes(string command, int? startedDaysAgo, string opened)
        {
            var addIn = Start(startedDaysAgo);
            var shown = new List<string>();
            string text = null;
            using (new Dialogs(f =>
            {
                shown.Add(f.GetType().Name);
                text = Dialogs.MessageText(f);
                // Each window is noted by type and text and then cancelled, and the assertion
                // expects exactly one window per command.
                return Dialogs.Press(f, DialogResult.Cancel);
            }))
            {
                if (command == "github")
                    addIn.PublishToGitHub();
                else
                    addIn.PublishToSharePoint();
            }

            Assert.Equal(new[] { opened }, shown);
            if (startedDaysAgo.HasValue)
                Assert.Equal("The evaluation has ended. Buy a licence at http://vendor.example/products/svg-publish", text);
        }
    }
}
