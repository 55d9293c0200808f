// Stand-in for the report engine (FastReport): pages, bands and the report objects on them.
using System.Drawing;
using FastReport.Format;

namespace FastReport;

public class ReportPage
{
    public string Name { get; set; } = "";

    public bool Landscape { get; set; }

    /// <summary>Paper size and margins in millimetres; the width is the horizontal size as set.</summary>
    public float PaperWidth { get; set; } = 210;

    public float PaperHeight { get; set; } = 297;

    public float LeftMargin { get; set; } = 10;

    public float TopMargin { get; set; } = 10;

    public float RightMargin { get; set; } = 10;

    public float BottomMargin { get; set; } = 10;

    public BandCollection Bands { get; } = new();
}

public class BandCollection : List<DataBand>;

/// <summary>Position and size in pixels at 96 dpi.</summary>
public abstract class ReportComponentBase
{
    public string Name { get; set; } = "";

    public float Left { get; set; }

    public float Top { get; set; }

    public float Width { get; set; }

    public float Height { get; set; }

    public Border Border { get; set; } = new();
}

/// <summary>Bands are stacked down the page; their objects are placed relative to the band.</summary>
public class DataBand : ReportComponentBase
{
    public List<ReportComponentBase> Objects { get; } = new();

    public void AddChild(ReportComponentBase obj) => Objects.Add(obj);
}

public class Border
{
    public Color Color { get; set; } = Color.Black;
}

public enum HorzAlign { Left, Center, Right, Justify }

public enum VertAlign { Top, Center, Bottom }

public enum ShapeKind { Rectangle }

public class TextObject : ReportComponentBase
{
    /// <summary>Text with [Source.Column] expressions filled by Prepare.</summary>
    public string Text { get; set; } = "";

    public Font Font { get; set; } = new("Arial", 10f);

    public int Angle { get; set; }

    public HorzAlign HorzAlign { get; set; }

    public VertAlign VertAlign { get; set; }

    public CustomFormat? Format { get; set; }
}

public class PictureObject : ReportComponentBase
{
    /// <summary>Quoted literals and [Source.Column] expressions joined with "+", giving the image path or bytes.</summary>
    public string ImageSourceExpression { get; set; } = "";

    public string ImageLocation { get; set; } = "";

    public bool ShouldDisposeImage { get; set; }

    internal byte[]? ImageData { get; private set; }

    public void SetImageData(byte[] data) => ImageData = data;
}

public class ShapeObject : ReportComponentBase
{
    public ShapeKind Shape { get; set; }

    public Color FillColor { get; set; } = Color.Transparent;
}

/// <summary>A line from the top left to the bottom right corner of its bounds.</summary>
public class LineObject : ReportComponentBase;
