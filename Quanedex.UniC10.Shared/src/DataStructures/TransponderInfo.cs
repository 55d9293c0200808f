namespace Quanedex.UniC10.Shared.DataStructures;


/// <summary>
/// A struct which contains information about a RF transponder.
/// </summary>
public readonly struct TransponderInfo
{
    /// <summary>
    /// An array of all transponder types which are supported by this encoder and the commission.
    /// </summary>
    public static string[] TransponderTypes { get; } =
    [
        "LegicPrime", 
        "LegicAdvant",
        "MifareClassic1k",
        "MifareClassic4k",
        "MifareUltralight",
        "Desfire",
        "Hitag1",
        "Hitag2",
        "HitagS",
        "EM4102",
        "IRCoding",
        "Q5_T55x7",
        "Titan",
        "ICodeSLI",
        "TagIT",
        "SLE4442",
        "MifareSAMAV2",
        "GemaltoDotNet",
        "Gen2",
        "PrintOnly",
    ];    

    /// <summary>
    /// The UID of the transponder.
    /// </summary>
    public string Uid { get; init; }

    /// <summary>
    /// The type of the transponder as a string.
    /// </summary>
    public string TransponderType { get; init; }

    /// <summary>
    /// Undocumented yet (empty string always).
    /// </summary>
    public string Description { get; init; }

    /// <summary>
    /// The type of the chip as integer. 0 (zero) for known types.
    /// </summary>
    public string Chip { get; init; }

    /// <summary>
    /// It's the version of the chip as integer. 0 (zero) means it is unknown or is not available.
    /// </summary>
    public string ChipVersion { get; init; }
}
