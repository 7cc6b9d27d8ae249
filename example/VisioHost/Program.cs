// Plays Visio's part: makes a document from the SVG drawings named, starts the add-in and runs one ribbon command.
using System;
using System.IO;
using System.Linq;
using SvgExport;
using Visio = Microsoft.Office.Interop.Visio;

namespace VisioHost
{
    internal static class Program
    {
        /// <summary>VisioHost &lt;about|github|sharepoint&gt; [drawing.svg ...]</summary>
        [STAThread]
        private static void Main(string[] args)
        {
            var application = new Visio.Application();
            var document = application.Documents.Add("");
            foreach (var svg in args.Skip(1))
            {
                var page = document.Pages.Add();
                page.Name = Path.GetFileNameWithoutExtension(svg);
                page.Import(svg);
            }

            var addIn = new ThisAddIn(application);
            addIn.Startup();
            switch (args[0])
            {
                case "about": addIn.About(); break;
                case "github": addIn.PublishToGitHub(); break;
                case "sharepoint": addIn.PublishToSharePoint(); break;
            }
        }
    }
}
