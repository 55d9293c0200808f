/*
 * Bundles what one print job needs: its data source, primary key, optional layout, loaded data
 * table and hardware settings. Flags derived from the hardware settings decide whether the job
 * prints, exports or encodes. The data helpers read or write values in the first row of the table,
 * finding columns by their ColumnFunction, and DiscardDataChanges rolls such edits back.
 */
using System.Data;
using solreVex.Services.Layouts;
using solreVex.Shared;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;

namespace solreVex.Services.Print;

internal sealed class PrintJobMetadata
{
    public PrintJobMetadata(DataSource dataSource, PrimaryKey primaryKey, PrintLayoutDto? printLayout = null)
    {
        PrimaryKey = primaryKey;
        PrintLayout = printLayout;
        DataSource = dataSource;
        DataProvider = dataSource.DataConnection.Provider;
        // With an MsSql provider IsReadOnly is forced to false; other providers keep the flag they
        // had. The write goes onto the DataSource instance passed in.
        DataSource.IsReadOnly = DataProvider != DataProvider.MsSql && DataSource.IsReadOnly;
    }

    public bool IsExportJob => HardwareSettings?.Export.Active ?? false;
    public bool IsPrintJob => HardwareSettings?.Printer.Active ?? false;
    public string PrinterName => HardwareSettings?.Printer.PrinterName ?? "";
    /// <summary>
    /// True only when a layout and hardware settings are both present, the encoder is active and
    /// the layout has encoding; any missing part gives false.
    /// </summary>
    public bool ShouldEncode => 
        PrintLayout is not null && 
        HardwareSettings is not null && 
        HardwareSettings.Encoder.Active && 
        PrintLayout.HasEncoding;

    public PrimaryKey PrimaryKey { get; }
    public PrintLayoutDto? PrintLayout { get; }
    public DataSource DataSource { get; }
    public DataProvider DataProvider { get; }
    public DataTable DataTable { get; init; } = new();
    public bool SkipDelay { get; init; } = false;
    public bool CardInPrinter { get; set; } = false;
    public string TransponderSerialNumber { get; internal set; } = "";
    public HardwareConfiguration? HardwareSettings { get; set; }

    /// <summary>
    /// Writes value into row 0 of every column mapped to function. DateTime columns take the value
    /// unchanged; string columns take a DateTime formatted with the column's CustomFormat or the
    /// sortable "s" pattern (yyyy-MM-ddTHH:mm:ss), or a string as it is, and skip other value types
    /// without a message. A column of any other type stops the loop with a warning, leaving earlier
    /// columns already written; when no column matches, the result is still Ok.
    /// </summary>
    public Result UpdateDataField(ColumnFunction function, object value)
    {
        if (DataTable.Rows.Count < 1)
        {
            return Result.Error($"No data rows in PrintJob data!");
        }

        foreach (var column in DataSource.Columns.Where(p => p.Function == function))
        {
            var baseType = Nullable.GetUnderlyingType(column.ColumnType);
            if (column.ColumnType == typeof(DateTime) || baseType == typeof(DateTime))
            {
                DataTable.Rows[0][column.ColumnName] = value;
            }
            else if (column.ColumnType == typeof(string) || baseType == typeof(string))
            {
                if (value is DateTime dateTime)
                {
                    DataTable.Rows[0][column.ColumnName] = dateTime.ToString(column.CustomFormat?.Length > 0 ? column.CustomFormat : "s");
                }
                else if (value is string stringValue)
                {
                    DataTable.Rows[0][column.ColumnName] = stringValue;
                }
            }
            else
            {
                return Result.Warning($"The column '{column.ColumnName}' does not support values of type '{value.GetType()}'.");
            }
        }

        return Result.Ok($"Field {function} was updated!");
    }

    public Result TryGetFirstDataField<T>(ColumnFunction function, out T? value)
    {
        return TryGetFirstDataField(DataTable, DataSource, function, out value);
    }

    public static Result TryGetFirstDataField<T>(DataTable dataTable, DataSource dataSource, ColumnFunction function, out T? value)
    {
        value = default;
        if (dataTable.Rows.Count < 1)
        {
            return Result.Error("No data rows in PrintJob data!");
        }

        var columnDefinition = dataSource.Columns.FirstOrDefault(p => p.Function == function);
        if (columnDefinition is null) 
        {
            return Result.Error($"No column found with the function '{function}'!");
        }

        // Only row 0 is read, from the first column that carries the function.
        var fieldValue = dataTable.Rows[0][columnDefinition.ColumnName];
        if (fieldValue is DBNull)
        {
            // A database null gives Ok with value left at default, so callers have to check value
            // as well as the result.
            return Result.Ok("The field data returned a null value.");
        }

        // The pattern test needs the boxed type to match T; for example, an int field read with T
        // = long ends here as an error.
        if (fieldValue is not T targetValue)
        {
            return Result.Error($"The Column '{columnDefinition.ColumnName}' has an invalid data type '{fieldValue.GetType()}'.");
        }

        value = targetValue;
        return Result.Ok($"Found field {function}.");
    }

    public void DiscardDataChanges()
    {
        // RejectChanges reverts the table to its state at the last AcceptChanges, which undoes
        // edits made through UpdateDataField.
        DataTable.RejectChanges();
    }
}
