// Stand-in for Visio's interop assembly (Microsoft.Office.Interop.Visio): the members the add-in and the host call.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Visio
{
    public class Application
    {
        public Documents Documents { get; } = new Documents();
        /// <summary>
        /// The last added document, whereas Visio gives the document of the active window.
        /// </summary>
        public Document ActiveDocument => this.Documents.Last;
        /// <summary>
        /// Always 0 here, while Visio gives the handle of its main window.
        /// </summary>
        public int WindowHandle32 => 0;
    }

    public class Documents
    {
        internal Document Last;

        public Document Add(string fileName)
        {
            // Only names the document after the file and reads nothing, while Visio creates the
            // new document from the named file.
            this.Last = new Document { Name = string.IsNullOrEmpty(fileName) ? "Drawing1" : Path.GetFileName(fileName) };
            return this.Last;
        }
    }

    public class Document
    {
        public string Name { get; internal set; }
        public Pages Pages { get; } = new Pages();
    }

    public class Pages : IEnumerable
    {
        private readonly List<Page> _pages = new List<Page>();

        public int Count => _pages.Count;

        public Page Add()
        {
            var page = new Page { Name = "Page-" + (_pages.Count + 1) };
            _pages.Add(page);
            return page;
        }

        public IEnumerator GetEnumerator() => _pages.GetEnumerator();
    }

    public class Page
    {
        private static readonly XNamespace Svg = "http://www.w3.org/2000/svg";
        private static readonly string[] NotDrawn = { "defs", "title", "desc", "metadata", "style", "script" };
        private XElement _root = new XElement(Svg + "svg");

        public string Name { get; set; }
        public Shapes Shapes { get; } = new Shapes();

        /// <summary>Each top-level drawable element of the SVG drawing becomes a shape.</summary>
        public void Import(string svgFile)
        {
            _root = XDocument.Load(svgFile).Root;
            foreach (var element in _root.Elements().Where(e => !NotDrawn.Contains(e.Name.LocalName)))
            {
                int id = this.Shapes.Items.Count + 1;
                this.Shapes.Items.Add(new Shape
                {
                    ID = id,
                    Name = (string) element.Attribute("id") ?? "Sheet." + id,
                    Text = element.Value.Trim(),
                    Element = element
                });
            }
        }

        /// <summary>Writes one group per shape, titled with the shape's name, as Visio's SVG export does.</summary>
        public void Export(string svgFile)
        {
            new XElement(Svg + "svg", _root.Attributes(), _root.Elements().Where(e => NotDrawn.Contains(e.Name.LocalName)),
                this.Shapes.Items.Select(s => new XElement(Svg + "g", new XAttribute("id", "shape" + s.ID),
                    new XElement(Svg + "title", s.Name), s.Element))).Save(svgFile);
        }
    }

    public class Shapes : IEnumerable
    {
        internal readonly List<Shape> Items = new List<Shape>();

        public IEnumerator GetEnumerator() => this.Items.GetEnumerator();
    }

    public class Shape
    {
        public int ID { get; internal set; }
        public string Name { get; internal set; }
        public string Text { get; internal set; }
        internal XElement Element;
    }
}
