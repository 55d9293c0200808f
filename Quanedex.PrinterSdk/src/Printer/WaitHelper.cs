/*
 * Adds waits to CardPrinter that combine three checks: the Windows print queue must be empty, the
 * spooler must report the printer Ready, and the printer's own SDK must report Ready. Both entry
 * points link the caller's token to a timeout given in seconds, so whichever fires first stops
 * every poll. Each poll step waits INTERVALL_TIME milliseconds. The synchronous version runs the
 * checks in order, the asynchronous one runs them at the same time, and both turn cancellation
 * exceptions into a Busy error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using static Quanedex.PrinterSdk.Printer.Win32Printer;

namespace Quanedex.PrinterSdk.Printer
{
    public static class WaitHelper
    {
        private const int INTERVALL_TIME = 150;

        public static Response WaitForPrinterReady(this CardPrinter printer, int timeout, CancellationToken ct)
        {
            // The timeout is in seconds: a value of 5 gives a 5000 ms source.
            using var timeoutCts = new CancellationTokenSource(timeout * 1000);
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(timeoutCts.Token, ct);

            try
            {
                // Each step is skipped once the token is cancelled, falling through to the SDK
                // wait. That wait still reports Ready if its single status check finds the printer
                // ready, and otherwise returns the cancellation error.
                if (!linkedCts.Token.IsCancellationRequested && !WaitForEmptyPrintQueue(printer.PrinterName, INTERVALL_TIME, linkedCts.Token))
                    return Response.Error("The device is printing.", DeviceStatus.Printing);

                if (!linkedCts.Token.IsCancellationRequested && !WaitForPrinterReady(printer.PrinterName, INTERVALL_TIME, linkedCts.Token))
                    return Response.Error("The device is busy.", DeviceStatus.Busy);

                return printer.WaitPrinterReady(INTERVALL_TIME, linkedCts.Token);
            }
            catch (OperationCanceledException)
            {
                return Response.Error("The device is busy.", DeviceStatus.Busy);
            }
        }

        public static async Task<Response> WaitForPrinterReadyAsync(this CardPrinter printer, int timeout, CancellationToken ct)
        {
            using var timeoutCts = new CancellationTokenSource(timeout * 1000);
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(timeoutCts.Token, ct);

            try
            {
                // queue und spooler in parallel prüfen
                var queueTask = WaitForEmptyPrintQueueAsync(printer.PrinterName, INTERVALL_TIME, linkedCts.Token);
                var readyTask = WaitForPrinterReadyAsync(printer.PrinterName, INTERVALL_TIME, linkedCts.Token);
                var sdkTask = printer.WaitPrinterReadyAsync(INTERVALL_TIME, linkedCts.Token);

                // All three tasks must finish, so the call lasts until the slowest check completes
                // or the token cancels. A cancelled Task.Delay throws and lands in the catch
                // below.
                await Task.WhenAll(queueTask, readyTask, sdkTask);

                // The queue result is checked before the spooler status, so a non-empty queue
                // reports Printing even if the spooler is also not ready.
                if (!queueTask.Result)
                    return Response.Error("The device is printing.", DeviceStatus.Printing);

                if (!readyTask.Result)
                    return Response.Error("The device is busy.", DeviceStatus.Busy);

                return sdkTask.Result;
            }
            catch (OperationCanceledException)
            {
                return Response.Error("The device is busy.", DeviceStatus.Busy);
            }
        }

        /// <summary>
        /// Returns false only when the token was already cancelled at the loop test; cancellation
        /// during the delay throws instead.
        /// </summary>
        private static async Task<bool> WaitForEmptyPrintQueueAsync(string printerName, int stepWait, CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                if (GetPrintQueueCount(printerName) == 0)
                    return true;

                if (!ct.IsCancellationRequested)
                    await Task.Delay(stepWait, ct);
            }

            return false;
        }

        private static bool WaitForEmptyPrintQueue(string printerName, int stepWait, CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                if (GetPrintQueueCount(printerName) == 0)
                    return true;

                if (!ct.IsCancellationRequested)
                    Thread.Sleep(stepWait);
            }

            return false;
        }

        private static async Task<bool> WaitForPrinterReadyAsync(string printerName, int stepWait, CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                if (GetPrinterStatus(printerName) == Win32PrinterStatus.Ready)
                    return true;

                if (!ct.IsCancellationRequested)
                    await Task.Delay(stepWait, ct);
            }

            return false;
        }

        private static bool WaitForPrinterReady(string printerName, int stepWait, CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                if (GetPrinterStatus(printerName) == Win32PrinterStatus.Ready)
                    return true;

                if (!ct.IsCancellationRequested)
                    Thread.Sleep(stepWait);
            }

            return false;
        }
    }
}
