/*
 * Runs one print job from start to end: RunAsync builds a fresh instance per job, gets metadata
 * from PrintPrepareService, runs the pipeline and then finalizes. The pipeline covers optional
 * card encoding, pre-print external functions, rendering with export and printing, delays,
 * post-print functions and card eject. Each stage sets the job's ExecutionStep before it starts,
 * so failure and cancellation logs name the stage reached. Finalization runs even when preparation
 * or the pipeline throws: it ejects a card still flagged in the printer, writes data changes back
 * and copies the outcome onto the job, appending cleanup problems to the message without changing
 * success.
 */
using solreVex.ExternalFunctions;
using solreVex.Services.ExternalFunctions;
using solreVex.Services.Layouts;
using solreVex.Shared;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using FastReport;
using FastReport.Utils.Config;
using System.Data;
using Result = solreVex.Shared.Result;

namespace solreVex.Services.Print;

public sealed class PrintService
{
    private readonly PrintLog.PrintLogger _logger;
    private readonly PrintJob _job;
    private readonly ExternalFunctionService _funcService;
    private readonly CardTransportService _transportService;

    private PrintService(PrintJob job)
    {
        _job = job;
        _logger = new PrintLog.PrintLogger(job);
        _funcService = new ExternalFunctionService();
        _transportService = new CardTransportService(job, _logger);
        // These are static FastReport settings, so they take effect process-wide, not only for
        // this job.
        ReportSettings.ShowProgress = false;
        ReportSettings.ShowPerformance = false;
    }

    /// <summary>
    /// The per-job logger is disposed whether RunCoreAsync returns or throws.
    /// </summary>
    public static async Task<Result> RunAsync(PrintJob job, CancellationToken ct)
    {
        var service = new PrintService(job);
        try
        {
            return await service.RunCoreAsync(ct);
        }
        finally
        {
            service._logger.Dispose();
        }
    }

    private async Task<Result> RunCoreAsync(CancellationToken ct)
    {
        PrintJobMetadata? metadata = null;
        Result result;

        try
        {
            var prepResult = await PrepareAsync(ct);
            // Metadata is kept even from a failed preparation, because PreparePrintJobAsync
            // returns it with layout, compatibility, printer and hardware errors; finalization can
            // then still write the error message back to the data source.
            metadata = prepResult.Value;
            result = prepResult;

            if (result.IsSuccess)
            {
                // A successful preparation always carries metadata, so the null-forgiving operator
                // holds here.
                result = await RunPipelineAsync(metadata!, ct);
            }

            LogOutcome(result);
        }
        catch (OperationCanceledException)
        {
            // Cancellation becomes an error Result rather than an exception, so PrintQueueWorker
            // handles it as a failed job, which may be requeued, not through its cancel branch.
            result = Result.Error("The job was cancelled");
            _logger.Error("Print job cancelled at step {step}", _job.ExecutionStep);
        }
        catch (Exception ex)
        {
            result = Result.Error(ex.Message);
            _logger.Error("Print job encountered an exception at step {step}", _job.ExecutionStep);
            _logger.Error("Exception: {msg}", result.Message);
        }

        // Metadata is null here if preparation itself threw, and both cleanup steps then do
        // nothing.
        return await FinalizeAsync(metadata, result);
    }

    private async Task<Result<PrintJobMetadata>> PrepareAsync(CancellationToken ct)
    {
        _job.ExecutionStep = "Preparing job";
        if (_job.RetryCount > 0)
        {
            _logger.Information("Preparing job (Retry {r}) ...", _job.RetryCount);
        }
        else
        {
            _logger.Information("Preparing job ...");
        }

        return await PrintPrepareService.PreparePrintJobAsync(_job, ct);
    }

    private void LogOutcome(Result result)
    {
        if (result.IsSuccess)
        {
            _logger.Information("Print job successfully finished.");
        }
        else
        {
            _logger.Error("Print job failed at step {step}", _job.ExecutionStep);
            _logger.Error("Job status: {msg}", result.Message);
        }
    }

    private async Task<Result> FinalizeAsync(PrintJobMetadata? metadata, Result result)
    {
        // Ejection happens only while metadata still flags a card in the printer; PrintReport
        // clears that flag after a successful print.
        result = EjectCardOnCleanup(metadata, result);

        try
        {
            // Cleanup uses its own 30-second token instead of the job token, so write-back still
            // runs after the job was cancelled but cannot hang indefinitely.
            using var cleanupCts = new CancellationTokenSource(TimeSpan.FromSeconds(30));
            await SaveDataChangesAsync(metadata, result.IsSuccess, result.Message, cleanupCts.Token);
        }
        catch (Exception ex)
        {
            _logger.Warning("Could not write print job changes to data source: {message}", ex.Message);
            // A failed write-back leaves IsSuccess unchanged and only extends the message.
            result.Message = AppendCleanupWarning(result.Message, ex.Message);
        }

        // Whoever reads the job after RunAsync sees the final outcome, including cleanup warnings.
        _job.Success = result.IsSuccess;
        _job.Message = result.Message;
        return result;
    }

    private Result EjectCardOnCleanup(PrintJobMetadata? metadata, Result result)
    {
        if (metadata == null || !metadata.CardInPrinter)
        {
            return result;
        }

        try
        {
            var ejectResult = _transportService.EjectCard(metadata);
            if (!ejectResult.IsSuccess)
            {
                _logger.Warning("Could not eject card during cleanup: {message}", ejectResult.Message);
                result.Message = AppendCleanupWarning(result.Message, ejectResult.Message);
            }
        }
        catch (Exception ex)
        {
            _logger.Warning("Could not eject card during cleanup: {message}", ex.Message);
            result.Message = AppendCleanupWarning(result.Message, ex.Message);
        }

        return result;
    }

    private async Task<Result> RunPipelineAsync(PrintJobMetadata metadata, CancellationToken ct)
    {
        _job.ExecutionStep = "Start Print";
        _logger.Information("Starting job ...");

        if (metadata.ShouldEncode)
        {
            _job.ExecutionStep = "Encoding";

            var readyResult = await _transportService.WaitForPrinterReadyAsync(metadata, ct);
            if (!readyResult.IsSuccess) return readyResult;

            // The lookup result is ignored; a missing value is passed to FeedCard as an empty
            // string.
            metadata.TryGetFirstDataField<string>(ColumnFunction.Hopper, out var rfidCommand);
            var feedResult = _transportService.FeedCard(metadata, rfidCommand ?? "");
            if (!feedResult.IsSuccess) return feedResult;

            var delay = metadata.HardwareSettings.Printer.DelayAfterCardMove;
            // The delay from hardware settings is skipped when the job sets SkipDelay or the value
            // is zero or negative.
            if (!metadata.SkipDelay && delay > 0)
            {
                _logger.Information("AfterMove delay of {d} ms...", delay);
                await Task.Delay(delay, ct);
            }

            var encodeResult = await EncodeCardAsync(metadata, ct);
            if (!encodeResult.IsSuccess) return encodeResult;
        }

        _job.ExecutionStep = "Before print external function";
        // PrintLayout is non-null here, since preparation returns an error whenever no layout was
        // loaded.
        if (metadata.PrintLayout.HasPrePrintExternalFunctions)
        {
            _logger.Information("Execute pre-print external functions...");

            var prePrintResult = RunExternalFunctions(metadata, Target.BeforePrint);
            if (!prePrintResult.IsSuccess) return prePrintResult;
        }

        _job.ExecutionStep = "Rendering";
        // Export runs before printing, and an export failure is only logged; it does not fail the
        // job.
        if (metadata.IsPrintJob || metadata.IsExportJob)
        {
            _logger.Information("Rendering layout...");
            PrepareReport(metadata);

            if (metadata.IsExportJob)
            {
                _job.ExecutionStep = "Exporting";
                var exportResult = ExportService.ExportReport(
                    metadata.PrintLayout.Report,
                    metadata.HardwareSettings.Export,
                    metadata.PrintLayout.Name,
                    metadata.PrimaryKey.Value,
                    true);

                if (exportResult.IsSuccess)
                    _logger.Information(exportResult.Message);
                else
                    _logger.Error(exportResult.Message);
            }

            if (metadata.IsPrintJob)
            {
                _job.ExecutionStep = "Printing";
                // PrintReport throws for a layout without pages; RunCoreAsync catches that as a
                // general error.
                PrintReport(metadata.PrintLayout, metadata);
            }
        }
        else
        {
            _logger.Warning("Print and Export is disabled.");
        }

        _job.ExecutionStep = "After print delay";
        var afterPrint = metadata.HardwareSettings.Printer.DelayAfterPrint;
        // The after-print delay applies only to print jobs, not export-only ones.
        if (metadata.IsPrintJob && !metadata.SkipDelay && afterPrint > 0)
        {
            _logger.Information("AfterPrinter delay of {d} ms...", afterPrint);
            await Task.Delay(afterPrint, ct);
        }

        _job.ExecutionStep = "After print external function";
        if (metadata.PrintLayout.HasPostPrintExternalFunctions)
        {
            _logger.Information("Execute post-print external functions...");

            var postPrintResult = RunExternalFunctions(metadata, Target.AfterPrint);
            if (!postPrintResult.IsSuccess) return postPrintResult;
        }

        _job.ExecutionStep = "Eject card";
        // PrintReport clears CardInPrinter, so this eject mainly covers jobs that encoded a card
        // without printing it.
        if (metadata.CardInPrinter && metadata.ShouldEncode)
        {
            var ejectResult = _transportService.EjectCard(metadata);
            if (!ejectResult.IsSuccess) return ejectResult;
        }

        return Result.Ok("Success");
    }

    private Result RunExternalFunctions(PrintJobMetadata metadata, Target target)
    {
        // A null or empty function list succeeds immediately.
        if ((metadata.PrintLayout.ExternalFunctions?.Count ?? 0) == 0)
            return Result.Ok("No external functions to run.");

        // Functions run alphabetically by name, and only those for the requested target.
        var externalFunctions = metadata.PrintLayout.ExternalFunctions
            .Where(p => p.Target == target)
            .OrderBy(p => p.Name);

        foreach (var function in externalFunctions)
        {
            var result = _funcService.RunExternalFunction(function, metadata);
            _logger.LogExternalResult(result);

            // Only an Error status stops the remaining functions; any other status lets the next
            // one run.
            if (result.Status == Status.Error)
                return Result.Error(result.Message);
        }

        return Result.Ok("Successfully ran external function(s).");
    }

    private async Task<Result> EncodeCardAsync(PrintJobMetadata metadata, CancellationToken ct)
    {
        var encodeVariables = metadata.PrintLayout.EncodeVariables;
        var dataTable = metadata.DataTable;
        var hwConfig = metadata.HardwareSettings;

        // The encoder service is disposed when this method exits, including on early return.
        using var service = new Rfid.EncodingService(hwConfig.Encoder);

        // Definitions are encoded in turn and each overwrites TransponderSerialNumber, so the UID
        // of the last one is kept; with no definitions the method succeeds and leaves the UID
        // unset.
        var encodeDefinitions = await Rfid.EncodingService.LoadEncodeDefinitionsAsync(metadata.PrintLayout.Id, ct);
        foreach (var encodeDefinition in encodeDefinitions)
        {
            _logger.Information("Starting encoding definition {name} ...", encodeDefinition.Name);
            var encodingResult = service.EncodeCommission(encodeDefinition, encodeVariables, dataTable);
            if (!encodingResult.Success)
            {
                return _logger.Fail("Error while encoding definition: " + encodingResult.Message);
            }

            metadata.TransponderSerialNumber = encodingResult.Uid;
            _logger.Information("Finished encoding definition with UID: {uid}", encodingResult.Uid);
        }

        return Result.Ok("Successfully encoded transponder.");
    }

    private void PrepareReport(PrintJobMetadata metadata)
    {
        var layout = metadata.PrintLayout;

        // The data connection must be bound before Prepare so the report renders this job's rows.
        LayoutService.CreateDataConnection(layout.Report, metadata.DataTable);
        layout.Report.Prepare();
        layout.Report.ReportInfo.Name = layout.Name.Trim();
        // For layout name " Badge " and key 42 the report is named "Badge - 42".
        layout.Report.ReportInfo.Name += " - " + metadata.PrimaryKey.Value;
    }

    private void PrintReport(PrintLayoutDto layout, PrintJobMetadata metadata)
    {
        // The printer name comes from metadata, which preparation may have filled from the data
        // source's printer column.
        layout.Report.PrintSettings.Printer = metadata.PrinterName;
        layout.Report.PrintSettings.ShowDialog = false;

        if (layout.Report.Pages.Count < 1)
        {
            throw new InvalidOperationException($"The layout {layout.Name} has no pages and cannot be printed.");
        }

        layout.Report.Print();

        metadata.CardInPrinter = false;
    }

    private async Task SaveDataChangesAsync(PrintJobMetadata? metadata, bool jobSucceeded,
        string jobMessage, CancellationToken ct)
    {
        // Read-only data sources are never written back.
        if (metadata is null || metadata.DataSource.IsReadOnly)
        {
            return;
        }

        _job.ExecutionStep = "Writing changes to user data";
        _logger.Information("Writing changes to user data...");

        // Timestamp and transponder serial are written only on success.
        if (jobSucceeded)
        {
            // Only update the LastPrintDate if the job completed successfully
            var datUpdate = metadata.UpdateDataField(ColumnFunction.PrintTimestamp, DateTime.Now);
            if (!datUpdate.IsSuccess)
                _logger.Warning(datUpdate.Message);

            if (metadata.ShouldEncode)
            {
                var encUpdate = metadata.UpdateDataField(ColumnFunction.TransponderSerialNumber, metadata.TransponderSerialNumber);
                if (!encUpdate.IsSuccess)
                    _logger.Warning(encUpdate.Message);
            }
        }
        else
        {
            // On failure, pending edits are dropped first; the printer reset and error message
            // below are still written afterwards.
            metadata.DiscardDataChanges();
        }

        // The printer column is cleared for every provider except CSV, whether the job succeeded
        // or not.
        if (metadata.DataProvider != DataProvider.Csv)
        {
            var printerResetResult = metadata.UpdateDataField(ColumnFunction.Printer, "");

            if (!printerResetResult.IsSuccess)
                _logger.Warning(printerResetResult.Message);
        }

        // Update status / message / error message
        metadata.UpdateDataField(ColumnFunction.ErrorMessage, jobMessage);

        // GetChanges returns null when no row was modified, and then nothing is sent to the
        // provider.
        var changes = metadata.DataTable.GetChanges();
        if (changes != null)
        {
            var dataProvider = Data.Extern.ProductionDataUtils.BuildDataProvider(metadata.DataSource);
            await dataProvider.UpdateDataAsync(changes, ct);
        }
    }

    /// <summary>
    /// For message "Success" and warning "timeout" this gives "Success (Cleanup warning: timeout)";
    /// an empty message yields just "timeout".
    /// </summary>
    private static string AppendCleanupWarning(string message, string warning)
        => string.IsNullOrEmpty(message) ? warning : $"{message} (Cleanup warning: {warning})";
}
