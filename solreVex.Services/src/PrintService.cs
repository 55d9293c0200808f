/*
 * Runs one print job from start to finish. It resolves the layout and data source, loads the one
 * record matching the primary key, and renders a FastReport layout. The report is then sent to a
 * printer or exported as PDF, and changed columns are written back to the production table. Each
 * instance owns a system database context and serves a single job created by the static
 * PrintLayout entry point. Every step logs through PrintLogger and returns false on failure, which
 * stops the chain.
 */
using System.Text.RegularExpressions;
using FastReport.Export.Pdf;
using solreVex.ExternalFunctions;
using solreVex.ProductionData;
using solreVex.Services.Models;
using solreVex.Shared;
using solreVex.Shared.Models;
using solreVex.SystemData;
using libCardPrinter;
using libCardPrinter.Enums;

namespace solreVex.Services;

public class PrintService : IDisposable, IAsyncDisposable
{
    private readonly SystemDbContext _context;
    private readonly ExternalFunctionService _funcService;
    private readonly PrintLogger _logger;
    private readonly PrintJobMetadata _metadata;

    private PrintService(PrintJobMetadata metadata)
    {
        _metadata = metadata;
        _logger = new PrintLogger(metadata);
        _context = SystemDbContextFactory.Build();
        _funcService = new ExternalFunctionService();
    }

    public static bool PrintLayout(PrintJob job)
    {
        return PrintLayout(job.PrimaryKey, job.PrinterName, job.LayoutName, job.DataSourceName, job.SkipDelay);
    }

    public static bool PrintLayout(
        PrimaryKey primaryKey, string printerName = "", string layoutName = "",
        string dataSourceName = "", bool skipDelay = false
    )
    {
        var metadata = new PrintJobMetadata(primaryKey);
        metadata.PrinterName = printerName;
        metadata.LayoutName = layoutName;
        metadata.DataSourceName = dataSourceName;
        metadata.SkipDelay = skipDelay;

        // The using declaration disposes the system context when the job returns, whether it
        // succeeded or failed.
        using var svc = new PrintService(metadata);
        return svc.InternalStartPrintJob();
    }

    private bool InternalStartPrintJob()
    {
        // At least one of the two names is required; with only a data source name, the layout name
        // is read from the record itself.
        if (_metadata.LayoutName == "" && _metadata.DataSourceName == "")
        {
            _logger.Error("No PrintLayout and DataSource supplied for print job.");
            return false;
        }

        using var prodContext = SystemDbContextFactory.Build();

        // For data-sources without layout, we are using the layout column
        if (_metadata.LayoutName == "")
        {
            _metadata.DataSource = _context.GetDataSource(_metadata.DataSourceName);
            if (_metadata.DataSource == null)
            {
                _logger.Error("The DataSource with the name '" + _metadata.DataSourceName + "' was not found.");
                return false;
            }

            // The name is taken from the loaded data source, so later logs and the report data
            // connection use the stored name rather than the caller's input.
            _metadata.DataSourceName = _metadata.DataSource.Name;

            // The record has to be loaded here first because the layout name comes from one of its
            // columns.
            if (!BuildDataSet(_metadata))
                return false;

            if (!GetLayoutName(_metadata))
                return false;
        }

        var layoutSvc = new LayoutService(_context);
        var layout = layoutSvc.GetLayout(_metadata.LayoutName);
        if (layout == null)
        {
            _logger.Error("The print layout with the name '{0}' could not be loaded.", _metadata.LayoutName);
            return false;
        }

        _metadata.PrintLayout = layout;

        // Check if the layout is configured with the data-source
        if (_metadata.DataSource != null && layout.DataSourceId != _metadata.DataSource.Id)
        {
            _logger.Error(
                "The layout '{0}' is not compatible with the DataSource '{1}'.",
                layout.Name, _metadata.DataSource.Name);
            return false;
        }

        // Update the data-source to the one saved in the layout
        _metadata.DataSource = _metadata.PrintLayout.DataSource;
        _metadata.DataSourceName = _metadata.DataSource.Name;
        // In the data-source-only path this loads the record a second time from the same source,
        // since the compatibility check above required matching ids.
        if (!BuildDataSet(_metadata))
            return false;

        if (!Print(_metadata))
            return false;

        if (!_metadata.DataSource.IsReadOnly)
        {
            // GetChanges returns null when no row of the loaded table was modified, so nothing is
            // written back; read-only data sources are never updated.
            var dataTable = _metadata.DataTable.GetChanges();
            if (dataTable != null)
            {
                using var svc = new MsSqlProdDbContext(_metadata.DataSource);
                svc.UpdateQuery(dataTable);
            }
        }

        return true;
    }

    private bool BuildDataSet(PrintJobMetadata metadata)
    {
        var dataSource = metadata.DataSource;
        using var context = new MsSqlProdDbContext(dataSource);
        // With Take = 1 at most one record matching the primary-key filter is loaded, and later
        // steps read Rows[0].
        var tableDef = new TableAccessDefinition(dataSource) {
            Take = 1,
            Skip = 0,
        };
        // Null means the primary key's column is not among the data source's columns.
        var key = metadata.PrimaryKey.BuildFilterCondition(dataSource.Columns);
        if (key == null)
        {
            _logger.Error("Column {0} not found", metadata.PrimaryKey.Name);
            return false;
        }

        tableDef.FilterConditions.Add(key);

        metadata.DataTable = context.SelectQuery(tableDef);
        if (metadata.DataTable.Rows.Count == 0)
        {
            _logger.Error("No record found for the primary key '{0}'.", metadata.PrimaryKey.Value);
            return false;
        }

        foreach (var col in dataSource.Columns)
        {
            // no need to warn about ignored columns,
            // which are not buffered and thus missing
            if (col is { Ignore: true, IsPrimaryKey: false }) continue;
            // A missing column only produces a warning, and the job continues with the columns
            // that were returned.
            if (metadata.DataTable.Columns[col.ColumnName] == null)
                _logger.Warning("Missing column '{0}' in table '{1}'", col.ColumnName, dataSource.TableName);
        }

        return true;
    }

    private bool GetLayoutName(PrintJobMetadata metadata)
    {
        // Only the first column marked with the PrintLayout function is used.
        var layoutCol = metadata.DataSource.Columns
            .FirstOrDefault(p => p.Function == ColumnFunction.PrintLayout);

        if (layoutCol == null)
        {
            _logger.Error("The DataSource '" + metadata.DataSourceName + "' has no layout column.");
            return false;
        }

        // A database NULL arrives as DBNull.Value rather than null, so it is reported by the
        // data-type branch below.
        var value = metadata.DataTable.Rows[0][layoutCol.ColumnName];
        if (value == null)
        {
            _logger.Error("Could not get the value from the column '" + layoutCol.ColumnName + "'.");
            return false;
        }

        if (value is not string str)
        {
            var type = value.GetType();
            _logger.Error(
                $"The Column '{layoutCol.ColumnName}' has an invalid data type '{type}'.");
            return false;
        }

        metadata.LayoutName = str;

        return true;
    }

    private bool Print(PrintJobMetadata metadata)
    {
        // Any exception thrown in the pipeline is caught here and logged with its type name, which
        // turns it into a false result.
        try
        {
            if (RunPrintPipeline(metadata))
            {
                _logger.Information("Print finished");
            }
            else
            {
                _logger.Error("Print failed");
                return false;
            }
        }
        catch (Exception e)
        {
            _logger.Error(e.GetType() + ": " + e.Message);
            return false;
        }

        return true;
    }

    private bool RunExternalFunctions(PrintJobMetadata metadata, Target target)
    {
        // A layout with no external functions counts as success.
        if ((metadata.PrintLayout.ExternalFunctions?.Count ?? 0) == 0)
            return true;

        // Functions for the given target run in name order; warnings are only logged, but the
        // first Error stops the remaining functions and fails the step.
        var extFn = metadata.PrintLayout.ExternalFunctions!
            .Where(p => p.Target == target)
            .OrderBy(p => p.Name);

        foreach (var fn in extFn)
        {
            var res = _funcService.RunExternalFunction(fn, metadata);
            _logger.LogExternalResult(res);

            if (res.Status == ExternalFunctions.Status.Error)
                return false;
        }

        return true;
    }

    private bool RunPrintPipeline(PrintJobMetadata metadata)
    {
        // Captured before any step and stored as the print date after a successful run.
        var startTime = DateTime.Now;
        _logger.Information("Starting print...");
        // The printer has to be resolved first because FeedCard and PrintReport both read
        // metadata.PrinterName.
        if (!SetLayoutPrinter(metadata))
            return false;

        if (metadata.PrintLayout.FeedCardBeforePrint)
            if (!FeedCard(metadata))
                return false;

        //PreExternalFunctions
        if (metadata.PrintLayout.ExternalFunctions?.Any(p => p.Target == Target.PrePrint) == true)
        {
            _logger.Information("Execute pre-print external functions...");
            if (!RunExternalFunctions(metadata, Target.PrePrint))
                return false;
        }

        _logger.Information("Rendering print...");
        var layoutDto = PrepareReport(metadata);

        // A printer name containing ';' is treated as an export target of the form format;path,
        // for example 'pdf;%TEMP%\out', instead of a printer.
        if (metadata.PrinterName.Contains(';'))
        {
            if (!ExportReport(metadata))
                return false;
        }
        else
        {
            PrintReport(layoutDto, metadata.PrinterName);
        }

        // The delay goes to Thread.Sleep, so PrintDelay is in milliseconds; SkipDelay bypasses it.
        if (!metadata.SkipDelay && metadata.PrintLayout.PrintDelay > 0)
            Thread.Sleep(metadata.PrintLayout.PrintDelay);

        //PostExternalFunctions
        if (metadata.PrintLayout.ExternalFunctions?.Any(p => p.Target == Target.PostPrint) == true)
        {
            _logger.Information("Execute post-print external functions...");
            if (!RunExternalFunctions(metadata, Target.PostPrint))
                return false;
        }

        // A failure to store the print date only produces a warning, and the print still counts as
        // successful.
        var res = metadata.WriteToData(ColumnFunction.PrintDate, startTime);
        if (!res.IsSuccess) _logger.Warning(res.Message);

        return true;
    }

    private PrintLayoutDto PrepareReport(PrintJobMetadata metadata)
    {
        var layout = metadata.PrintLayout;
        // The report is bound to the loaded table and prepared before it is named; layout 'Badge '
        // with key 42 becomes 'Badge - 42', which is the job title and, for exports, the file
        // name.
        LayoutService.CreateDataConnection(layout.Report, metadata.DataTable, metadata.DataSourceName);
        layout.Report.Prepare();
        layout.Report.ReportInfo.Name = layout.Name.Trim();
        layout.Report.ReportInfo.Name += " - " + metadata.PrimaryKey.Value;
        return layout;
    }

    private void PrintReport(PrintLayoutDto layout, string printerName)
    {
        layout.Report.PrintSettings.Printer = printerName;
        layout.Report.PrintSettings.ShowDialog = false;
        layout.Report.Print();
    }

    private bool ExportReport(PrintJobMetadata metadata)
    {
        // 'pdf;C:\Exports' splits into format 'pdf' and path 'C:\Exports'; anything other than
        // exactly two non-empty parts is rejected.
        var split = metadata.PrinterName.Split(';', StringSplitOptions.RemoveEmptyEntries);
        if (split.Length != 2)
        {
            _logger.Error("Invalid export name.");
            return false;
        }

        // Environment variables in the path are expanded, and the result must already exist as a
        // file or directory.
        var dir = Environment.ExpandEnvironmentVariables(split[1]);
        if (!Path.Exists(dir))
        {
            _logger.Error("Invalid export path.");
            return false;
        }

        // For a directory, the file is named after the report, so 'C:\Exports' becomes
        // 'C:\Exports\Badge - 42'; ChangeExtension below then sets the .pdf extension.
        if (Directory.Exists(dir))
            dir = Path.Combine(dir, metadata.PrintLayout.Report.ReportInfo.Name.Trim());

        if (split[0] == "pdf")
        {
            // An empty PageNumbers exports every page, and the file is written in PDF/A-1a form.
            var export = new PDFExport {
                PageNumbers = "",
                PdfCompliance = PDFExport.PdfStandard.PdfA_1a
            };
            metadata.PrintLayout.Report.Export(export, Path.ChangeExtension(dir, "pdf"));
        }
        else
        {
            _logger.Error("Unsupported export format.");
            return false;
        }

        return true;
    }

    private bool FeedCard(PrintJobMetadata metadata)
    {
        _logger.Information("Move card to encoding position...");
        // Card feeding works only with printers that PrinterManager reports as supported; others
        // end the job with an error.
        if (!PrinterManager.IsPrinterSupported(metadata.PrinterName))
        {
            _logger.Error("Printer '" + metadata.PrinterName + "' is not supported.");
            return false;
        }

        var printer = PrinterManager.Create(metadata.PrinterName);
        var moduleDesc = ReadAdditionalPrinterInfo(metadata);
        // The hopper-based move is used only when a hopper value exists and the driver name
        // matches; every other case moves the card to the lamination position.
        if (moduleDesc != "" && printer.DriverName.StartsWith("Idp S70 Smart Printer"))
        {
            if (printer.DriverName.StartsWith("Idp S70 Smart Printer"))
            {
                // Expects two numbers, each with an optional '-number' suffix, separated by ';',
                // such as '1;2' or '1-2;3'; the pattern is not anchored, so surrounding text is
                // ignored.
                var match = Regex.Match(moduleDesc, @"(?<a>\d+(-\d+){0,1});(?<b>\d+(-\d+){0,1})");
                if (!match.Success)
                {
                    _logger.Error("Module descriptor '" + moduleDesc + "' is invalid.");
                    return false;
                }

                if (!printer.MoveCard(match.Groups["a"].Value, match.Groups["b"].Value))
                {
                    _logger.Error("Could not feed card to printer.");
                    return false;
                }

            }
        }
        else if (!printer.MoveCard(MoveDestination.Lammenation))
        {
            _logger.Error("Could not feed card to printer.");
            return false;
        }

        return true;
    }

    private bool SetLayoutPrinter(PrintJobMetadata metadata)
    {
        // A printer supplied with the job takes precedence; otherwise the first column with the
        // Printer function supplies it.
        if (!string.IsNullOrWhiteSpace(metadata.PrinterName)) return true;
        var printerCol = metadata.DataSource.Columns.FirstOrDefault(p => p.Function == ColumnFunction.Printer);
        if (printerCol == null)
        {
            _logger.Error("No printer was defined.");
            return false;
        }

        // A non-string value, including a database NULL, fails the 'as string' cast and stops the
        // job.
        var printer = metadata.DataTable.Rows[0][printerCol.ColumnName] as string;
        if (printer == null)
        {
            _logger.Error("The printer name could not be loaded, invalid type.");
            return false;
        }

        metadata.PrinterName = printer;
        _logger.Information("Printer is set to '" + metadata.PrinterName + "'.");

        return true;
    }

    private string ReadAdditionalPrinterInfo(PrintJobMetadata metadata)
    {
        var tbl = metadata.DataTable;
        var col = metadata.DataSource.Columns
            .FirstOrDefault(p => p.Function == ColumnFunction.Hopper);

        if (col == null)
            return "";

        // Only string-typed hopper columns are read; a NULL value yields an empty string, which
        // selects the default card move.
        if (col.ColumnType == typeof(string))
            return tbl.Rows[0][col.ColumnName] as string ?? "";

        _logger.Warning($"The column type '{col.ColumnType}' is not supported for Hopper.");

        return "";
    }

    /// <summary>
    /// Releases the system database context opened in the constructor.
    /// </summary>
    public void Dispose()
    {
        _context.Dispose();
    }

    public async ValueTask DisposeAsync()
    {
        await _context.DisposeAsync();
    }
}
