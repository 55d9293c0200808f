/*
 * Moves a card through a named card printer around encoding: waiting until the printer is ready,
 * feeding the card to an encoding position, and ejecting it. Each step runs inside WithPrinter or
 * WithPrinterAsync, which create a printer by name, connect, run the step and disconnect. A failed
 * connect returns its failure result without running the step. Printer errors become failed
 * results through the logger, and FeedCard and EjectCard keep the metadata's CardInPrinter flag in
 * step with successful moves.
 */
using solreVex.Services.PrintLog;
using Quanedex.PrinterSdk;
using Quanedex.PrinterSdk.Enums;
using Quanedex.PrinterSdk.Printer;
using System.Text.RegularExpressions;

namespace solreVex.Services.Print;

internal sealed class CardTransportService
{
    /// <summary>
    /// Supplies the printer name for the not-ready failure message.
    /// </summary>
    private readonly PrintJob _job;
    private readonly PrintLogger _logger;

    public CardTransportService(PrintJob job, PrintLogger logger)
    {
        _job = job;
        _logger = logger;
    }

    /// <summary>
    /// Only waits when the job encodes; otherwise it succeeds at once without connecting.
    /// </summary>
    internal async Task<Shared.Result> WaitForPrinterReadyAsync(PrintJobMetadata metadata, CancellationToken ct)
    {
        if (!metadata.ShouldEncode)
        {
            return Shared.Result.Ok("No encoding needed.");
        }

        _logger.Information("Wait for printer to be in ready state (Max. {t} sec) ...", metadata.HardwareSettings.Printer.WaitTimeout);
        var waitResult = await WithPrinterAsync(metadata.PrinterName, async printer =>
        {
            var response = await WaitHelper.WaitForPrinterReadyAsync(printer, metadata.HardwareSettings.Printer.WaitTimeout, ct);
            // The logger's Fail both logs the message and yields the failed result returned from
            // the lambda.
            return response.IsError()
                ? _logger.Fail($"Printer {_job.PrinterName} is not ready: {response.Message}")
                : Shared.Result.Ok("Successfully waited for printer to be ready.");
        });

        // Logged only when both the connect and the wait succeeded, after the connection is
        // already closed.
        if (waitResult.IsSuccess) 
        {
            _logger.Information("Successfully waited for printer to be ready.");
        }

        return waitResult;
    }

    internal Shared.Result FeedCard(PrintJobMetadata metadata, string additionalMoveInfo = "")
    {
        _logger.Information("Move card to encoding position...");
        return WithPrinter(metadata.PrinterName, printer =>
        {
            // The S70 driver needs a two-module descriptor "a;b", each part a number or a number
            // range such as "1-2;3"; other printers, or an empty descriptor, move to the RFID
            // encoder position.
            if (additionalMoveInfo != "" && printer.DriverName.StartsWith("IDP SMART-70 Card Printer"))
            {
                // printer type with two modules that needs a module descriptor
                var match = Regex.Match(additionalMoveInfo, @"(?<a>\d+(-\d+){0,1});(?<b>\d+(-\d+){0,1})");
                // The pattern is not anchored, so it may match inside a longer text. For example,
                // "1-2;3" gives a="1-2" and b="3", and "x1-2;3y" gives the same groups.
                if (!match.Success)
                {
                    // Throws rather than returning a failed result; WithPrinter's finally still
                    // disconnects before the exception leaves.
                    throw new InvalidOperationException("Module descriptor '" + additionalMoveInfo + "' is invalid.");
                }

                var response = printer.MoveCard(match.Groups["a"].Value, match.Groups["b"].Value);
                if (response.IsError())
                {
                    return _logger.Fail($"Could not move card into printer {metadata.PrinterName}'. {response.Message}");
                }
            }
            else
            {
                // The default path for every printer that is not the two-module type, or when no
                // descriptor is given.
                var response = printer.MoveCard(MoveDestination.ContactlessEncoding);
                if (response.IsError())
                {
                    return _logger.Fail($"Could not move card into printer {metadata.PrinterName}'. {response.Message}");
                }
            }

            // Set only after a successful move so EjectCard and cleanup know whether a card is
            // inside.
            metadata.CardInPrinter = true;
            return Shared.Result.Ok("Successfully moved card into printer '" + metadata.PrinterName + "'.");
        });
    }

    internal Shared.Result EjectCard(PrintJobMetadata metadata)
    {
        _logger.Information("Eject card from printer...");
        return WithPrinter(metadata.PrinterName, printer =>
        {
            var response = printer.EjectCard(EjectDestination.Eject);
            if (response.IsError())
            {
                return _logger.Fail($"Could not eject card from printer {metadata.PrinterName}'. {response.Message}");
            }

            metadata.CardInPrinter = false;
            return Shared.Result.Ok("Successfully moved card into printer '" + metadata.PrinterName + "'.");
        });
    }

    /// <summary>
    /// Each operation opens a fresh connection and always disconnects in finally, even when the
    /// operation throws.
    /// </summary>
    private Shared.Result WithPrinter(string printerName, Func<CardPrinter, Shared.Result> operation)
    {
        // Created outside the try, so if creation throws there is no printer to disconnect.
        var printer = PrinterManager.Create(printerName);
        try
        {
            var connectResult = Connect(printer, printerName);
            if (!connectResult.IsSuccess)
            {
                return connectResult;
            }

            // The operation's result is returned unchanged; an exception from it propagates after
            // the finally block disconnects.
            return operation(printer);
        }
        finally
        {
            Disconnect(printer);
        }
    }

    private async Task<Shared.Result> WithPrinterAsync(string printerName, Func<CardPrinter, Task<Shared.Result>> operation)
    {
        var printer = PrinterManager.Create(printerName);
        try
        {
            var connectResult = Connect(printer, printerName);
            if (!connectResult.IsSuccess)
            {
                return connectResult;
            }

            // Awaited inside the try so the finally block disconnects only after the async
            // operation has finished. Returning the task unawaited would disconnect while the wait
            // is still running.
            return await operation(printer);
        }
        finally
        {
            Disconnect(printer);
        }
    }

    private Shared.Result Connect(CardPrinter printer, string printerName)
    {
        var response = printer.Connect();
        if (response.IsError())
        {
            // Returns the failed result instead of throwing, so WithPrinter can return it directly
            // and skip the operation.
            return _logger.Fail($"Could not connect to printer '{printerName}'. {response.Message}");
        }

        return Shared.Result.Ok("Connected to printer.");
    }

    private static void Disconnect(CardPrinter printer)
    {
        // A failed Connect leaves the printer unconnected, so Disconnect is skipped then.
        if (printer.IsConnected)
        {
            printer.Disconnect();
        }
    }
}
