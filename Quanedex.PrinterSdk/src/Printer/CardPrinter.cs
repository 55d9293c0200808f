/*
 * Defines the abstract card printer that each SDK-specific class implements, and the Response
 * value its operations return. WaitPrinterReady and WaitPrinterReadyAsync poll GetPrinterStatus at
 * a fixed interval until the device reports Ready or the token is cancelled. WaitHelper drives
 * both of them with a token linked to a timeout.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Quanedex.PrinterSdk.Printer
{
    public abstract class CardPrinter
    {
        public bool IsConnected { get; protected set; }
        public string DriverName { get; }
        public string PrinterName { get; }

        public bool SdkSupports32Bits { get; }
        public bool SdkSupports64Bits { get; }

        protected CardPrinter(string driverName, string printerName, bool sdkSupports64Bits, bool sdkSupports32Bits)
        {
            DriverName = driverName;
            PrinterName = printerName;
            SdkSupports64Bits = sdkSupports64Bits;
            SdkSupports32Bits = sdkSupports32Bits;
        }

        public abstract Response Connect();
        public abstract Response Disconnect();
        public abstract Response GetPrinterStatus();
        public abstract string GetSdkVersion();
        public abstract Response MoveCard(Enums.MoveDestination dest = Enums.MoveDestination.ContactlessEncoding);
        public abstract Response MoveCard(string source, string target);
        public abstract Response EjectCard(Enums.EjectDestination dest = Enums.EjectDestination.Eject);

        /// <summary>
        /// Status is checked before the token, so a printer that is already Ready returns success
        /// even after cancellation. Cancellation is only seen between sleeps, so the wait can
        /// overrun by up to intervallTime milliseconds.
        /// </summary>
        internal Response WaitPrinterReady(int intervallTime, CancellationToken ct)
        {
            while (true)
            {
                var ret = GetPrinterStatus();
                if (ret.DeviceStatus == DeviceStatus.Ready)
                    return ret;
                if (ct.IsCancellationRequested)
                    return Response.Error("The operation was cancelled.");

                Thread.Sleep(intervallTime);
            }
        }

        internal async Task<Response> WaitPrinterReadyAsync(int intervallTime, CancellationToken ct)
        {
            while (true)
            {
                var ret = GetPrinterStatus();
                if (ret.DeviceStatus == DeviceStatus.Ready)
                    return ret;
                if (ct.IsCancellationRequested)
                    return Response.Error("The operation was cancelled.");

                // Unlike the synchronous loop, cancellation during the delay throws
                // OperationCanceledException instead of returning the error Response, so callers
                // must catch it.
                await Task.Delay(intervallTime, ct);
            }
        }
    }

    public class Response
    {
        public ResponseKind Kind { get; internal set; }
        public DeviceStatus DeviceStatus { get; internal set; }
        public string Message { get; internal set; }

        /// <summary>
        /// The status stays Unknown when the factory method is not given one.
        /// </summary>
        internal Response(ResponseKind kind, string message, DeviceStatus status = DeviceStatus.Unknown)
        {
            Message = message;
            Kind = kind;
            DeviceStatus = status;
        }

        /// <summary>
        /// Info and Warning both count as success; only Error fails.
        /// </summary>
        public bool IsSuccess() => Kind != ResponseKind.Error;

        public bool IsError() => !IsSuccess();

        /// <summary>
        /// Lets callers write if (printer.Connect()) to test for success directly.
        /// </summary>
        public static implicit operator bool(Response r) => r.IsSuccess();

        internal static Response Info(string message, DeviceStatus status = DeviceStatus.Unknown) => new(ResponseKind.Info, message, status);

        internal static Response Warning(string message, DeviceStatus status = DeviceStatus.Unknown) => new(ResponseKind.Warning, message, status);

        internal static Response Error(string message, DeviceStatus status = DeviceStatus.Unknown) => new(ResponseKind.Error, message, status);

        /// <summary>
        /// Offline and InvalidCmd are Error responses with fixed device statuses, so they test
        /// false.
        /// </summary>
        internal static Response Offline() => new(ResponseKind.Error, "The printer is offline", DeviceStatus.Offline);

        internal static Response InvalidCmd(string message) => new(ResponseKind.Error, message, DeviceStatus.InvalidCommand);
    }
}
