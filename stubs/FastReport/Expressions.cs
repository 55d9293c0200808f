// Stand-in for the report engine (FastReport): fills [Source.Column] expressions from the registered data.
using System.Globalization;
using System.Text.RegularExpressions;
using FastReport.Barcode;
using FastReport.Data;
using FastReport.Format;

namespace FastReport;

internal static class Expressions
{
    private static readonly Regex Field = new(@"\[([^\[\]]+)\]");

    /// <summary>A quoted literal or a [Source.Column] expression of a "+" joined picture expression.</summary>
    private static readonly Regex Term = new(@"""((?:\\.|[^""\\])*)""|\[([^\[\]]+)\]");

    public static void Fill(Report report, ReportComponentBase obj, int row)
    {
        switch (obj)
        {
            case TextObject text:
                text.Text = FillText(report, text.Text, row, text.Format);
                break;
            case BarcodeObject barcode:
                barcode.Text = barcode.DataColumn != ""
                    ? Format(Value(report, barcode.DataColumn, row), null)
                    : FillText(report, barcode.Text, row, null);
                break;
            case PictureObject { ImageSourceExpression: not "" } picture:
                var terms = Term.Matches(picture.ImageSourceExpression).Cast<Match>()
                    .Select(m => m.Groups[1].Success ? Regex.Unescape(m.Groups[1].Value) : Value(report, m.Groups[2].Value, row)).ToList();
                if (terms is [byte[] data]) picture.SetImageData(data);
                else picture.ImageLocation = string.Concat(terms.Select(t => Format(t, null)));
                break;
        }
    }

    private static string FillText(Report report, string text, int row, CustomFormat? format) =>
        Field.Replace(text, m => Format(Value(report, m.Groups[1].Value, row), format));

    /// <summary>The value of "Source.Column" (by name or alias; "Column" alone uses the first source) in the given row.</summary>
    private static object? Value(Report report, string expression, int row)
    {
        var dot = expression.IndexOf('.');
        var sources = report.Dictionary.DataSources;
        var source = dot < 0 ? sources.FirstOrDefault() : sources.FirstOrDefault(s => s.Name == expression[..dot] || s.Alias == expression[..dot]);
        var name = expression[(dot + 1)..];
        var column = source?.Columns.FirstOrDefault(c => c.Name == name || c.Alias == name);
        return source is TableDataSource { Table: { } table } && column != null && row < table.Rows.Count ? table.Rows[row][column.Name] : null;
    }

    private static string Format(object? value, CustomFormat? format) => value switch
    {
        null or DBNull => "",
        IFormattable formattable when format != null => formattable.ToString(format.Format, CultureInfo.CurrentCulture),
        _ => value.ToString() ?? ""
    };
}
