namespace SvgExport
{
    /// <summary>
    /// Holds the started add-in, as the VSTO runtime's Globals class does.
    /// </summary>
    internal static class Globals
    {
        public static ThisAddIn ThisAddIn { get; set; }
    }
}
