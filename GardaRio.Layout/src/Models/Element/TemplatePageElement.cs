/*
 * Holds the page element kinds that a layout page lists, as plain data filled in by the parser.
 * PageElement carries the display name, position and size that every kind shares. Each subclass
 * adds its own attributes, mostly as raw strings such as brush or alignment text, stored without
 * interpretation. The XmlAttribute names on the base properties match the attribute names the
 * parser reads by hand in ParsePageElementBaseData.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GardaRio.Layout.Models.Element;

public abstract class PageElement
{
    [XmlAttribute("cedTemplate.DisplayName")] public string DisplayName { get; set; } = "";
    [XmlAttribute("cedLayoutPage.Left")] public double Left { get; set; }
    [XmlAttribute("cedLayoutPage.Top")] public double Top { get; set; }
    [XmlAttribute("Width")] public double Width { get; set; }
    [XmlAttribute("Height")] public double Height { get; set; }
}

public class TextBlock : PageElement
{
    public string Text { get; set; } = "";
    /// <summary>
    /// The FontFamily and TextAlignment defaults match the parser's fallbacks for missing
    /// attributes. FontSize, FontStyle, MaxLineCount and TextDecorations are not read by the
    /// parser, so they keep these initial values.
    /// </summary>
    public double FontSize { get; set; } = 9.0;
    public string FontFamily { get; set; } = "Segoe UI";
    public string TextAlignment { get; set; } = "Left";
    public string HorizontalAlignment { get; set; } = "";
    public string VerticalAlignment { get; set; } = "";
    public string FontWeight { get; set; } = "";
    public string FontStyle { get; set; } = "";
    public int MaxLineCount { get; set; } = 0;
    public TextBlockTextDecorations? TextDecorations { get; set; }
    
    public TextBlockRenderTransform? RenderTransform { get; set; }
}

public class Image : PageElement
{
    public string Source { get; set; } = "";
}

public class Barcode : PageElement
{
    public string Text { get; set; } = "";
    public string Symbology { get; set; } = "";
    public double FontSize { get; set; }
    public string BorderThickness { get; set; }
    public BarcodeText BarcodeText { get; set; }
    public string AddChecksum { get; set; }
}

public class Barcode2D : PageElement
{
    public string Text { get; set; } = "";
    public string Symbology2d { get; set; } = "";
    public double FontSize { get; set; }
    public string BorderThickness { get; set; }
    public BarcodeText BarcodeText { get; set; }
    public string AddChecksum { get; set; } = "";
}

public class BarcodeText
{
    public Data.Script? Script { get; set; }
    public List<string> Texts { get; set; } = new();
}

public class Line : PageElement
{
    public string BorderBrush { get; set; } = "";
}

public class Rectangle : PageElement
{
    public string Background { get; set; } = "";
    public string BorderBrush { get; set; } = "";
}

public class TextDecoration
{
    public string Location { get; set; } = "";
}
