namespace Quanedex.UniC10.Shared.DataStructures;

/// <summary>
/// Class containing information about a validation result.
/// </summary>
public class ValidationResult
{
    /// <summary>
    /// True if the provided data was valid.
    /// </summary>
    public bool IsSuccess { get; set; }

    /// <summary>
    /// Message describing which (or why) validation failed.
    /// </summary>
    public string Message { get; set; } = "";
}
