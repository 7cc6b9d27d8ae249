using System;
using System.Runtime.InteropServices;

namespace GenerateVisioSvg
{
    [ComVisible(true)]
    [Guid("1074C981-2996-426E-AD48-A3EB86C9E7E3")]
    [ClassInterface(ClassInterfaceType.None)]
    public class DiskPublishOptions : IDiskPublishOptions
    {
        public DiskPublishOptions()
        {
            this.BasePath = Properties.Settings.Default.LastDiskFolder;
            // An unset or empty saved folder falls back to the user's Documents folder, so
            // BasePath is set after construction.
            if (string.IsNullOrEmpty(this.BasePath))
            {
                BasePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }

        public string TargetUrl { get; set; }

        public string BasePath { get; set; }
    }
}
