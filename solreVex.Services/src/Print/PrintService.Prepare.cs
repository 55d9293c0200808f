using solreVex.Data.Extern;
using solreVex.Data.System;
using solreVex.Services.Layouts;
using solreVex.Shared;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using System.Data;

namespace solreVex.Services.Print;

// This handles fetching, validation, building job metadata, etc.
internal static class PrintPrepareService
{
    /// <summary>
    /// Resolves the data source, record and layout for one job and checks they fit together. Data
    /// source and layout may each be given or derived from the other; with neither the job fails. A
    /// failure returned after the record was loaded still carries metadata, so the caller can eject
    /// the card and write the status back.
    /// </summary>
    public static async Task<Result<PrintJobMetadata>> PreparePrintJobAsync(PrintJob job, CancellationToken ct)
    {
        PrintLayoutDto? printLayout = null;
        // Starts as an error, so every early return only has to set Message. It is changed to
        // success only at the final return.
        Result<PrintJobMetadata> prepareResult = Result.Error<PrintJobMetadata>("Not executed yet");
        SystemDbContext ctx = SystemDbContextFactory.Build();

        try
        {
            DataSource dataSource;
            DataTable data;

            if (job.DataSourceName != "")
            {
                var dsLookup = await ctx.GetDataSourceAsync(job.DataSourceName, ct);
                if (!dsLookup.HasValue)
                {
                    prepareResult.Message = $"The DataSource with the name '{job.DataSourceName}' was not found.";
                    return prepareResult;
                }

                dataSource = dsLookup.Value;
                data = await BuildDataSetAsync(job.PrimaryKey, dataSource, ct);
                // With no layout given, the layout name comes from the record's Layout column. If
                // that lookup fails, its message is kept, but loading goes on so that the data
                // table is still built.
                if (job.LayoutName == "")
                {
                    var layoutLookup = GetLayoutName(dataSource, data);
                    if (!layoutLookup.HasValue) prepareResult.Message = layoutLookup.Message;
                    // A null lookup value becomes an empty string, so the load below is skipped
                    // and the null-layout check further down reports the error.
                    job.LayoutName = layoutLookup.Value ?? "";
                }

                // PrintLayout might not exist at this point, even if it was supplied
                // However LayoutName is ignored if empty
                if (job.LayoutName != "")
                {
                    var layoutService = new Layouts.LayoutService(ctx);
                    printLayout = await layoutService.LoadLayoutAsync(job.LayoutName, false, ct);
                }
            }
            else if (job.LayoutName != "")
            {
                var layoutService = new Layouts.LayoutService(ctx);
                printLayout = await layoutService.LoadLayoutAsync(job.LayoutName, false, ct);
                if (printLayout == null)
                {
                    prepareResult.Message = $"The print layout with the name '{job.LayoutName}' could not be loaded.";
                    return prepareResult;
                }

                // The layout's own data source replaces the job's empty one. The DataSourceId
                // check below therefore always holds on this path.
                dataSource = printLayout.DataSource;
                job.DataSourceName = dataSource.Name;

                data = await BuildDataSetAsync(job.PrimaryKey, dataSource, ct);
            }
            else
            {
                prepareResult.Message = "No PrintLayout and DataSource supplied for print job.";
                return prepareResult;
            }

            // At this point, we have a dataset and potentially a print layout
            var metadata = new PrintJobMetadata(dataSource, job.PrimaryKey, printLayout)
            {
                SkipDelay = job.SkipDelay,
                DataTable = data
            };

            // Checked only after metadata is built, so this error still carries the loaded record.
            if (printLayout == null)
            {
                return Result.Error($"The print layout with the name '{job.LayoutName}' could not be loaded.", metadata);
            }

            // Only reachable when both were named or derived separately: a layout bound to another
            // data source would map the wrong columns.
            if (printLayout.DataSourceId != dataSource.Id)
            {
                return Result.Error(
                    $"The layout '{printLayout.Name}' is not compatible with the DataSource '{dataSource.Name}'.",
                    metadata);
            }

            // Check if a printer is supplied
            if (string.IsNullOrEmpty(job.PrinterName))
            {
                // Retrieve the printer name from the dataset
                // If no printer is supplied, explicitly check for the column function, because PrinterName is not
                // a data field, and would thus return an error.
                if (dataSource.Columns.Any(c => c.Function == ColumnFunction.Printer))
                {
                    // The printer name is taken even when the lookup reports an error, as long as
                    // a value came back. The error is then returned right after.
                    var lookup = metadata.TryGetFirstDataField<string>(ColumnFunction.Printer, out var dataPrinterName);
                    if (!string.IsNullOrEmpty(dataPrinterName))
                    {
                        job.PrinterName = dataPrinterName;
                    }

                    if (!lookup.IsSuccess) // Lookup returned an error
                    {
                        return lookup.ToValueResult(metadata);
                    }
                }
            }

            // Every Hardware Definition should be available at the host...
            // Additionally it can provide us with some settings for this particular hardware
            var hardwareDefinitionLookup =
                await ctx.GetHardwareDefinitionForHostAsync(job.PrinterName, Environment.MachineName, ct);
            // With no hardware definition for this printer on this machine, the job fails. Later
            // steps read delays and encoder settings from HardwareSettings without null checks.
            if (hardwareDefinitionLookup.IsSuccess)
            {
                metadata.HardwareSettings = hardwareDefinitionLookup.Value.HardwareConfiguration;
            }
            else
            {
                return hardwareDefinitionLookup.ToValueResult(metadata);
            }

            return Result.Ok($"Successfully prepared print job {job.JobNo}", metadata);
        }
        finally
        {
            // The context is built here and not shared, so it is disposed on every return path,
            // including exceptions.
            await ctx.DisposeAsync(); // always clean up DB context
        }
    }

    private static async Task<DataTable> BuildDataSetAsync(PrimaryKey key, DataSource dataSource, CancellationToken ct)
    {
        var dataProvider = ProductionDataUtils.BuildDataProvider(dataSource);
        return await dataProvider.GetPrintDataAsync(key, ct);
    }

    /// <summary>
    /// Returns the PrintLayout name from the data field where ColumnFunction == Layout.
    /// </summary>
    /// <returns>PrintLayout name</returns>
    private static Result<string> GetLayoutName(DataSource dataSource, DataTable data)
    {
        // Reads the first row's Layout column. A failed lookup comes back as an error result
        // holding whatever name was found, possibly null.
        var lookup = PrintJobMetadata.TryGetFirstDataField<string>(data, dataSource, ColumnFunction.Layout, out var layoutName);

        return lookup.ToValueResult(layoutName);
    }
}
