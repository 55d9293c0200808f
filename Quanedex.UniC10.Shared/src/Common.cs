namespace Quanedex.UniC10.Shared;

/// <summary>
/// Separators of the native plugin's strings (moved from IEncoder: net48 interfaces hold no constants).
/// </summary>
public static class Common
{
    /// <summary>
    /// ASCII: Start of Text. Used as a marker to indicate the start of a text field.
    /// </summary>
    public const char STX = '\x02';

    /// <summary>
    /// ASCII: End of Text. Used as a marker to indicate the end of a text field.
    /// </summary>
    public const char ETX = '\x03';

    /// <summary>
    /// Separates the entries of a list.
    /// </summary>
    public const char SEPARATOR = STX;

    /// <summary>
    /// Separates the fields of one entry.
    /// </summary>
    public const char SEPARATOR2 = ETX;
}
