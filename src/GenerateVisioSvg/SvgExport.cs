using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Office.Interop.Visio;

namespace GenerateVisioSvg
{
    public class PostProcessShapeEventArgs : EventArgs
    {
        public Shape Shape { get; set; }
        /// <summary>The shape's element in the exported SVG; a listener may change it.</summary>
        public XElement Element { get; set; }
    }

    public class UploadEventArgs : EventArgs
    {
        public string FileName { get; set; }
        public byte[] Content { get; set; }
        /// <summary>Set for support files (the stylesheet), clear for the published page.</summary>
        public bool IsSystem { get; set; }
        /// <summary>Set by the listener to the address the file is published at.</summary>
        public string Url { get; set; }
    }

    /// <summary>
    /// Exports the pages of a Visio document as SVG and hands the page and its support files to the
    /// upload listener.
    /// </summary>
    public class SvgExport
    {
        private static readonly XNamespace Svg = "http://www.w3.org/2000/svg";
        private readonly IPublishOptions _options;
        private readonly IProgressInfo _progress;

        public event EventHandler<PostProcessShapeEventArgs> OnProcessShape;
        public event EventHandler<UploadEventArgs> OnUpload;

        public SvgExport(IPublishOptions options, IProgressInfo progress)
        {
            _options = options;
            _progress = progress;
        }

        /// <summary>
        /// A ".svg" file name gives the first page's SVG; anything else gives one HTML page holding
        /// every page. Returns the page's address as set by the upload listener.
        /// </summary>
        public string PublishDocument(Document doc, string fileName)
        {
            var pages = doc.Pages.Cast<Page>().ToList();
            pages.ForEach(page => _progress.AddResource(page.Name));
            var svgs = pages.Select(ExportPage).ToList();

            if (_options.SupportFiles == SupportFilesOption.Deploy)
            {
                using (var css = typeof(SvgExport).Assembly.GetManifestResourceStream("GenerateVisioSvg.vp-style.css"))
                using (var content = new MemoryStream())
                {
                    css.CopyTo(content);
                    Upload("vp-style.css", content.ToArray(), true);
                }
            }

            var output = Path.GetExtension(fileName) == ".svg"
                ? svgs[0].ToString()
                : "<!DOCTYPE html>\n" + new XElement("html",
                    new XElement("head",
                        new XElement("meta", new XAttribute("charset", "utf-8")),
                        new XElement("title", Path.GetFileNameWithoutExtension(fileName)),
                        new XElement("link", new XAttribute("rel", "stylesheet"), new XAttribute("href", _options.UrlPrefix + "vp-style.css"))),
                    new XElement("body", pages.Select((page, i) => new XElement("section", new XElement("h2", page.Name), svgs[i]))));
            return Upload(fileName, Encoding.UTF8.GetBytes(output), false);
        }

        private XElement ExportPage(Page page)
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".svg");
            page.Export(file);
            var svg = XElement.Load(file);
            File.Delete(file);
            foreach (Shape shape in page.Shapes)
            {
                // Visio's export titles each shape's group with the shape's name.
                var element = svg.Descendants(Svg + "g").First(g => (string) g.Element(Svg + "title") == shape.Name);
                OnProcessShape?.Invoke(this, new PostProcessShapeEventArgs { Shape = shape, Element = element });
            }
            _progress.RemoveResource(page.Name);
            return svg;
        }

        private string Upload(string fileName, byte[] content, bool isSystem)
        {
            var args = new UploadEventArgs { FileName = fileName, Content = content, IsSystem = isSystem };
            OnUpload?.Invoke(this, args);
            return args.Url;
        }
    }
}
