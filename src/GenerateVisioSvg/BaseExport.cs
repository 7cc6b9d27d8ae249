using Microsoft.Office.Interop.Visio;
using System;

namespace GenerateVisioSvg
{
    public class ProgressEventArgs : EventArgs
    {
        public string Message { get; set; }
        public int Progress { get; set; }
        public int Total { get; set; }
    }

    public abstract class BaseExport : IProgressInfo
    {
        internal event EventHandler<ExportStartedEventArgs> OnExportStarted;
        internal event EventHandler<ExportFinishedEventArgs> OnExportFinished;
        public event EventHandler<ProgressEventArgs> OnProgress;
        internal event EventHandler<PostProcessShapeEventArgs> OnProcessShape;

        public abstract string Export(Document doc);
        public abstract string[] TargetExtensions { get; }
        public abstract string TargetUrl { get; }
        public abstract bool ShowOptionsForm();

        protected BaseExport(IPublishOptions options)
        {
            // Options are required, so derived exporters can rely on Options being non-null.
            if (options == null)
            {
                throw new Exception("Publish options were not specified");
            }
            this.Options = options;
        }
        /// <summary>
        /// Progress is reported as _processed of _total, e.g. 3 of 5 resources done.
        /// </summary>
        private int _total = 0;
        private int _processed = 0;
        protected IPublishOptions Options { get; }

        protected void FireExportStarted(Object client)
        {
            OnExportStarted?.Invoke(this, new ExportStartedEventArgs
            {
                Client = client,
                Options = Options
            });
        }

        protected void FireExportFinished(Object client, bool success)
        {
            OnExportFinished?.Invoke(this, new ExportFinishedEventArgs { Options = Options, Client = client, Success = success });
        }

        internal void FireProcessShape(object sender, PostProcessShapeEventArgs args)
        {
            // The caller's sender is forwarded instead of this exporter.
            OnProcessShape?.Invoke(sender, args);
        }

        public void ReportProgress(string message)
        {
            if (Properties.Settings.Default.EnableLog)
                System.Diagnostics.Trace.TraceInformation($"export progress {_processed}/{_total}: {message}");

            var e = new ProgressEventArgs
            {
                Total = _total,
                Progress = _processed,
                Message = message
            };

            OnProgress?.Invoke(this, e);
        }

        public void AddResource(string name)
        {
            // This reports before _total grows, so queuing the first resource shows 0/0.
            ReportProgress("Queued to process: " + name);
            this._total++;
        }

        public void RemoveResource(string name)
        {
            // Here the count moves before reporting, so finishing the first of two resources shows
            // 1/2.
            _processed++;
            ReportProgress("Processed " + name);
        }
    }
}
