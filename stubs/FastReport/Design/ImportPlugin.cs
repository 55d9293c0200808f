// Stand-in for the report engine (FastReport): the designer's import plug-in base; the designer window is not rebuilt.
namespace FastReport.Design;

public class Designer;

public abstract class ImportPlugin
{
    protected ImportPlugin()
    {
    }

    protected ImportPlugin(Designer designer)
    {
        Designer = designer;
    }

    public Designer? Designer { get; }

    public string Filter { get; set; } = "";

    public virtual void LoadReport(Report report, string filename)
    {
        using var stream = File.OpenRead(filename);
        LoadReport(report, stream);
    }

    public abstract void LoadReport(Report report, Stream content);
}
