using System.Runtime.InteropServices;

namespace Quanedex.PrinterSdk.PrinterAPI.Magicard;

// Stand-ins for the magapi.dll types this SDK passes: card positions of ID_MoveCard, the version
// structure of ID_SDKVersion and the printer families of ID_PrinterType.

/// <summary>
/// Marshalled as one byte (see MagicardSdk.MoveCard).
/// </summary>
internal enum CardPosition : byte
{
    Eject = 0,
    Reject = 1,
    ContactEncoder = 2,
    ContactlessEncoder = 3,
    MagEncoder = 4,
}

[StructLayout(LayoutKind.Sequential)]
internal struct SdkVersion
{
    public int Major;
    public int Minor;
    public int Build;
    public int Private;
}

/// <summary>
/// None is what the SDK answers for a printer it cannot identify.
/// </summary>
internal enum PrinterType
{
    None = 0,
    Enduro = 1,
    Rio = 2,
    RioPro360 = 3,
    Aota = 4,
}
