/*
 * Adapts the Seaory card-printer SDK to the CardPrinter base class. Each card movement or status
 * query goes to a SeaorySdk instance under the printer name, and its uint result is converted by
 * Helpers.MapResponseCode. Connect and Disconnect do no SDK work.
 */
using System;
using Quanedex.PrinterSdk.Enums;
using Quanedex.PrinterSdk.Printer;

namespace Quanedex.PrinterSdk.PrinterAPI.Seaory;

internal class Seaory : CardPrinter
{
    private readonly string _sdkVersion;
    private readonly SeaorySdk _sdk;

    public Seaory(string printerName, string driverName)
        : base(driverName, printerName, true, true)
    {
        IsConnected = true;
        // Uses a case-insensitive prefix match under the current culture, so any driver name
        // starting with "seaory" in any casing passes, and every other driver makes construction
        // fail.
        if (!driverName.StartsWith("Seaory", StringComparison.CurrentCultureIgnoreCase))
        {
            throw new InvalidOperationException($"The Seaory SDK is incompatible with '{DriverName}' devices.");
        }

        _sdk = new SeaorySdk();
        // The version is read once here and cached; GetSdkVersion returns this stored string
        // without calling the SDK again.
        _sdk.GetSdkVersion(out var version);
        _sdkVersion = version;
    }

    public override Response Connect()
    {
        return Response.Info("The device was connected.", DeviceStatus.Unknown);
    }

    public override Response Disconnect()
    {
        return Response.Info("The device was disconnected.", DeviceStatus.Unknown);
    }

    public override Response EjectCard(EjectDestination dest = EjectDestination.Eject)
    {
        // For example, Reject sends action code 7 to ExecCommand and Eject sends 6; any other enum
        // value throws before the SDK is called.
        uint actionCode = dest switch
        {
            EjectDestination.Reject => 7u,
            EjectDestination.Eject => 6u,
            _ => throw new ArgumentOutOfRangeException(nameof(dest), dest, null)
        };
        return Helpers.MapResponseCode(_sdk.ExecCommand(PrinterName, actionCode));
    }

    public override string GetSdkVersion()
    {
        return _sdkVersion;
    }

    public override Response MoveCard(MoveDestination dest = MoveDestination.ContactlessEncoding)
    {
        // Chip and magnetic destinations share action code 2, so the SDK receives the same command
        // for both.
        uint actionCode = dest switch
        {
            MoveDestination.ChipEncoding => 2u,
            MoveDestination.ContactlessEncoding => 3u,
            MoveDestination.MagneticEncoding => 2u,
            _ => throw new ArgumentOutOfRangeException(nameof(dest), dest, null)
        };
        return Helpers.MapResponseCode(_sdk.ExecCommand(PrinterName, actionCode));
    }

    public override Response MoveCard(string source, string target)
    {
        throw new NotSupportedException("This printer model does not support the generic move command.");
    }

    public override Response GetPrinterStatus()
    {
        // The status value written back through ref is not read; only the call's return code
        // decides the Response.
        uint statusCode = 0u;
        return Helpers.MapResponseCode(_sdk.GetPrinterStatus(PrinterName, ref statusCode));
    }
}
