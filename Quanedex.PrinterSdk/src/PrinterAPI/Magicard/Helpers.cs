/*
 * Turns one integer from a Magicard native call into a Response: zero becomes Info and anything
 * else Error, the SDK message table supplies the text, and the same number is read again as a
 * device status.
 */
using Quanedex.PrinterSdk.Printer;

namespace Quanedex.PrinterSdk.PrinterAPI.Magicard;

internal static class Helpers
{
    public static Response MapResponse(int code) => new(MapReturnCode(code), MagicardSdk.GetErrorMessage(code), MapPrinterStatus(code));

    public static ResponseKind MapReturnCode(int code) => code switch
    {
        MagicardSdk.RETURN_SUCCESS => ResponseKind.Info,
        _ => ResponseKind.Error
    };

    /// <summary>
    /// Return codes and status values share one integer here, so 0 maps to Ready whether it came as
    /// success or as a ready status.
    /// </summary>
    public static DeviceStatus MapPrinterStatus(int statusInfo) => statusInfo switch
    {
        MagicardSdk.RETURN_INVALID_SESSION => DeviceStatus.InvalidCommand,
        MagicardSdk.RETURN_ERROR => DeviceStatus.InvalidCommand,
        MagicardSdk.STATUS_READY => DeviceStatus.Ready,
        MagicardSdk.STATUS_BUSY => DeviceStatus.Busy,
        MagicardSdk.STATUS_ERROR => DeviceStatus.HardwareProblem,
        MagicardSdk.STATUS_OFFLINE => DeviceStatus.Offline,
        _ => DeviceStatus.Unknown
    };
}
