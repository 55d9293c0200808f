/*
 * Drives Magicard card printers through a native SDK session. Connect checks the Windows spooler
 * status, opens a session, accepts only a USB connection and reads the printer type, keeping the
 * handle and type for later calls. The card-motion methods branch on that stored type: FeedCard or
 * EjectCard for Rio and Enduro, and position-based MoveCard for RioPro360 and any other type,
 * while Aota and None throw. Each SDK result code goes through Helpers.MapResponse, and Disconnect
 * closes the session and clears the handle.
 */
using System;
using Quanedex.PrinterSdk.Enums;
using Quanedex.PrinterSdk.Printer;

namespace Quanedex.PrinterSdk.PrinterAPI.Magicard;

internal class Magicard : CardPrinter
{
    public Magicard(string printerName, string driverName) : base(driverName, printerName, true, true)
    {
        // Accepts drivers whose name begins with Magicard or PriceCardPro, ignoring case under the
        // current culture; any other driver throws before a session can exist.
        if (!driverName.StartsWith("Magicard", StringComparison.CurrentCultureIgnoreCase) && !driverName.StartsWith("PriceCardPro", StringComparison.CurrentCultureIgnoreCase))
        {
            throw new InvalidOperationException("The Magicard SDK is incompatible with '" + DriverName + "' devices.");
        }
    }

    /// <summary>
    /// Printer model read from the SDK during Connect; it decides which native call the card-motion
    /// methods use.
    /// </summary>
    private PrinterType _printerType;
    /// <summary>
    /// Native session handle; zero means no session is open, and Disconnect relies on that to skip
    /// CloseSession.
    /// </summary>
    private nint _handle;

    public override Response Connect()
    {
        // An offline spooler status returns Offline without opening a native session.
        var result = Win32Printer.GetPrinterStatus(PrinterName);
        
        if (result == Win32PrinterStatus.Offline)
        {
            return Response.Offline();
        }
        
        var code = MagicardSdk.OpenSession(PrinterName, out _handle);
        // Set before the failure check, so a failed open leaves IsConnected false and returns the
        // mapped SDK error.
        IsConnected = code == MagicardSdk.RETURN_SUCCESS;
        if (code != MagicardSdk.RETURN_SUCCESS)
        {
            return Helpers.MapResponse(code);
        }

        var connType = MagicardSdk.ConnectionType(_handle);
        
        // Only USB is accepted; the session just opened is closed again before the
        // UnsupportedDevice error is returned.
        if (connType != MagicardSdk.PORT_USB)
        {
            Disconnect();
            return Response.Error("The device is not connected via USB.", DeviceStatus.UnsupportedDevice);
        }

        // IsConnected is true at this point, so the SDK is always queried; a None type is treated
        // as offline and the session is closed.
        _printerType = IsConnected ? MagicardSdk.GetPrinterType(_handle) : PrinterType.None;
        if (_printerType == PrinterType.None)
        {
            Disconnect();
            return Response.Offline();
        }

        // Code is RETURN_SUCCESS here, so the response is Info with Ready status.
        return Helpers.MapResponse(code);
    }

    public override Response Disconnect()
    {
        // With no open session it reports success without calling the SDK, so a second Disconnect
        // just returns success again.
        var code = _handle != nint.Zero ? MagicardSdk.CloseSession(_handle) : MagicardSdk.RETURN_SUCCESS;
        _handle = nint.Zero;
        IsConnected = false;
        return Helpers.MapResponse(code);
    }

    public override Response GetPrinterStatus()
    {
        if (!IsConnected) return Response.Offline();
        var code = MagicardSdk.PrinterStatus(_handle);
        return Helpers.MapResponse(code);
    }

    public override string GetSdkVersion()
    {
        SdkVersion sdkVersion = new();
        MagicardSdk.GetVersion(_handle, ref sdkVersion);
        return $"{sdkVersion.Major}.{sdkVersion.Minor}.{sdkVersion.Build}.{sdkVersion.Private}";
    }

    public override Response EjectCard(EjectDestination dest = EjectDestination.Eject)
    {
        if (!IsConnected) return Response.Offline();
        int code;

        // Aota and None throw NotSupportedException instead of returning a Response, so callers
        // get an exception for those types.
        switch (_printerType)
        {
            case PrinterType.Aota:
                throw new NotSupportedException("The printer driver '" + DriverName + "' is deprecated.");
            case PrinterType.None:
                throw new NotSupportedException("The printer driver '" + DriverName + "' is unknown.");
            case PrinterType.Rio:
            case PrinterType.Enduro:
                code = MagicardSdk.EjectCard(_handle);
                break;
            // RioPro360 and every type not listed above use the position-based MoveCard call.
            case PrinterType.RioPro360:
            default:
            {
                var pos = dest switch
                {
                    EjectDestination.Reject => CardPosition.Reject,
                    EjectDestination.Eject => CardPosition.Eject,
                    _ => throw new ArgumentOutOfRangeException(nameof(dest), dest, null)
                };
                code = MagicardSdk.MoveCard(_handle, pos);
                break;
            }
        }

        return Helpers.MapResponse(code);
    }

    public override Response MoveCard(MoveDestination dest = MoveDestination.ContactlessEncoding)
    {
        if (!IsConnected) return Response.Offline();
        int code;

        switch (_printerType)
        {
            case PrinterType.Aota:
                throw new NotSupportedException("The printer driver '" + DriverName + "' is deprecated.");
            case PrinterType.None:
                throw new NotSupportedException("The printer driver '" + DriverName + "' is unknown.");
            case PrinterType.Rio:
            case PrinterType.Enduro:
            {
                // Rio and Enduro move the card with FeedCard and a position byte: contactless is
                // 1, chip is 0, and magnetic encoding throws.
                byte enc = dest switch
                {
                    MoveDestination.ContactlessEncoding => MagicardSdk.POS_CONTACTLESS_ENCODE,
                    MoveDestination.ChipEncoding => MagicardSdk.POS_CHIP_ENCODE,
                    MoveDestination.MagneticEncoding => throw new NotSupportedException(),
                    _ => throw new ArgumentOutOfRangeException(nameof(dest))
                };
                code = MagicardSdk.FeedCard(_handle, enc, 0);
                break;
            }
            case PrinterType.RioPro360:
            default:
            {
                var pos = dest switch
                {
                    MoveDestination.ChipEncoding => CardPosition.ContactEncoder,
                    MoveDestination.ContactlessEncoding => CardPosition.ContactlessEncoder,
                    MoveDestination.MagneticEncoding => CardPosition.MagEncoder,
                    _ => throw new ArgumentOutOfRangeException(nameof(dest), dest, null)
                };
                code = MagicardSdk.MoveCard(_handle, pos);
                break;
            }
        }

        return Helpers.MapResponse(code);
    }

    /// <summary>
    /// The two-string overload is not offered for Magicard; it returns an InvalidCmd response
    /// rather than throwing.
    /// </summary>
    public override Response MoveCard(string source, string target)
    {
        return Response.InvalidCmd("The MoveCard command with 'source' & 'target' is not supported for Magicard devices.");
    }
}
