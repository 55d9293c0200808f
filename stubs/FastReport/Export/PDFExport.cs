// Stand-in for the report engine (FastReport): a plain PDF holding the texts of the prepared pages.
using System.Text;

namespace FastReport.Export.Pdf;

public class PDFExport : ExportBase
{
    public enum PdfStandard { None, PdfA_2a }

    public PdfStandard PdfCompliance { get; set; }

    internal override void Export(IReadOnlyList<ReportPage> pages, string fileName)
    {
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        void Add(string body)
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{offsets.Count} 0 obj\n{body}\nendobj\n");
        }

        Add("<< /Type /Catalog /Pages 2 0 R >>");
        Add($"<< /Type /Pages /Kids [{string.Join(" ", pages.Select((_, i) => $"{4 + 2 * i} 0 R"))}] /Count {pages.Count} >>");
        Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
        foreach (var page in pages)
        {
            // Pixels (96 dpi) to points (72 dpi), y from the bottom.
            var size = PageRenderer.Size(page);
            var content = new StringBuilder();
            foreach (var (obj, bounds) in PageRenderer.Objects(page))
            {
                if (PageRenderer.Text(obj) is not { Length: > 0 } text) continue;
                var fontSize = obj is TextObject textObject ? textObject.Font.SizeInPoints : 8f;
                var lines = text.Replace("\r", "").Split('\n');
                for (var i = 0; i < lines.Length; i++)
                {
                    var line = new string(lines[i].Select(c => c > 255 ? '?' : c).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
                    content.Append(FormattableString.Invariant(
                        $"BT /F1 {fontSize:0.##} Tf {bounds.X * 0.75f:0.##} {(size.Height - bounds.Y) * 0.75f - fontSize * 1.2f * (i + 1):0.##} Td ({line}) Tj ET\n"));
                }
            }

            Add(FormattableString.Invariant(
                $"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {size.Width * 0.75f:0.##} {size.Height * 0.75f:0.##}] /Resources << /Font << /F1 3 0 R >> >> /Contents {offsets.Count + 2} 0 R >>"));
            Add($"<< /Length {content.Length} >>\nstream\n{content}endstream");
        }

        var xref = pdf.Length;
        pdf.Append($"xref\n0 {offsets.Count + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets) pdf.Append($"{offset:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {offsets.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        // One byte per character (Latin-1), so the offsets above are byte offsets.
        File.WriteAllBytes(fileName, Encoding.GetEncoding(28591).GetBytes(pdf.ToString()));
    }
}
