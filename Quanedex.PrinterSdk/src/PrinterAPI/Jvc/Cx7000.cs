/*
 * Adapts the native CX command library to the CardPrinter interface for the listed card printer
 * families. It keeps the slot and id address that every native call needs. The constructor chooses
 * the library: an additionalId ending in ".dll" names it directly, an "id;slot" pair presets the
 * address, and anything else leaves both at 0. Connect scans when the address is unset, then
 * checks the link and sets IsConnected. Card and status calls return native codes that
 * Helpers.MapResponse turns into Response objects.
 */
using System;
using Quanedex.PrinterSdk.Enums;
using Quanedex.PrinterSdk.Printer;

namespace Quanedex.PrinterSdk.PrinterAPI.Jvc;

internal class Cx7000 : CardPrinter
{
    /// <summary>
    /// Passed by ref to the native ScanPrinter and CheckIfConnected, so Connect can update the
    /// address in place.
    /// </summary>
    private int _id;
    private int _slot;
    private readonly Cx7000Sdk _sdk;

    public Cx7000(string printerName, string driverName, string additionalId) : base(driverName, printerName, true, true)
    {
        // Only driver names starting with one of these prefixes, compared case-insensitively, are
        // accepted; any other name throws before a library is loaded.
        if (!driverName.StartsWith("CX-D80", StringComparison.CurrentCultureIgnoreCase)
            && !driverName.StartsWith("CX 7", StringComparison.CurrentCultureIgnoreCase)
            && !driverName.StartsWith("K30", StringComparison.CurrentCultureIgnoreCase)
            && !driverName.StartsWith("K60", StringComparison.CurrentCultureIgnoreCase)
            && !driverName.StartsWith("K65", StringComparison.CurrentCultureIgnoreCase)
            && !driverName.StartsWith("XID 8", StringComparison.CurrentCultureIgnoreCase)
            && !driverName.StartsWith("XID8", StringComparison.CurrentCultureIgnoreCase)
            && !driverName.StartsWith("SR-CP", StringComparison.CurrentCultureIgnoreCase))
        {
            throw new InvalidOperationException($"The Cx7000 SDK is incompatible with '{DriverName}' devices.");
        }

        // A value ending in ".dll" overrides the library chosen from the device name; the address
        // then stays 0/0, so Connect will scan.
        if (additionalId.EndsWith(".dll"))
        {
            _sdk = new Cx7000Sdk(DriverName, additionalId);
            return;
        }

        var parts = additionalId.Split(';');
        // A value such as "2;1" sets _id to 2 and _slot to 1; if either half fails to parse,
        // neither is set and the address stays 0/0.
        if (parts.Length == 2)
        {
            var idParsed = int.TryParse(parts[0], out var id);
            var slotParsed = int.TryParse(parts[1], out var slot);
            if (idParsed && slotParsed)
            {
                _id = id;
                _slot = slot;
            }
        }

        // An empty dll argument makes Cx7000Sdk pick the library from its Devices table.
        _sdk = new Cx7000Sdk(DriverName, "");
    }

    public override Response Connect()
    {
        var ret = 0;

        // A slot and id of 0 together mean no address is known yet, so the printer is located
        // first. After Disconnect both are -1, so a later Connect scans again as well.
        if ((_slot == 0 && _id == 0) || (_slot == -1 && _id == -1))
        {
            ret = _sdk.ScanPrinter(ref _slot, ref _id);
        }

        // The returned response reflects only the scan, which is 0 when no scan ran; the link
        // check is reported solely through IsConnected.
        IsConnected = _sdk.CheckIfConnected(ref _slot, ref _id);

        return Helpers.MapResponse(ret);
    }

    public override Response Disconnect()
    {
        _slot = -1;
        _id = -1;
        IsConnected = false;

        return Response.Info("The device was disconnected.");
    }

    public override Response EjectCard(EjectDestination dest = EjectDestination.Eject)
    {
        // Both Reject and Eject send the card to the outlet position; any other value throws.
        var destination = dest switch
        {
            EjectDestination.Reject => Cx7000Sdk.POS_CARD_OUTLET,
            EjectDestination.Eject => Cx7000Sdk.POS_CARD_OUTLET,
            _ => throw new ArgumentOutOfRangeException(nameof(dest), dest, null)
        };

        var ret = _sdk.MoveCard(_slot, _id, destination);
        return Helpers.MapResponse(ret);
    }

    public override string GetSdkVersion()
    {
        return _sdk.LibVersion + " - " + _sdk.LoadedDll;
    }

    public override Response MoveCard(MoveDestination dest = MoveDestination.ContactlessEncoding)
    {
        if (!IsConnected)
        {
            return Response.Offline();
        }

        // Position is read first so that a card already inside is moved and an absent one is
        // loaded; on a nonzero code the status contents are not used.
        var res = _sdk.ReadPosition(_slot, _id, out var status);
        if (res != 0)
        {
            return Helpers.MapResponse(res);
        }

        var destination = dest switch
        {
            MoveDestination.ChipEncoding => Cx7000Sdk.POS_CONTACT_IC,
            MoveDestination.ContactlessEncoding => Cx7000Sdk.POS_CONTACTLESS_IC,
            MoveDestination.MagneticEncoding => Cx7000Sdk.POS_MAGNET,
            _ => throw new ArgumentOutOfRangeException(nameof(dest), dest, null)
        };

        // LoadCard takes a new card in when none is inside, while MoveCard repositions the card
        // already present.
        var ret = status.CardPresent
            ? _sdk.MoveCard(_slot, _id, destination)
            : _sdk.LoadCard(_slot, _id, destination);

        return Helpers.MapResponse(ret);
    }

    public override Response MoveCard(string source, string target)
    {
        throw new NotSupportedException("This printer model does not support the generic move command.");
    }

    public override Response GetPrinterStatus()
    {
        var ret = _sdk.TestUnitReady(_slot, _id);
        return Helpers.MapResponse(ret);
    }
}
