using System;
using System.Runtime.InteropServices;

namespace GenerateVisioSvg
{
    [ComVisible(true)]
    [Guid("07917A6E-AD4F-4A8D-9BA4-B666D06BFD89")]
    [ClassInterface(ClassInterfaceType.None)]
    public class GitHubPublishOptions : IGitHubPublishOptions
    {
        public GitHubPublishOptions()
        {
            // This prefills the last saved repository; there is no fallback, so it may be null or
            // empty.
            this.GitHubRepositoryName = Properties.Settings.Default.GitHubRepository;
        }

        public string TargetUrl { get; set; }

        public string GitHubRepositoryName { get; set; }
    }
}
