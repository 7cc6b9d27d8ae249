/*
 * Defines the publish settings that the add-in, the forms and the exporters pass around.
 * PublishOptions holds the file name, the URL prefix, the support-file choice and the browser
 * flag, and owns one GitHub and one SharePoint options object. The two event-argument classes
 * carry those options, with a client object, at the start and end of an export.
 */
using System.Runtime.InteropServices;

namespace GenerateVisioSvg
{
    /// <summary>
    /// The order follows the items of the cbSupportFiles combo.
    /// </summary>
    public enum SupportFilesOption
    {
        Deploy,
        UseCDN,
        None
    }

    public interface IPublishOptions
    {
        IGitHubPublishOptions GitHub { get; }
        ISharePointPublishOptions SharePoint { get; }
        string FileName { get; set; }
        string UrlPrefix { get; set; }
        SupportFilesOption SupportFiles { get; set; }
        bool OpenTargetFileInBrowser { get; set; }
    }

    /// <summary>
    /// The fixed Guid gives this COM interface a stable identity, so COM clients built against it
    /// keep working only while it stays unchanged.
    /// </summary>
    [ComVisible(true)]
    [Guid("5A4D7C52-3B0E-4C55-9E0B-6F1D2A7B8C31")]
    public interface IDiskPublishOptions
    {
        string TargetUrl { get; set; }
        string BasePath { get; set; }
    }

    [ComVisible(true)]
    [Guid("9C2E4B17-8D3F-4A60-B1E2-7E5C9F0A4D62")]
    public interface IGitHubPublishOptions
    {
        string TargetUrl { get; set; }
        string GitHubRepositoryName { get; set; }
    }

    public class PublishOptions : IPublishOptions
    {
        /// <summary>
        /// These are get-only and created with the instance, so GitHub and SharePoint are never
        /// null and keep the same object for the life of the options.
        /// </summary>
        public IGitHubPublishOptions GitHub { get; } = new GitHubPublishOptions();
        public ISharePointPublishOptions SharePoint { get; } = new SharePointPublishOptions();
        public string FileName { get; set; }
        public string UrlPrefix { get; set; }
        public SupportFilesOption SupportFiles { get; set; }
        public bool OpenTargetFileInBrowser { get; set; }
    }

    public class ExportStartedEventArgs : System.EventArgs
    {
        public object Client { get; set; }
        public IPublishOptions Options { get; set; }
    }

    public class ExportFinishedEventArgs : System.EventArgs
    {
        public object Client { get; set; }
        public IPublishOptions Options { get; set; }
        public bool Success { get; set; }
    }
}
