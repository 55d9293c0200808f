/*
 * Converts a native CX return code into a Response by combining a severity, the text from
 * Cx7000Sdk.GetErrorMessage and a DeviceStatus. Zero means success and positive codes count as
 * busy. Negative codes are negated and matched against the same printer and library codes that
 * Cx7000Sdk.Messages lists.
 */
using Quanedex.PrinterSdk.Printer;

namespace Quanedex.PrinterSdk.PrinterAPI.Jvc;

internal static class Helpers
{
    /// <summary>
    /// For example, -0x0102DA00 gives level Error, message "102da00 - Preheating" and status
    /// WarmingUp.
    /// </summary>
    public static Response MapResponse(int code)
    {
        var level = MapLevel(code);
        var status = MapStatus(code);
        return new Response(level, Cx7000Sdk.GetErrorMessage(code), status);
    }

    /// <summary>
    /// Every nonzero code is an Error, including the positive busy codes that MapStatus reports as
    /// Busy.
    /// </summary>
    private static ResponseKind MapLevel(int responseCode)
    {
        return responseCode != 0
            ? ResponseKind.Error
            : ResponseKind.Info;
    }

    private static DeviceStatus MapStatus(int code)
    {
        if (code == 0)
        {
            return DeviceStatus.Ready;
        }

        // GetErrorMessage names positive codes 1 to 5 _BUSY through _TARGET_BUSY3, and every
        // positive value maps to Busy here.
        if (code > 0)
        {
            return DeviceStatus.Busy;
        }

        // Negating restores the printer code, and codes not listed, such as those in the Port
        // Manager ranges, map to Unknown. Transient states like transporting, printing, ink search
        // and power-on reset map to Busy.
        return -code switch
        {
            0x0102D000 => DeviceStatus.InputEmpty,
            0x0102D100 => DeviceStatus.DoorOpen,
            0x0102D300 => DeviceStatus.Busy,
            0x0102D400 => DeviceStatus.Busy,
            0x0102D500 => DeviceStatus.Busy,
            0x0102D600 => DeviceStatus.NotAvailable,
            0x0102D700 => DeviceStatus.NotAvailable,
            0x0102DA00 => DeviceStatus.WarmingUp,
            0x0102DB00 => DeviceStatus.Initializing,
            0x0102DC00 => DeviceStatus.Busy,
            0x0102DD00 => DeviceStatus.Busy,
            0x0102DE00 => DeviceStatus.Busy,
            0x0102FD00 => DeviceStatus.PowerSave,
            0x0102FE00 => DeviceStatus.InvalidCommand,
            0x01039000 => DeviceStatus.MediaJam,
            0x01039100 => DeviceStatus.MediaJam,
            0x01039200 => DeviceStatus.MediaJam,
            0x01039300 => DeviceStatus.MediaJam,
            0x01039400 => DeviceStatus.MediaJam,
            0x01039500 => DeviceStatus.HardwareProblem,
            0x0103A000 => DeviceStatus.HardwareProblem,
            0x0103A100 => DeviceStatus.HardwareProblem,
            0x0103AD00 => DeviceStatus.HardwareProblem,
            0x0103AE00 => DeviceStatus.HardwareProblem,
            0x0103B000 => DeviceStatus.FilmError,
            0x0103B100 => DeviceStatus.Busy,
            0x0103BB00 => DeviceStatus.MediaJam,
            0x01044400 => DeviceStatus.HardwareProblem,
            0x0104A900 => DeviceStatus.HardwareProblem,
            0x0104AB00 => DeviceStatus.HardwareProblem,
            0x0104AC00 => DeviceStatus.HardwareProblem,
            0x0104AF00 => DeviceStatus.HardwareProblem,
            0x0104B900 => DeviceStatus.Offline,
            0x0104BA00 => DeviceStatus.Error,
            0x0104BE00 => DeviceStatus.Offline,
            0x0104BF00 => DeviceStatus.Offline,
            0x0104C000 => DeviceStatus.HardwareProblem,
            0x0104C100 => DeviceStatus.HardwareProblem,
            0x0104D800 => DeviceStatus.HardwareProblem,
            0x0104F000 => DeviceStatus.HardwareProblem,
            0x0104F100 => DeviceStatus.HardwareProblem,
            0x0104F200 => DeviceStatus.HardwareProblem,
            0x0104F300 => DeviceStatus.HardwareProblem,
            0x0104F400 => DeviceStatus.HardwareProblem,
            0x0104F500 => DeviceStatus.HardwareProblem,
            0x0104F600 => DeviceStatus.Temperature,
            0x0104F800 => DeviceStatus.Temperature,
            0x0104FA00 => DeviceStatus.HardwareProblem,
            0x01051A00 => DeviceStatus.InvalidParameter,
            0x01052000 => DeviceStatus.InvalidCommand,
            0x01052400 => DeviceStatus.InvalidParameter,
            0x01052500 => DeviceStatus.InvalidParameter,
            0x01052600 => DeviceStatus.InvalidParameter,
            0x01052700 => DeviceStatus.InvalidParameter,
            0x01052A00 => DeviceStatus.InvalidCommand,
            0x01052B00 => DeviceStatus.Error,
            0x01052C00 => DeviceStatus.NotAvailable,
            0x01052D00 => DeviceStatus.NotAvailable,
            0x0105FB00 => DeviceStatus.Error,
            0x01062800 => DeviceStatus.Busy,
            0x01062900 => DeviceStatus.Busy,
            0x0142A200 => DeviceStatus.InputEmpty,
            0x0142B200 => DeviceStatus.FilmEmpty,
            0x02000001 => DeviceStatus.Error,
            0x02000002 => DeviceStatus.Busy,
            0x02000003 => DeviceStatus.InvalidCommand,
            0x02000004 => DeviceStatus.Timeout,
            0x02000005 => DeviceStatus.UnsupportedDevice,
            0x02000006 => DeviceStatus.Offline,
            0x09000001 => DeviceStatus.InvalidParameter,
            0x09000002 => DeviceStatus.Offline,
            0x09000003 => DeviceStatus.Error,
            0x09000004 => DeviceStatus.Error,
            0x09000005 => DeviceStatus.Error,
            _ => DeviceStatus.Unknown
        };
    }
}
