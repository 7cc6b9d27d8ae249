using System.IO;

namespace GenerateVisioSvg
{
    internal static class ExportToSharePoint
    {
        /// <summary>
        /// The given title, else the file name without its extension, else the default title.
        /// </summary>
        public static string MakeWebPartTitle(string title, string fileName)
        {
            if (!string.IsNullOrEmpty(title)) return title;
            if (!string.IsNullOrEmpty(fileName)) return Path.GetFileNameWithoutExtension(fileName);
            return Properties.Resources.WebPartTitleFullPage;
        }

        /// <summary>
        /// The given page title, else the file name with ".aspx" in place of its extension, else
        /// the default page file name.
        /// </summary>
        public static string MakeFullPageFileName(string pageTitle, string fileName)
        {
            if (!string.IsNullOrEmpty(pageTitle)) return pageTitle;
            if (!string.IsNullOrEmpty(fileName)) return Path.ChangeExtension(Path.GetFileName(fileName), ".aspx");
            return Properties.Resources.WebPartPageFileName;
        }
    }
}
