/*
 * Writes each print-job message to two Serilog loggers: the application log, and a database logger
 * whose events also carry the job's layout, printer, data source and primary key as context
 * properties. Error-level messages are also stored on the job metadata and written to the record's
 * print-result column. If that write-back fails, the failure is logged again without write-back,
 * so it cannot loop. Result objects and external-function outcomes are mapped onto the matching
 * log levels.
 */
using solreVex.Services.Models;
using solreVex.Shared;
using solreVex.Shared.Models;
using Serilog;
using Serilog.Events;

using ExtFnResult = solreVex.ExternalFunctions.ExternalResult;

namespace solreVex.Services;

using Serilog.Context;

internal sealed class PrintLogger
{
    private readonly ILogger _dbLogger;
    private readonly ILogger _logger;
    private readonly PrintJobMetadata _metadata;

    public PrintLogger(PrintJobMetadata metadata)
    {
        _metadata = metadata;
        _logger = Log.ForContext<PrintService>();
        // The database sink is built at Information level, and both loggers are tagged with the
        // PrintService source context rather than with this class.
        _dbLogger = AppConfig.CreateDbLogger(LogEventLevel.Information)
            .ForContext<PrintService>();
    }

    public void Information(string message, object? v1 = null, object? v2 = null, object? v3 = null) =>
        Write(LogEventLevel.Information, message, v1, v2, v3);

    public void Warning(string message, object? v1 = null, object? v2 = null, object? v3 = null) =>
        Write(LogEventLevel.Warning, message, v1, v2, v3);

    public void Error(string message, object? v1 = null, object? v2 = null, object? v3 = null) =>
        Write(LogEventLevel.Error, message, v1, v2, v3);

    public void Write(
        LogEventLevel level, string message,
        object? v1 = null, object? v2 = null, object? v3 = null,
        bool logToMetadata = true
    )
    {
        _logger.Write(level, message, v1, v2, v3);
        // The pushed properties apply only inside these using blocks, so the application-log write
        // above carries none of them.
        using (LogContext.PushProperty("PrintLayout", _metadata.LayoutName))
        using (LogContext.PushProperty("PrinterName", _metadata.PrinterName))
        using (LogContext.PushProperty("DataSource", _metadata.DataSourceName))
        using (LogContext.PushProperty("PrimaryKeys", $"{_metadata.PrimaryKey.Name}: {_metadata.PrimaryKey.Value}"))
        {
            _dbLogger.Write(level, message, v1, v2, v3);

            if (logToMetadata && level == LogEventLevel.Error)
                WriteErrorToJobData(message);
        }
    }

    public void LogResult(Result result, bool logToMetadata = true)
    {
        switch (result.Level)
        {
            // A Success result with an empty message matches no case and is not logged.
            case ResultLevel.Success when result.Message.Length > 0:
                Write(LogEventLevel.Information, result.Message);
                break;
            case ResultLevel.Warning:
                Write(LogEventLevel.Warning, result.Message);
                break;
            case ResultLevel.Error:
                Write(LogEventLevel.Error, result.Message, logToMetadata: logToMetadata);
                break;
        }
    }

    public void LogExternalResult(ExtFnResult result)
    {
        switch (result.Status)
        {
            case ExternalFunctions.Status.Success:
                // The doubled braces in the interpolated string produce a literal {m} placeholder,
                // which Serilog then fills with the message.
                Information($"External Function Returned : '{{m}}'", result.Message);
                break;
            case ExternalFunctions.Status.Warning:
                Warning($"External Function Returned : '{{m}}'", result.Message);
                break;
            case ExternalFunctions.Status.Error:
                Error($"External Function Returned : '{{m}}'", result.Message);
                break;
        }
    }

    private void WriteErrorToJobData(string message)
    {
        _metadata.Message = message;
        var res = _metadata.WriteToData(ColumnFunction.PrintResult, message);
        // Passing false keeps an error from this write-back from starting another write-back.
        LogResult(res, false);
    }
}
