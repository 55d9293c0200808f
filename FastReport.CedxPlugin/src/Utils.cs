/*
 * Helpers that decode the layout's text conventions: "#n;" character escapes and "{cedMapping
 * key=value, ...}" markers, which become FastReport bracket expressions such as "[Orders.Total]".
 * Mapper uses the escape, parsing, expression and image-format helpers, and SanitizeText chains
 * the first three for barcode text. GetImageFormat also drives ExportImage, which writes the
 * base64 images of a template to files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GardaRio.Layout.Models;
using GardaRio.Layout.Models.Element;
using Image = GardaRio.Layout.Models.Element.Image;

namespace FastReport.CedxPlugin;

internal static class Utils
{
    /// <summary>
    /// Unmapped text is returned with escapes decoded; a marker is reduced to its bracket
    /// expression.
    /// </summary>
    public static string SanitizeText(string text)
    {
        text = ReplaceAsciiEscapedChars(text);
        if (!text.StartsWith("{cedMapping", StringComparison.InvariantCulture))
        {
            return text;
        }

        var dict = ParseCedMappingText(text);

        return BuildExpression(dict);
    }

    /// <summary>
    /// Each "#n;" becomes the character with code n, e.g. "#65;" becomes "A". A number too large
    /// for int makes int.Parse throw.
    /// </summary>
    public static string ReplaceAsciiEscapedChars(string text)
    {
        return Regex.Replace(
            text, @"#(\d+);", match => ((char)(int.Parse(match.Groups[1].Value))).ToString());

    }

    /// <summary>
    /// Example: "{cedMapping DatabaseName=Main.Orders, ColumnName=Total}" gives DatabaseName =
    /// "Main.Orders" and ColumnName = "Total". Text without the marker yields an empty dictionary.
    /// </summary>
    public static Dictionary<string, string> ParseCedMappingText(string text)
    {
        var dict = new Dictionary<string, string>();
        if (!text.StartsWith("{cedMapping"))
        {
            return dict;
        }

        text = text.Replace("{cedMapping", string.Empty, StringComparison.InvariantCulture);
        // Every closing brace is removed, including any inside values.
        text = text.Replace("}", string.Empty, StringComparison.InvariantCulture);
        text = text.Trim();

        text = ReplaceAsciiEscapedChars(text);

        var keyPairs = text.Split(',', StringSplitOptions.RemoveEmptyEntries);
        foreach (var keyValue in keyPairs)
        {
            var split = keyValue.Split('=');
            // Pairs that do not split into exactly two parts, such as a value containing '=', are
            // dropped. A repeated key keeps its last value.
            if (split.Length == 2)
            {
                dict[split[0].Trim()] = split[1].Trim();
            }
        }

        return dict;
    }

    public static string SanitizeDatabaseName(string database)
    {
        // Keeps the text after the first dot: "Main.Orders" gives "Orders". With no dot, IndexOf
        // returns -1, start becomes 0, and the whole name is kept.
        var start = database.IndexOf('.') + 1;
        start = start < 0 ? 0 : start;
        return database.Substring(start, database.Length - start);
    }

    /// <summary>
    /// Concatenates Prefix, "[", the shortened database name plus ".", and ColumnName, then "]".
    /// Prefix "Total: " with Main.Orders and Sum gives "Total: [Orders.Sum]". Suffix is not used,
    /// and an empty dictionary gives "[]".
    /// </summary>
    public static string BuildExpression(Dictionary<string, string> dict)
    {
        var expression = "";
        if (dict.TryGetValue("Prefix", out var prefx))
        {
            expression += prefx;
        }

        expression += "[";
        if (dict.TryGetValue("DatabaseName", out var dbName))
        {
            expression += SanitizeDatabaseName(dbName) + ".";
        }

        if (dict.TryGetValue("ColumnName", out var clmName))
        {
            expression += clmName;
        }

        return expression + "]";
    }

    /// <summary>
    /// Writes each page's background image and every element whose type is exactly Image to
    /// outputDir. Files are named from the layout, page and element display names.
    /// </summary>
    private static void ExportEmbeddedImages(GardaRio.Layout.Models.Template template, string outputDir)
    {
        foreach (var layout in template.Layouts)
        {
            foreach (var page in layout.Pages)
            {
                var bg = page.Background?.VisualBrush?.VisualBrushVisual?.Image;
                if (bg is not null)
                {
                    var fileName = Path.Combine(outputDir, layout.DisplayName + "_" + page.DisplayName + "_background.png");
                    ExportImage(bg, fileName);
                }
                foreach (var element in page.Elements.Where(p => p.GetType() == typeof(Image)))
                {
                    var fileName = Path.Combine(outputDir, layout.DisplayName + "_" + page.DisplayName + "_" + element.DisplayName + ".png");
                    ExportImage((Image)element, fileName);
                }
            }
        }
    }

    private static void ExportImage(Image image, string fileName)
    {
        try
        {
            var formatType = GetImageFormat(image.Source);
            if (!formatType.isBase64)
            {
                return;
            }
            // The ".png" in the given name is replaced by the detected format in lower case, e.g.
            // "jpeg".
            using var file1 = new FileStream(Path.ChangeExtension(fileName, formatType.format.ToLower()), FileMode.Create, FileAccess.Write);
            file1.Write(Convert.FromBase64String(image.Source));
        }
        catch
        {
            // ignored
        }
    }

    public static (bool isBase64, string format) GetImageFormat(string source)
    {
        // assuming that source is either an embedded resource containing image in base64 encoding
        // or a path to a local file
        if (source.StartsWith("IVBOR", StringComparison.InvariantCultureIgnoreCase))
        {
            return (true, "Png");
        }

        if (source.EndsWith(".png"))
        {
            return (false, "Png");
        }

        if (source.StartsWith("/9J/", StringComparison.InvariantCultureIgnoreCase))
        {
            return (true, "Jpeg");
        }

        if (source.EndsWith(".jpg") || source.EndsWith(".jpeg"))
        {
            return (false, "Jpeg");
        }

        if (source.StartsWith("Qk", StringComparison.InvariantCultureIgnoreCase))
        {
            return (true, "Bmp");
        }

        if (source.EndsWith(".bmp"))
        {
            return (false, "Bmp");
        }

        throw new InvalidDataException("Unsupported image format!");
    }
}
