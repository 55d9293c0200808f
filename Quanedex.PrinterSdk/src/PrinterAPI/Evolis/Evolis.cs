/*
 * Drives a card printer through the native SDK wrapper and implements the CardPrinter operations
 * for connecting, reading status, reading the SDK version and positioning cards. Connect opens a
 * native handle and stores it in _handle, and the status, move and eject commands all read that
 * handle. When the handle is IntPtr.Zero, those commands return Response.Offline() without calling
 * the SDK. Native integer results pass through Helpers.MapReturnCode, and the status query also
 * maps the major and minor states. Disconnect closes the handle and resets it, so later commands
 * see the printer as offline.
 */
using System;
using Quanedex.PrinterSdk.Enums;
using Quanedex.PrinterSdk.Printer;

namespace Quanedex.PrinterSdk.PrinterAPI.Evolis
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// The SDK handler class for Evolis printers.
    /// </summary>
    internal class Evolis : CardPrinter
    {
        /// <summary>
        /// Native printer instance returned by EvolisSdk.OpenWithMode; IntPtr.Zero means no
        /// connection is open.
        /// </summary>
        private IntPtr _handle = IntPtr.Zero;

        public Evolis(String printerName, String driverName)
            : base(driverName, printerName, true, true)
        {
            // The prefix test on the driver name ignores case, so a name starting with "EVOLIS"
            // also passes; any other name throws.
            if (!driverName.StartsWith("Evolis", StringComparison.CurrentCultureIgnoreCase))
                throw new InvalidOperationException("The Evolis SDK is incompatible with '" + DriverName + "' devices.");
        }

        /// <inheritdoc />
        public override Response Connect()
        {
            // The handle must be stored before the status query, because GetPrinterStatus reads
            // _handle to decide whether it is offline.
            _handle = EvolisSdk.OpenWithMode(PrinterName, OpenMode.Direct);

            var res = GetPrinterStatus();
            // Any response kind other than Error counts as connected.
            IsConnected = res.Kind != ResponseKind.Error;
            return res;
        }

        /// <inheritdoc />
        public override Response Disconnect()
        {
            // Close is called only for a non-zero handle, and the handle is then cleared, so
            // Disconnect can run again without a second Close and later commands return
            // Response.Offline().
            if (_handle != IntPtr.Zero)
            {
                EvolisSdk.Close(_handle);
                _handle = IntPtr.Zero;
            }

            // we don't care what evolis is saying
            return Response.Info("The device was disconnected.", DeviceStatus.Unknown);
        }

        /// <inheritdoc />
        public override Response GetPrinterStatus()
        {
            if (_handle == IntPtr.Zero)
            {
                return Response.Offline();
            }

            // These are starting values passed by ref; the SDK call writes the actual states into
            // them.
            var major = MajorState.Off;
            var minor = MinorState.PrinterUnknown;

            var res = EvolisSdk.GetState(_handle, ref major, ref minor);

            var status = Helpers.MapReturnCode(res);

            // The mapped printer states replace the kind and device status only when the call
            // succeeded; on failure the return-code response is passed back as is.
            if(status.IsSuccess())
            {
                status.Kind = Helpers.MapMajorState(major);
                status.DeviceStatus = Helpers.MapMinorState(minor);
            }

            return status;
        }

        /// <inheritdoc />
        public override String GetSdkVersion()
        {
            return EvolisSdk.GetVersion();
        }

        #region Move commands

        /// <summary>
        /// Move a card from an unknown position.
        /// </summary>
        /// <param name="dest">All of the instances of <see cref="MoveDestination"/>.</param>
        /// <returns></returns>
        public override Response MoveCard(MoveDestination dest = MoveDestination.ContactlessEncoding)
        {
            // The offline check runs before the switch, so with no handle even MagneticEncoding
            // returns Response.Offline() instead of throwing.
            if (_handle == IntPtr.Zero) return Response.Offline();

            CardPos position;
            // ContactlessEncoding maps to CardPos.Contactless and ChipEncoding to CardPos.Contact;
            // MagneticEncoding has no position here and throws NotSupportedException.
            switch (dest)
            {
                case MoveDestination.ContactlessEncoding:
                    position = CardPos.Contactless;
                    break;
                case MoveDestination.ChipEncoding:
                    position = CardPos.Contact;
                    break;
                case MoveDestination.MagneticEncoding:
                    throw new NotSupportedException();
                default:
                    throw new ArgumentOutOfRangeException(nameof(dest));
            }

            var res = EvolisSdk.SetCardPos(_handle, position);
            return Helpers.MapReturnCode(res);
        }

        /// <inheritdoc />
        public override Response MoveCard(String source, String target)
        {
            throw new NotSupportedException("This printer model does not support the generic move command.");
        }

        #endregion

        #region Eject commands

        /// <summary>
        /// Eject a card from an unknown position.
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public override Response EjectCard(EjectDestination dest = EjectDestination.Eject)
        {
            // As in MoveCard, the missing handle is reported before an out-of-range destination
            // would throw.
            if (_handle == IntPtr.Zero) return Response.Offline();

            CardPos position;
            switch (dest)
            {
                case EjectDestination.Eject:
                    position = CardPos.Eject;
                    break;
                case EjectDestination.Reject:
                    position = CardPos.Reject;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dest));
            }

            var res = EvolisSdk.SetCardPos(_handle, position);
            return Helpers.MapReturnCode(res);
        }

        #endregion
    }
}
