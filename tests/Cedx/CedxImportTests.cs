/*
 * Imports a sample card layout through the plugin into a FastReport report and checks the page and
 * band geometry, which objects survive with their positions and properties, and the data sources
 * built from the named columns. A second test binds a row, prepares the report and finds the
 * formatted value in an exported PDF; a theory checks the exception type that each broken template
 * raises.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using FastReport;
using FastReport.Barcode;
using FastReport.CedxPlugin;
using FastReport.Data;
using Xunit;

namespace solreVex.Tests.Cedx;

public class CedxImportTests
{
    [Fact]
    public void ImportsCedxFile()
    {
        var report = new Report();
        new CedxImportPlugin().LoadReport(report, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Cedx", "card.cedx"));

        var page = Assert.Single(report.Pages);
        // Paper sizes are rounded, so only whole millimetres are compared; the card comes out
        // landscape at 86 × 54.
        Assert.Equal(("Page1", true, 86f, 54f, 0f), (page.Name, page.Landscape, (float)Math.Round(page.PaperWidth), (float)Math.Round(page.PaperHeight), page.TopMargin));
        var band = Assert.Single(page.Bands);
        // At FastReport's 3.78 units per millimetre the band matches the page: 86 × 3.78 ≈ 325 and
        // 54 × 3.78 ≈ 204.
        Assert.Equal((325f, 204f), (band.Width, band.Height));
        // "Outside" starts at the band's right edge and is dropped.
        Assert.Equal(["Name", "Side", "Photo", "Frame", "Rule", "Barcode2D1"], band.Objects.Select(o => o.Name));
        // Frame ends at 250 + 75 = 325 and Rule spans 0 to 325, so objects that end on the band's
        // right edge are kept.
        Assert.Equal([(10f, 20f, 150f, 25f), (300f, 10f, 20f, 120f), (0f, 50f, 80f, 120f), (250f, 150f, 75f, 40f), (0f, 0f, 325f, 20f), (200f, 120f, 60f, 60f)],
            band.Objects.Select(o => (o.Left, o.Top, o.Width, o.Height)));

        var name = (TextObject)band.Objects[0];
        // The bracketed column reference stays inside the text, and the date format is carried
        // over as a format string.
        Assert.Equal(("Born:[Persons.Born]", "dd.MM.yyyy", HorzAlign.Center, VertAlign.Bottom, "Arial", 7f),
            (name.Text, name.Format!.Format, name.HorzAlign, name.VertAlign, name.Font.OriginalFontName, name.Font.Size));
        var side = (TextObject)band.Objects[1];
        Assert.Equal(("VISITOR", 90, HorzAlign.Right, VertAlign.Top, null), (side.Text, side.Angle, side.HorzAlign, side.VertAlign, side.Format));
        // The image path becomes an expression: a quoted literal with doubled backslashes joined
        // to the column reference.
        Assert.Equal("\"C:\\\\img\\\\\" + [Photos.Photo]+ \".png\"", ((PictureObject)band.Objects[2]).ImageSourceExpression);
        var frame = (ShapeObject)band.Objects[3];
        Assert.Equal((ShapeKind.Rectangle, Color.Lime.ToArgb(), Color.Red.ToArgb()), (frame.Shape, frame.FillColor.ToArgb(), frame.Border.Color.ToArgb()));
        Assert.Equal(Color.Blue.ToArgb(), ((LineObject)band.Objects[4]).Border.Color.ToArgb());
        var qr = (BarcodeObject)band.Objects[5];
        // The 2D barcode is a QR code with no fixed text, no auto sizing and no visible caption.
        Assert.Equal((true, "", false, false), (qr.Barcode is BarcodeQR, qr.Text, qr.AutoSize, qr.ShowText));

        // Columns sharing a database name make one data source.
        Assert.Equal(["Persons:FirstName=System.String,Born=System.DateTime", "Photos:Photo=System.String"],
            report.Dictionary.DataSources.Cast<TableDataSource>().Select(s => s.Name + ":" + string.Join(",", s.Columns.Select(c => c.Name + "=" + c.DataType))));
    }

    [Fact]
    public void ImportedCardPreviewsItsRow()
    {
        var report = new Report();
        new CedxImportPlugin().LoadReport(report, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Cedx", "card.cedx"));
        var table = new System.Data.DataTable();
        table.Columns.Add("FirstName");
        table.Columns.Add("Born", typeof(DateTime));
        table.Rows.Add("Ann", new DateTime(1990, 2, 1));
        // the row the designer's data connection would give the source the card names
        ((TableDataSource)report.Dictionary.FindByName("Persons")!).Table = table;

        report.Prepare();
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
        report.Export(new FastReport.Export.Pdf.PDFExport(), file);

        // 01.02.1990 is 1 February 1990 written with the imported dd.MM.yyyy format.
        Assert.Contains("Born:01.02.1990", File.ReadAllText(file));
        File.Delete(file);
    }

    [Theory]
    [InlineData("", typeof(ArgumentOutOfRangeException))]
    [InlineData("<cedBarcode2D Symbology2D=\"Aztec\" />", typeof(ArgumentOutOfRangeException))]
    [InlineData("<cedImage Source=\"\" />", typeof(InvalidDataException))]
    public void RejectsBrokenCedx(string element, Type error)
    {
        // The empty case yields a bare cedTemplate with no layout at all.
        var layout = element == "" ? "" : $"<cedLayout><cedLayoutPage>{element}</cedLayoutPage></cedLayout>";
        var file = new MemoryStream(Encoding.UTF8.GetBytes($"<cedTemplate>{layout}</cedTemplate>"));

        // Record.Exception returns null when nothing is thrown, which then fails the type check.
        var ex = Record.Exception(() => new CedxImportPlugin().LoadReport(new Report(), file));

        // Element errors come out of the mapper's reflective dispatch.
        Assert.IsType(error, ex is TargetInvocationException ? ex.InnerException : ex);
    }
}
