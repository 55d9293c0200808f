// Stand-in for the report engine (FastReport): lays out a prepared page and draws it with System.Drawing.
using System.Drawing;
using FastReport.Barcode;
using FastReport.Utils;

namespace FastReport;

internal static class PageRenderer
{
    /// <summary>Pixels (96 dpi) per millimetre.</summary>
    private const float Millimeter = Units.Centimeters / 10;

    public static SizeF Size(ReportPage page) => new(page.PaperWidth * Millimeter, page.PaperHeight * Millimeter);

    /// <summary>The objects with their bounds on the page in pixels; bands are stacked from the top margin.</summary>
    public static IEnumerable<(ReportComponentBase Obj, RectangleF Bounds)> Objects(ReportPage page)
    {
        var top = page.TopMargin * Millimeter;
        foreach (var band in page.Bands)
        {
            foreach (var obj in band.Objects)
            {
                yield return (obj, new RectangleF(page.LeftMargin * Millimeter + obj.Left, top + obj.Top, obj.Width, obj.Height));
            }

            top += band.Height;
        }
    }

    public static string? Text(ReportComponentBase obj) => obj switch
    {
        TextObject text => text.Text,
        BarcodeObject barcode => barcode.Text,
        _ => null
    };

    public static System.Drawing.Image? Picture(PictureObject picture) =>
        picture.ImageData is { } data ? System.Drawing.Image.FromStream(new MemoryStream(data)) :
        File.Exists(picture.ImageLocation) ? System.Drawing.Image.FromFile(picture.ImageLocation) : null;

    public static Bitmap Draw(ReportPage page, float dpi)
    {
        var size = Size(page);
        var bitmap = new Bitmap(Math.Max(1, (int)Math.Round(size.Width * dpi / 96)), Math.Max(1, (int)Math.Round(size.Height * dpi / 96)));
        // Drawn at 96 dpi and scaled, so font points and pixel positions keep their proportions.
        bitmap.SetResolution(96, 96);
        using (var g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            g.ScaleTransform(dpi / 96, dpi / 96);
            foreach (var (obj, bounds) in Objects(page)) Draw(g, obj, bounds);
        }

        bitmap.SetResolution(dpi, dpi);
        return bitmap;
    }

    private static void Draw(Graphics g, ReportComponentBase obj, RectangleF bounds)
    {
        using var pen = new Pen(obj.Border.Color);
        switch (obj)
        {
            case ShapeObject shape:
                using (var brush = new SolidBrush(shape.FillColor)) g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                break;
            case LineObject:
                g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
                break;
            case PictureObject picture:
                using (var image = Picture(picture))
                {
                    if (image != null) g.DrawImage(image, bounds);
                }

                break;
            case TextObject text:
                DrawText(g, text.Text, text.Font, text.Angle, bounds,
                    text.HorzAlign == HorzAlign.Justify ? StringAlignment.Near : (StringAlignment)text.HorzAlign, (StringAlignment)text.VertAlign);
                break;
            case BarcodeObject barcode:
                g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                using (var font = new Font("Arial", 8f)) DrawText(g, barcode.Text, font, 0, bounds, StringAlignment.Center, StringAlignment.Center);
                break;
        }
    }

    private static void DrawText(Graphics g, string text, Font font, int angle, RectangleF bounds, StringAlignment horz, StringAlignment vert)
    {
        var state = g.Save();
        g.TranslateTransform(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
        g.RotateTransform(angle);
        // At a quarter turn the text runs along the height of the bounds.
        var (width, height) = angle is 90 or 270 ? (bounds.Height, bounds.Width) : (bounds.Width, bounds.Height);
        using (var format = new StringFormat { Alignment = horz, LineAlignment = vert })
        {
            g.DrawString(text, font, Brushes.Black, new RectangleF(-width / 2, -height / 2, width, height), format);
        }

        g.Restore(state);
    }
}
