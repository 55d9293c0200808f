/*
 * Logs for a single print job: each message goes to the global application logger and, unless told
 * otherwise, also to a private Serilog logger whose events carry the job number, layout, printer,
 * data source and primary key. That private logger buffers events for up to five seconds and hands
 * them in batches to SystemDbLogEventSink, which turns each event into a PrintLogEntry and saves
 * the batch with one SaveChangesAsync. Disposing the PrintLogger disposes the private logger,
 * which is what lets buffered events reach the database, so each instance should be disposed when
 * its job ends.
 */
using solreVex.Data.System;
using solreVex.Services.Print;
using solreVex.Shared;
using solreVex.Shared.Entities;
using Serilog;
using Serilog.Context;
using Serilog.Core;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace solreVex.Services.PrintLog;

/// <summary>
/// Helper Class that abstracts away the different logging targets and PrintJob parameters.
/// </summary>
internal sealed class PrintLogger : IDisposable
{
    /// <summary>
    /// Owned by this instance and kept apart from the contextual wrapper, since only Logger can be
    /// disposed.
    /// </summary>
    private readonly Logger _databaseLogger;
    private readonly ILogger _contextualDatabaseLogger;
    private readonly ILogger _defaultLogger;

    private readonly PrintJob _printJob;

    /// <summary>
    /// Constructor for the <see cref="PrintLogger"/>
    /// </summary>
    /// <param name="printJob">The current print job</param>
    public PrintLogger(PrintJob printJob)
    {
        _printJob = printJob;

        // Default logger.
        _defaultLogger = Log.ForContext<PrintService>();

        // Database logger.
        _databaseLogger = CreateDbLogger(LogEventLevel.Information);
        // Writes through the same sink, adding PrintService as the source context.
        _contextualDatabaseLogger = _databaseLogger.ForContext<PrintService>();
    }

    /// <summary>
    /// Information is the minimum, so Debug and Verbose events are dropped before the sink's own
    /// Verbose limit applies. FromLogContext picks up the properties pushed in Write, and the user
    /// and machine enrichers supply the values the sink stores as UserName and HostName.
    /// </summary>
    private static Logger CreateDbLogger(LogEventLevel logLevel = LogEventLevel.Information)
    {
        return new LoggerConfiguration()
            .MinimumLevel.Is(logLevel)
            .WriteTo.Sink(new SystemDbLogEventSink(), new() { BufferingTimeLimit = TimeSpan.FromSeconds(5) }, LogEventLevel.Verbose)
            .Enrich.FromLogContext()
            .Enrich.WithEnvironmentUserName()
            .Enrich.WithMachineName()
            .CreateLogger();
    }

    /// <summary>
    /// Information, Warning and Error only pick the level; all three template arguments are
    /// forwarded, unused ones as null.
    /// </summary>
    [MessageTemplateFormatMethod("message")]
    public void Information(string message, object v1=null, object v2=null, object v3=null)
    {
        Write(LogEventLevel.Information, message, v1, v2, v3);
    }

    [MessageTemplateFormatMethod("message")]
    public void Warning(string message, object v1=null, object v2=null, object v3=null)
    {
        Write(LogEventLevel.Warning, message, v1, v2, v3);
    }

    [MessageTemplateFormatMethod("message")]
    public void Error(string message, object v1=null, object v2=null, object v3=null)
    {
        Write(LogEventLevel.Error, message, v1, v2, v3);
    }

    [MessageTemplateFormatMethod("message")]
    public void Write(LogEventLevel level, string message, object v1=null, object v2=null, object v3=null, bool logToDatabase=true)
    {
        _defaultLogger.Write(level, message, [v1, v2, v3]);

        // With logToDatabase false the message reaches only the global logger.
        if (!logToDatabase)
        {
            return;
        }

        // Pushed only around the database write and popped in reverse order when the usings end,
        // so the earlier call to the default logger never sees these properties.
        using (LogContext.PushProperty("JobNo", _printJob.JobNo))
        using (LogContext.PushProperty("PrintLayout", _printJob.LayoutName))
        using (LogContext.PushProperty("PrinterName", _printJob.PrinterName))
        using (LogContext.PushProperty("DataSource", _printJob.DataSourceName))
        using (LogContext.PushProperty("PrimaryKeys", $"{_printJob.PrimaryKey.Name}: {_printJob.PrimaryKey.Value}"))
        {
            _contextualDatabaseLogger.Write(level, message, [v1, v2, v3]);
        }
    }

    public Result Fail(string message)
    {
        // The ":l" format renders the string literally, without quotes, so the stored text equals
        // the message.
        this.Error("{message:l}", message);
        return Result.Error(message);
    }

    public void Dispose()
    {
        _databaseLogger.Dispose();
    }

    public void LogExternalResult(solreVex.ExternalFunctions.ExternalResult result)
    {
        // Statuses other than these three produce no log entry.
        switch(result.Status)
        {
            case solreVex.ExternalFunctions.Status.Success:
            {
                Information("External Function returned : '{m}'", result.Message);
                break;
            }
            case solreVex.ExternalFunctions.Status.Warning:
            {
                Warning("External Function returned : '{m}'", result.Message);
                break;
            }
            case solreVex.ExternalFunctions.Status.Error:
            {
                Error("External Function returned : '{m}'", result.Message);
                break;
            }
        }
    }
}

/// <summary>
/// Receives the batches collected by the buffering wrapper set up in CreateDbLogger.
/// </summary>
internal sealed class SystemDbLogEventSink : IBatchedLogEventSink
{
    public async Task EmitBatchAsync(IReadOnlyCollection<LogEvent> batch)
    {
        List<PrintLogEntry> entries = [];

        foreach (var logEvent in batch)
        {
            var entry = new PrintLogEntry()
            {
                TimeStamp      = logEvent.Timestamp.DateTime,
                Level          = logEvent.Level.ToString(),
                Message        = logEvent.RenderMessage(),
                Exception      = logEvent.Exception?.ToString(),
                JobNo          = PropertyValueToInt   ("JobNo",              logEvent.Properties),
                DataSource     = PropertyValueToString("DataSource",         logEvent.Properties),
                PrintLayout    = PropertyValueToString("PrintLayout",        logEvent.Properties),
                PrinterName    = PropertyValueToString("PrinterName",        logEvent.Properties),
                PrimaryKeys    = PropertyValueToString("PrimaryKeys",        logEvent.Properties),
                HostName       = PropertyValueToString("MachineName",        logEvent.Properties),
                UserName       = PropertyValueToString("EnvironmentUserName",logEvent.Properties),
            };

            entries.Add(entry);
        }

        // A fresh context is built for each batch and disposed asynchronously after saving.
        await using var context = SystemDbContextFactory.Build();
        await context.AddRangeAsync(entries);
        var result = await context.SaveChangesAsync();

        // Check if all rows where written to the database
        if (result != batch.Count)
        {
            throw new Exception($"Tried to save {batch.Count} log events, but {result} rows where changed in the database.");
        }
    }

    /// <summary>
    /// Called when the interval passes with no events; there is nothing to write.
    /// </summary>
    public Task OnEmptyBatchAsync() => Task.CompletedTask;

    private static int PropertyValueToInt(string name, IReadOnlyDictionary<string, LogEventPropertyValue> properties)
    {
        // Only a boxed int is accepted; a missing property or a long value gives 0.
        return
            properties.GetValueOrDefault(name) is ScalarValue v &&
            v.Value is int value
            ? value
            : 0;
    }

    private static string PropertyValueToString(string name, IReadOnlyDictionary<string, LogEventPropertyValue> properties)
    {
        // Only a scalar holding a string is taken; a missing property or a number gives an empty
        // string.
        return
            properties.GetValueOrDefault(name) is ScalarValue { Value: string value }
            ? value
            : "";
    }
}
