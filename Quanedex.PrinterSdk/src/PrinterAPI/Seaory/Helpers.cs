/*
 * Turns a numeric result code from the Seaory SDK into the library's Response by combining three
 * separate lookups: a severity level chosen by numeric range, a device status chosen by exact
 * match, and the message text from SeaorySdk.GetErrorMessage. The level and status tables are
 * independent, so a code can be valid in one and absent from the other. MapResponseCode is the
 * single entry point, and the printer class passes it the result of each SDK command or status
 * query.
 */
using System.Runtime.CompilerServices;
using Quanedex.PrinterSdk.Enums;
using Quanedex.PrinterSdk.Printer;

namespace Quanedex.PrinterSdk.PrinterAPI.Seaory;

/// <summary>
/// Stateless; every member works only from the code passed in.
/// </summary>
internal static class Helpers
{
    /// <summary>
    /// Serves both command results and status queries, so success (0) always yields an Info
    /// response whose status is Ready.
    /// </summary>
    public static Response MapResponseCode(uint code)
    {
        var level = MapLevel(code);
        // Arguments are evaluated in order, so if MapStatus throws for an unlisted code, no
        // Response is built and GetErrorMessage is never called; the exception reaches the caller.
        // For example, code 5 gets level Error from MapLevel but then throws here.
        var status = MapStatus(code);
        return new Response(level, SeaorySdk.GetErrorMessage(code), status);
    }

    /// <summary>
    /// Range-based, so any uint gets a level without throwing. The arms are tried top to bottom: 0
    /// is Info, 1 to 65536 is Error, above 131072 is Warning, and 65537 through 131072 fall to the
    /// default Error. Worked example: 65601 is neither below 65537 nor above 131072, so it is
    /// Error, while 131073 is Warning.
    /// </summary>
    private static ResponseKind MapLevel(uint code)
    {
        return code switch
        {
            0u => ResponseKind.Info,
            < 65537u => ResponseKind.Error,
            > 131072u => ResponseKind.Warning,
            _ => ResponseKind.Error,
        };
    }

    /// <summary>
    /// Exact-match table with no ranges; success (0) is Ready. Any code not listed throws
    /// SwitchExpressionException carrying the code, so each new code needs its own arm. Codes above
    /// 131072, which MapLevel treats as warnings, map to low-supply or generic error statuses.
    /// </summary>
    private static DeviceStatus MapStatus(uint code)
    {
        // Codes 65537 to 69698 fall in MapLevel's Error band, so ribbon, film, jam and door
        // statuses arrive with an Error level. Low-supply statuses such as RibbonLow and InputLow
        // come only from codes above 131072 and so always pair with a Warning level. Codes such as
        // 131075 pair a Warning level with a generic Error status.
        return code switch
        {
            0u => DeviceStatus.Ready,
            65537u => DeviceStatus.HardwareProblem,
            65538u => DeviceStatus.HardwareProblem,
            65539u => DeviceStatus.HardwareProblem,
            65540u => DeviceStatus.HardwareProblem,
            65541u => DeviceStatus.HardwareProblem,
            65542u => DeviceStatus.HardwareProblem,
            65543u => DeviceStatus.HardwareProblem,
            65544u => DeviceStatus.HardwareProblem,
            65545u => DeviceStatus.HardwareProblem,
            65546u => DeviceStatus.HardwareProblem,
            65552u => DeviceStatus.MediaJam,
            65553u => DeviceStatus.MediaJam,
            65554u => DeviceStatus.MediaJam,
            65555u => DeviceStatus.MediaJam,
            65556u => DeviceStatus.MediaJam,
            65557u => DeviceStatus.MediaJam,
            65558u => DeviceStatus.MediaJam,
            65559u => DeviceStatus.MediaJam,
            65560u => DeviceStatus.MediaJam,
            65561u => DeviceStatus.MediaJam,
            65562u => DeviceStatus.MediaJam,
            65563u => DeviceStatus.MediaJam,
            65569u => DeviceStatus.DoorOpen,
            65570u => DeviceStatus.DoorOpen,
            65571u => DeviceStatus.RejectFull,
            65572u => DeviceStatus.MediaJam,
            65585u => DeviceStatus.HardwareProblem,
            65586u => DeviceStatus.HardwareProblem,
            65587u => DeviceStatus.HardwareProblem,
            65588u => DeviceStatus.HardwareProblem,
            65589u => DeviceStatus.HardwareProblem,
            65601u => DeviceStatus.RibbonEmpty,
            65602u => DeviceStatus.RibbonError,
            65603u => DeviceStatus.RibbonError,
            65604u => DeviceStatus.RibbonError,
            65605u => DeviceStatus.RibbonEmpty,
            65606u => DeviceStatus.RibbonEmpty,
            65607u => DeviceStatus.RibbonError,
            65608u => DeviceStatus.RibbonError,
            65609u => DeviceStatus.RibbonError,
            65610u => DeviceStatus.RibbonError,
            65617u => DeviceStatus.MediaJam,
            65618u => DeviceStatus.MediaJam,
            65619u => DeviceStatus.MediaJam,
            65630u => DeviceStatus.MediaJam,
            65631u => DeviceStatus.MediaJam,
            65633u => DeviceStatus.InvalidParameter,
            65634u => DeviceStatus.InvalidParameter,
            65635u => DeviceStatus.InvalidParameter,
            65649u => DeviceStatus.FilmEmpty,
            65650u => DeviceStatus.FilmError,
            65651u => DeviceStatus.FilmEmpty,
            65652u => DeviceStatus.FilmError,
            65653u => DeviceStatus.FilmEmpty,
            65654u => DeviceStatus.FilmEmpty,
            65655u => DeviceStatus.FilmError,
            65656u => DeviceStatus.FilmError,
            65657u => DeviceStatus.FilmError,
            65658u => DeviceStatus.FilmError,
            65697u => DeviceStatus.InvalidCommand,
            65698u => DeviceStatus.InvalidParameter,
            65699u => DeviceStatus.Error,
            65700u => DeviceStatus.InvalidCommand,
            65701u => DeviceStatus.InvalidCommand,
            65702u => DeviceStatus.InvalidCommand,
            65703u => DeviceStatus.Error,
            69633u => DeviceStatus.Error,
            69634u => DeviceStatus.Error,
            69635u => DeviceStatus.Error,
            69636u => DeviceStatus.Error,
            69637u => DeviceStatus.Error,
            69638u => DeviceStatus.Error,
            69639u => DeviceStatus.Error,
            69640u => DeviceStatus.Error,
            69641u => DeviceStatus.Error,
            69642u => DeviceStatus.Error,
            69643u => DeviceStatus.Error,
            69644u => DeviceStatus.Error,
            69645u => DeviceStatus.Error,
            69646u => DeviceStatus.Error,
            69647u => DeviceStatus.Error,
            69649u => DeviceStatus.RibbonError,
            69650u => DeviceStatus.NotAvailable,
            69651u => DeviceStatus.Error,
            69652u => DeviceStatus.InputEmpty,
            69653u => DeviceStatus.Error,
            69664u => DeviceStatus.Error,
            69665u => DeviceStatus.Error,
            69666u => DeviceStatus.Error,
            69667u => DeviceStatus.Error,
            69668u => DeviceStatus.Error,
            69669u => DeviceStatus.Error,
            69670u => DeviceStatus.Error,
            69671u => DeviceStatus.Error,
            69680u => DeviceStatus.NotAvailable,
            69681u => DeviceStatus.Error,
            69696u => DeviceStatus.Error,
            69697u => DeviceStatus.Error,
            69698u => DeviceStatus.Error,
            131073u => DeviceStatus.RibbonLow,
            131074u => DeviceStatus.InputLow,
            131075u => DeviceStatus.Error,
            131076u => DeviceStatus.Error,
            131077u => DeviceStatus.InputLow,
            131078u => DeviceStatus.InputLow,
            131081u => DeviceStatus.Error,
            131082u => DeviceStatus.Error,
            131089u => DeviceStatus.Error,
            131092u => DeviceStatus.Error,
            _ => throw new SwitchExpressionException(code),
        };
    }
}
