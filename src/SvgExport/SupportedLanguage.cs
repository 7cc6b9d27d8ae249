using System.Globalization;

namespace SvgExport
{
    /// <summary>
    /// The languages whose resources the add-in ships; the Language setting is an index into All.
    /// </summary>
    internal class SupportedLanguage
    {
        public static readonly SupportedLanguage[] All =
        {
            new SupportedLanguage("System default", CultureInfo.InstalledUICulture),
            new SupportedLanguage("English", CultureInfo.GetCultureInfo("en"))
        };

        private SupportedLanguage(string name, CultureInfo culture)
        {
            this.Name = name;
            this.Culture = culture;
        }

        public string Name { get; }
        public CultureInfo Culture { get; }
    }
}
