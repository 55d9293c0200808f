/*
 * Converts layout page elements into FastReport report components. The public Map takes a base
 * PageElement and uses reflection to pick the private Map overload whose parameter type equals the
 * element's runtime type, so a new overload is found without touching the dispatcher. The text,
 * image and barcode mappers share Utils to decode "#n;" escapes and to turn "{cedMapping ...}"
 * strings into FastReport data expressions. Name, size and position are copied from each element,
 * and colour strings go through one shared ColorConverter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GardaRio.Layout.Models.Element;
using FastReport.Barcode;
using Border = FastReport.Border;
using Font = System.Drawing.Font;
using Image = GardaRio.Layout.Models.Element.Image;
using Line = GardaRio.Layout.Models.Element.Line;
using Rectangle = GardaRio.Layout.Models.Element.Rectangle;
using Type = System.Type;

namespace FastReport.CedxPlugin.Mapping;

internal static class Mapper
{
    /// <summary>
    /// Shared by the Rectangle and Line mappers to turn colour strings into System.Drawing.Color
    /// values.
    /// </summary>
    private static readonly ColorConverter ColorConverter = new();

    private static readonly Type Type = typeof(Mapper);

    public static ReportComponentBase Map(PageElement element)
    {
        // NonPublic leaves this public method out of the search. ExactBinding requires the
        // parameter type to equal the runtime type exactly, so an element whose type merely
        // derives from TextBlock finds no overload and reaches the exception below.
        var methodInfo =
            Type.GetMethod(nameof(Map), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.ExactBinding,
                types: new[] { element.GetType() });
        if (methodInfo == null)
        {
            throw new InvalidOperationException($"The element of type '{element.GetType()}' cannot be translated.");
        }

        // Because the overload runs through Invoke, its exceptions (an unsupported barcode
        // symbology, an unsupported image format) reach the caller wrapped in a
        // TargetInvocationException.
        return methodInfo.Invoke(null, new object[] { element }) as ReportComponentBase ??
               throw new InvalidOperationException($"The element of type '{element.GetType()}' cannot be translated.");
    }

    private static TextObject Map(TextBlock element)
    {
        // Scales the size by three quarters and rounds to the nearest half point: 12 gives 18 / 2
        // = 9, and 11 gives 16.5, rounded away from zero to 17, then 8.5.
        var fontSize = (float)Math.Round(element.FontSize * 1.5, MidpointRounding.AwayFromZero) / 2;
        
        var text = Utils.ReplaceAsciiEscapedChars(element.Text);
        // Returns an empty dictionary unless the text is a cedMapping marker, so the Format lookup
        // below only fires for mapped text.
        var dict = Utils.ParseCedMappingText(text);
        var fastReportTextObject = new TextObject
        {
            Name = element.DisplayName,
            Width = (float)element.Width,
            Height = (float)element.Height,
            Left = (float)element.Left,
            Top = (float)element.Top,
            Text = text,
            Font = new Font(element.FontFamily, fontSize),
            Angle = element.RenderTransform?.RotateTransform?.Angle ?? 0
        };

        var textObject = fastReportTextObject;
        // For example, "{cedMapping DatabaseName=Main.Orders, ColumnName=Total}" becomes
        // "[Orders.Total]"; plain text is kept as is.
        if (text.StartsWith("{cedMapping"))
        {
            textObject.Text = Utils.BuildExpression(dict);
        }

        // At a quarter or three-quarter turn the box is laid out before rotation, so width and
        // height are swapped to keep the rotated footprint equal to the element's.
        if (textObject.Angle is 90 or 270)
        {
            textObject.Width = (float)element.Height;
            textObject.Height = (float)element.Width;
        }

        // An empty or blank HorizontalAlignment falls back to TextAlignment.
        var align = element.HorizontalAlignment;
        if (string.IsNullOrWhiteSpace(align))
        {
            align = element.TextAlignment;
        }

        // Enum.TryParse here is case-sensitive, and a value it cannot parse (including null)
        // leaves the TextObject's default alignment in place.
        textObject.HorzAlign = Enum.TryParse(align, out HorzAlign halign)
            ? halign
            : textObject.HorzAlign;

        textObject.VertAlign = Enum.TryParse(element.VerticalAlignment, out VertAlign valign)
            ? valign
            : textObject.VertAlign;

        if (dict.TryGetValue("Format", out var format))
        {
            // The mapping's Format value is applied as a custom format string.
            textObject.Format = new FastReport.Format.CustomFormat { Format = format };
        }

        return textObject;
    }

    private static PictureObject Map(Image element)
    {
        var res = new PictureObject
        {
            Name = element.DisplayName,
            Width = (float)element.Width,
            Height = (float)element.Height,
            Left = (float)element.Left,
            Top = (float)element.Top
        };

        var pictureObject = res;
        // A mapped source becomes an expression that FastReport evaluates per row to locate the
        // image, instead of fixed image data.
        if (element.Source.StartsWith("{cedMapping"))
        {
            var dict = Utils.ParseCedMappingText(Utils.ReplaceAsciiEscapedChars(element.Source));
            // An empty marker yields a picture with no image source.
            if (dict.Count == 0)
            {
                return pictureObject;
            }

            var columnName = dict.GetValueOrDefault("ColumnName", "");
            var databaseName = Utils.SanitizeDatabaseName(dict.GetValueOrDefault("DatabaseName", ""));
            var prefix = dict.GetValueOrDefault("Prefix", "");
            var suffix = dict.GetValueOrDefault("Suffix", "");
            // Example: Prefix "img/", DatabaseName "Main.Photos", ColumnName "File", Suffix ".png"
            // gives "\"img/\" + [Photos.File]+ \".png\"".
            var source = "";
            if (prefix != "")
            {
                source = ToStringLiteral(prefix) + " + ";
            }

            source += $"[{databaseName}.{columnName}]";
            if (suffix != "")
            {
                source += "+ " + ToStringLiteral(suffix);
            }

            pictureObject.ImageSourceExpression = source;

            return pictureObject;
        }

        // GetImageFormat throws for a source that is neither recognised base64 nor a path ending
        // in a known extension.
        if (Utils.GetImageFormat(element.Source).isBase64)
        {
            var imageData = Convert.FromBase64String(element.Source);
            pictureObject.SetImageData(imageData);
            // The decoded image belongs to the picture object, which disposes it.
            pictureObject.ShouldDisposeImage = true;
        }
        else
        {
            // Non-base64 sources are treated as file paths and loaded by FastReport.
            pictureObject.ImageLocation = element.Source;
        }

        return pictureObject;
    }

    /// <summary>
    /// Builds a double-quoted literal for a FastReport expression. Backslashes are escaped first so
    /// the backslashes added for quotes and line breaks are not doubled: a"b becomes "a\"b".
    /// </summary>
    private static string ToStringLiteral(string value)
    {
        return "\"" + value
            .Replace("\\", "\\\\")
            .Replace("\"", "\\\"")
            .Replace("\r", "\\r")
            .Replace("\n", "\\n") + "\"";
    }

    private static ShapeObject Map(Rectangle element)
    {
        // When conversion yields no Color, the border falls back to black and the fill to brown.
        var res = new ShapeObject
        {
            Name = element.DisplayName,
            Width = (float)element.Width,
            Height = (float)element.Height,
            Left = (float)element.Left,
            Top = (float)element.Top,
            Border = new Border
                { Color = ColorConverter.ConvertFromString(element.BorderBrush) as System.Drawing.Color? ?? System.Drawing.Color.Black },
            Shape = ShapeKind.Rectangle,
            FillColor = ColorConverter.ConvertFromString(element.Background) as System.Drawing.Color? ?? System.Drawing.Color.Brown
        };

        return res;
    }

    private static LineObject Map(Line element)
    {
        // Only the border colour is taken from the element; the line's extent comes from Width and
        // Height.
        var res = new LineObject()
        {
            Name = element.DisplayName,
            Width = (float)element.Width,
            Height = (float)element.Height,
            Left = (float)element.Left,
            Top = (float)element.Top,
            Border = new Border
                { Color = ColorConverter.ConvertFromString(element.BorderBrush) as System.Drawing.Color? ?? System.Drawing.Color.Black }
        };

        return res;
    }

    private static BarcodeObject Map(GardaRio.Layout.Models.Element.Barcode element)
    {
        // Text and size come from the layout: AutoSize and ShowText are off. An empty symbology is
        // mapped as Code39, and any other unlisted value throws.
        var res = new BarcodeObject
        {
            Name = element.DisplayName,
            Width = (float)element.Width,
            Height = (float)element.Height,
            Left = (float)element.Left,
            Top = (float)element.Top,
            AutoSize = false,
            ShowText = false,
            Text = Utils.SanitizeText(element.Text),
            Barcode = element.Symbology switch
            {
                "" or "Code39" => new Barcode39(),
                "Code128" => new Barcode128(),
                "Code93" => new Barcode93(),
                _ => throw new ArgumentOutOfRangeException(nameof(element),
                    "Unsupported symbology '" + element.Symbology + "'.")
            }
        };
        return res;
    }

    private static BarcodeObject Map(GardaRio.Layout.Models.Element.Barcode2D element)
    {
        // "2DBarcode" in the display name is rewritten, e.g. "2DBarcode1" becomes "Barcode2D1".
        // Only QRCode and DataMatrix are accepted.
        var res = new BarcodeObject
        {
            Name = element.DisplayName.Replace("2DBarcode", "Barcode2D"),
            Width = (float)element.Width,
            Height = (float)element.Height,
            Left = (float)element.Left,
            Top = (float)element.Top,
            AutoSize = false,
            ShowText = false,
            Text = Utils.SanitizeText(element.Text),
            Barcode = element.Symbology2d switch
            {
                "QRCode" => new BarcodeQR(),
                "DataMatrix" => new BarcodeDatamatrix(),
                _ => throw new ArgumentOutOfRangeException(nameof(element),
                    "Unsupported symbology '" + element.Symbology2d + "'.")
            }
        };
        return res;
    }
}
