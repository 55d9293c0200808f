// Stand-in for the report engine (FastReport): a .NET format string applied to filled values.
namespace FastReport.Format;

public class CustomFormat
{
    public string Format { get; set; } = "G";
}
