namespace Quanedex.UniC10.Shared.DataStructures;

/// <summary>
/// The struct which defines a part of a master stamp.
/// </summary>
public struct MasterInfo
{
    /// <summary>
    /// The stamp ID.
    /// </summary>
    public string Stamp { get; init; }

    /// <summary>
    /// The type of the stamp.
    /// </summary>
    public string Type { get; init; }
}
