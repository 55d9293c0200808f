// Stand-in for the report engine (FastReport): the report with its pages, dictionary, own file form,
// data filling (Prepare), export and printing to files.
using System.Data;
using System.Xml.Linq;
using FastReport.Data;
using FastReport.Export;
using FastReport.Export.Pdf;

namespace FastReport;

public partial class Report
{
    /// <summary>Folder that Print() writes to (one PDF per printer name); "print" in the working directory if unset.</summary>
    public const string PrintFolderVariable = "REPORT_PRINT_FOLDER";

    public List<ReportPage> Pages { get; } = new();

    public Dictionary Dictionary { get; private set; } = new();

    public ReportInfo ReportInfo { get; private set; } = new();

    public PrintSettings PrintSettings { get; } = new();

    [System.Xml.Serialization.XmlIgnore]
    public string FileName { get; set; } = "";

    /// <summary>The pages filled by the last Prepare, one set per data row.</summary>
    [System.Xml.Serialization.XmlIgnore]
    internal List<ReportPage> PreparedPages { get; } = new();

    public IEnumerable<object> AllObjects
    {
        get
        {
            foreach (var page in Pages)
            {
                yield return page;
                foreach (var band in page.Bands)
                {
                    yield return band;
                    foreach (var obj in band.Objects) yield return obj;
                }
            }
        }
    }

    public void SetName(string name) => ReportInfo.Name = name;

    public void Save(Stream stream) => ReportFile.Write(this).Save(stream);

    public void Save(string fileName) => ReportFile.Write(this).Save(fileName);

    /// <summary>Saves the report with the rows of its registered tables replaced by random values of the same kind.</summary>
    public void SaveWithRandomData(string fileName)
    {
        var root = ReportFile.Write(this);
        var random = new Random();
        var elements = root.Element("Dictionary")!.Element("Dictionary")!.Element("DataSources")!.Elements();
        foreach (var (source, element) in Dictionary.DataSources.Zip(elements, (s, e) => (s, e)))
        {
            if (source is not TableDataSource { Table: { } table }) continue;
            element.Add(new XElement("Data", table.Rows.Cast<DataRow>().Select(row => new XElement("Row",
                table.Columns.Cast<DataColumn>().Select(c => new XAttribute(System.Xml.XmlConvert.EncodeName(c.ColumnName), RandomValue(row[c], random)))))));
        }

        root.Save(fileName);
    }

    private static string RandomValue(object value, Random random) => value switch
    {
        string s => new string(s.Select(_ => (char)('a' + random.Next(26))).ToArray()),
        DateTime d => d.AddDays(random.Next(-3650, 3650)).ToString("o"),
        bool => (random.Next(2) == 1).ToString(),
        IConvertible c when c.GetTypeCode() is >= TypeCode.SByte and <= TypeCode.Decimal => random.Next(1000).ToString(),
        _ => ""
    };

    /// <summary>Loads a report file into this report; as an edit of this report it moves ReportInfo.Modified forward.</summary>
    public void Load(string fileName)
    {
        using (var stream = File.OpenRead(fileName)) Load(stream);
        FileName = fileName;
        ReportInfo.Modified = DateTime.Now;
    }

    private void Load(Stream stream)
    {
        var root = XDocument.Load(stream).Root!;
        if (root.Name != nameof(Report)) throw new InvalidDataException("The file is not a report.");
        ReportFile.Read(this, root);
    }

    public static Report FromFile(string fileName)
    {
        var report = new Report();
        using (var stream = File.OpenRead(fileName)) report.Load(stream);
        report.FileName = fileName;
        return report;
    }

    public static Report FromStream(Stream stream)
    {
        var report = new Report();
        report.Load(stream);
        return report;
    }

    public void RegisterData(DataTable data, string name)
    {
        Dictionary.DataSources.RemoveAll(s => s.Name == name);
        var source = new TableDataSource { Name = name, Alias = name, Table = data };
        foreach (DataColumn column in data.Columns)
        {
            source.Columns.Add(new Column { Name = column.ColumnName, Alias = column.ColumnName, DataType = column.DataType });
        }

        Dictionary.DataSources.Add(source);
    }

    public DataSourceBase? GetDataSource(string alias) =>
        Dictionary.DataSources.FirstOrDefault(s => s.Alias == alias) ?? Dictionary.FindByName(alias);

    /// <summary>Fills the pages from the data: one set of pages per row of the first registered table (one set without data).</summary>
    public void Prepare()
    {
        PreparedPages.Clear();
        var rows = Dictionary.DataSources.OfType<TableDataSource>().FirstOrDefault(s => s.Table != null)?.Table!.Rows.Count ?? 0;
        for (var row = 0; row < Math.Max(rows, 1); row++)
        {
            foreach (var page in Pages)
            {
                var prepared = (ReportPage)ReportFile.Read(ReportFile.Write(page));
                foreach (var obj in prepared.Bands.SelectMany(b => b.Objects)) Expressions.Fill(this, obj, row);
                PreparedPages.Add(prepared);
            }
        }
    }

    public Task PrepareAsync(CancellationToken ct = default) => Task.Run(Prepare, ct);

    public void Export(ExportBase export, string fileName)
    {
        if (PreparedPages.Count == 0) throw new InvalidOperationException("The report is not prepared.");
        export.Export(PreparedPages, fileName);
    }

    /// <summary>Writes the prepared pages as a PDF named after the printer into the folder of <see cref="PrintFolderVariable"/>.</summary>
    public void Print()
    {
        var folder = Environment.GetEnvironmentVariable(PrintFolderVariable) is { Length: > 0 } f ? f : "print";
        Directory.CreateDirectory(folder);
        var name = string.IsNullOrEmpty(PrintSettings.Printer) ? "Default" : PrintSettings.Printer;
        name = Path.GetInvalidFileNameChars().Append('\\').Aggregate(name, (n, c) => n.Replace(c, '_'));
        Export(new PDFExport(), Path.Combine(folder, name + ".pdf"));
    }
}

public class ReportInfo
{
    public string Name { get; set; } = "";

    public DateTime Modified { get; set; } = DateTime.Now;
}

public class PrintSettings
{
    public string Printer { get; set; } = "";

    public bool ShowDialog { get; set; } = true;
}

public static class Config
{
    public sealed class ReportSettings : Utils.Config.ReportSettings;
}
