/*
 * Exports a FastReport report to a file whose folder and name come from an ExportConfiguration.
 * ExportReport resolves the folder and can create it, fills placeholders in the file name, and
 * checks the format against SupportedFormats. It then builds the matching FastReport exporter,
 * sets the file extension to the format and writes the file, returning a Shared.Result. A missing
 * folder or an unsupported format gives an error result; exceptions from directory creation or the
 * export itself are not caught here.
 */
using solreVex.Shared.Models;
using FastReport;
using FastReport.Export;
using FastReport.Export.Image;
using FastReport.Export.OoXML;
using FastReport.Export.Pdf;
using FastReport.Export.Svg;

namespace solreVex.Services.Print;

public static class ExportService
{
    /// <summary>
    /// Lower-case format keys that ExportReport checks before building an exporter; each has its
    /// own case in the switch except "pdf", which is served by the default branch.
    /// </summary>
    public static readonly string[] SupportedFormats =
    [
        "pdf",
        "jpg",
        "png",
        "docx",
        "svg"
    ];

    public static Shared.Result ExportReport(
        Report report,
        ExportConfiguration settings,
        string layoutName,
        object? primaryKey,
        bool createExportPath = true
    )
    {
        string fileName = settings.ExportFileName;
        // An empty or whitespace path falls back to the relative folder "export", resolved against
        // the working directory; environment variables such as %TEMP% are expanded first.
        string exportPath = Environment.ExpandEnvironmentVariables(string.IsNullOrWhiteSpace(settings.ExportPath) ? "export" : settings.ExportPath);

        if (!Directory.Exists(exportPath))
        {
            if (createExportPath)
            {
                Directory.CreateDirectory(exportPath);
            }
            else
            {
                return Shared.Result.Error("Export path '" + exportPath + "' could not be found.");
            }
        }

        // replace known variables with values
        if (fileName.Contains("%date%"))
        {
            fileName = fileName.Replace("%date%", DateTime.Now.ToString("yyyy-MM-dd"));
        }

        if (fileName.Contains("%time%"))
        {
            fileName = fileName.Replace("%time%", DateTime.Now.ToString("HHmmss"));
        }

        if (fileName.Contains("%layout%"))
        {
            fileName = fileName.Replace("%layout%", layoutName);
        }

        if (fileName.Contains("%key%"))
        {
            fileName = fileName.Replace("%key%", primaryKey?.ToString() ?? "null");
        }

        // Example: template "%layout%_%key%" with layout "Badge" and key 42 gives "Badge_42"; a
        // null key gives "Badge_null".
        exportPath = Path.Combine(exportPath, fileName);

        // Lower-casing lets a configured "PDF" or "Png" match the lower-case keys.
        string exportType = settings.ExportType.ToLowerInvariant();
        if (!SupportedFormats.Contains(exportType))
        {
            return Shared.Result.Error("The export type '" + exportType + "' is not supported.");
        }

        ExportBase export = exportType switch
        {
            "png" => new ImageExport()
            {
                ImageFormat = ImageExportFormat.Png,
                PageNumbers = "",
                Resolution = 300
            },
            "jpg" => new ImageExport()
            {
                ImageFormat = ImageExportFormat.Jpeg,
                PageNumbers = "",
                JpegQuality = 95,
                Resolution = 300,
            },
            "docx" => new Word2007Export()
            {
                PageNumbers = ""
            },
            "svg" => new SVGExport()
            {
                EmbedPictures = true,
                ImageFormat = SVGImageFormat.Jpeg,
                PageNumbers = ""
            },
            _ => new PDFExport()
            {
                PageNumbers = "",
                PdfCompliance = PDFExport.PdfStandard.PdfA_2a
            }
        };

        // The format key replaces whatever follows the last dot of the name, so "Badge_42" and
        // "Badge_42.txt" both become "Badge_42.pdf" for a pdf export.
        exportPath = Path.ChangeExtension(exportPath, exportType);

        report.Export(export, exportPath);
        return Shared.Result.Ok("Export to '" + exportPath + "' was successful.");
    }
}
