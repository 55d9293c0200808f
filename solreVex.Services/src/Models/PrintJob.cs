using solreVex.Shared;
using solreVex.Shared.Models;
using FastReport;
using System.Data;

namespace solreVex.Services.Models;

/// <summary>
///     A print job request.
/// </summary>
public class PrintJob
{
    /// <summary>
    ///     Constructor.
    /// </summary>
    /// <param name="key">Primary key of the relevant entity.</param>
    public PrintJob(PrimaryKey key)
    {
        PrimaryKey = key;
    }

    /// <summary>
    ///     The primary key that will be printed.
    /// </summary>
    public PrimaryKey PrimaryKey { get; }

    /// <summary>
    ///     The name of the layout, that should be used for printing.
    /// </summary>
    public string LayoutName { get; set; } = "";

    /// <summary>
    ///     The name of the printer, that should be used for printing.
    /// </summary>
    public string PrinterName { get; set; } = "";

    /// <summary>
    ///     Determines, if cool-down time should be ignored.
    /// </summary>
    public bool SkipDelay { get; set; }

    /// <summary>
    ///     Name of the data source, that were used for the print-job creation.
    ///     useful for logging purpose only.
    /// </summary>
    public string DataSourceName { get; set; } = "";

    /// <summary>
    ///     A message describing the print-job progress.
    ///     Will be set to 'success' or a corresponding error message respectively after job execution if the print-job failed.
    /// </summary>
    public string Message { get; set; } = "";

    /// <summary>
    ///     Determines the final state of the job.
    /// </summary>
    public bool Success { get; set; }
}

/// <summary>
/// Print-job data carried through the queue: the resolved layout, the data source and the fetched
/// rows for the key being printed.
/// </summary>
internal sealed class PrintJobMetadata : PrintJob
{
    public PrintJobMetadata(PrimaryKey primaryKey) : base(primaryKey)
    {
    }

    public PrintLayoutDto? PrintLayout { get; set; }
    public DataSource? DataSource { get; set; }
    public DataTable DataTable { get; set; } = new();

    /// <summary>
    /// Writes into the first row only. A function with no matching column returns Ok, and nothing
    /// is written. A string column takes a DateTime or a string; any other value type is left
    /// unwritten and still returns Ok.
    /// </summary>
    public Result WriteToData(ColumnFunction function, object value)
    {
        if (DataTable.Rows.Count < 1)
        {
            return Result.Error("No data rows in PrintJob data!");
        }
        
        // check type matching with data source
        var column = DataSource.Columns.FirstOrDefault(p => p.Function == function);
        if (column is null)
        {
            return Result.Ok();
        }

        // GetUnderlyingType gives null for non-nullable types, so both the declared type and the
        // underlying type are checked to cover DateTime and DateTime?.
        var columnType = Nullable.GetUnderlyingType(column.ColumnType);
        if (column.ColumnType == typeof(DateTime) || columnType == typeof(DateTime))
        {
            DataTable.Rows[0][column.ColumnName] = value;
        }
        else if (column.ColumnType == typeof(string) || columnType == typeof(string))
        {
            if (value is DateTime time)
            {
                // Without a custom format, "s" gives the sortable form, e.g. 2024-03-05T14:07:09.
                DataTable.Rows[0][column.ColumnName] = time.ToString(column.CustomFormat?.Length > 0 ? column.CustomFormat : "s");
            }
            else if (value is string str)
            {
                DataTable.Rows[0][column.ColumnName] = str;
            }
        }
        else
        {
            // Only DateTime and string columns can be written; other column types give a warning
            // rather than an error.
            return Result.Warning($"The column '{column.ColumnName}' does not support values of type '{value.GetType()}'.");
        }
        
        return Result.Ok();
    }
}
