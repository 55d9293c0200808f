// Stand-in for the report engine (FastReport): base of the exports; each writes exactly the given file.
namespace FastReport.Export;

public abstract class ExportBase
{
    public string PageNumbers { get; set; } = "";

    public bool ShowProgress { get; set; } = true;

    internal abstract void Export(IReadOnlyList<ReportPage> pages, string fileName);
}
