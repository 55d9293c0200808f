// Stand-in for the report engine (FastReport): a plain DOCX with one paragraph per text of the prepared pages.
using System.IO.Compression;
using System.Xml.Linq;

namespace FastReport.Export.OoXML;

public class Word2007Export : ExportBase
{
    internal override void Export(IReadOnlyList<ReportPage> pages, string fileName)
    {
        XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        XNamespace types = "http://schemas.openxmlformats.org/package/2006/content-types";
        XNamespace rels = "http://schemas.openxmlformats.org/package/2006/relationships";
        var body = new XElement(w + "body");
        foreach (var page in pages)
        {
            if (body.HasElements) body.Add(new XElement(w + "p", new XElement(w + "r", new XElement(w + "br", new XAttribute(w + "type", "page")))));
            foreach (var (obj, _) in PageRenderer.Objects(page))
            {
                if (PageRenderer.Text(obj) is not { Length: > 0 } text) continue;
                body.Add(new XElement(w + "p", new XElement(w + "r", new XElement(w + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), text))));
            }
        }

        using var zip = new ZipArchive(File.Create(fileName), ZipArchiveMode.Create);
        void Add(string name, XElement content)
        {
            using var stream = zip.CreateEntry(name).Open();
            content.Save(stream);
        }

        Add("[Content_Types].xml", new XElement(types + "Types",
            new XElement(types + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
            new XElement(types + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
            new XElement(types + "Override", new XAttribute("PartName", "/word/document.xml"),
                new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml"))));
        Add("_rels/.rels", new XElement(rels + "Relationships", new XElement(rels + "Relationship", new XAttribute("Id", "rId1"),
            new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"), new XAttribute("Target", "word/document.xml"))));
        Add("word/document.xml", new XElement(w + "document", new XAttribute(XNamespace.Xmlns + "w", w), body));
    }
}
