// Stand-in for the report engine (FastReport): a plain SVG of the first prepared page with its texts and pictures.
using System.Xml.Linq;

namespace FastReport.Export.Svg;

public enum SVGImageFormat { Png, Jpeg }

public class SVGExport : ExportBase
{
    public bool EmbedPictures { get; set; }

    public SVGImageFormat ImageFormat { get; set; } = SVGImageFormat.Png;

    internal override void Export(IReadOnlyList<ReportPage> pages, string fileName)
    {
        XNamespace svg = "http://www.w3.org/2000/svg";
        var size = PageRenderer.Size(pages[0]);
        var root = new XElement(svg + "svg", new XAttribute("width", size.Width), new XAttribute("height", size.Height));
        foreach (var (obj, bounds) in PageRenderer.Objects(pages[0]))
        {
            if (PageRenderer.Text(obj) is { Length: > 0 } text)
            {
                root.Add(new XElement(svg + "text", new XAttribute("x", bounds.X), new XAttribute("y", bounds.Y),
                    new XAttribute("dominant-baseline", "hanging"), text));
            }
            else if (EmbedPictures && obj is PictureObject picture && PageRenderer.Picture(picture) is { } image)
            {
                using var stream = new MemoryStream();
                using (image)
                {
                    image.Save(stream, ImageFormat == SVGImageFormat.Jpeg ? System.Drawing.Imaging.ImageFormat.Jpeg : System.Drawing.Imaging.ImageFormat.Png);
                }

                root.Add(new XElement(svg + "image", new XAttribute("x", bounds.X), new XAttribute("y", bounds.Y),
                    new XAttribute("width", bounds.Width), new XAttribute("height", bounds.Height),
                    new XAttribute("href", $"data:image/{ImageFormat.ToString().ToLowerInvariant()};base64,{Convert.ToBase64String(stream.ToArray())}")));
            }
        }

        root.Save(fileName);
    }
}
