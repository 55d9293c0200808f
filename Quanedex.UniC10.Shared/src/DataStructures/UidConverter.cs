namespace Quanedex.UniC10.Shared.DataStructures;

/// <summary>
/// Structure defining converter types for <see cref="IEncoder.ConvertUid(UidConverter, string)"/>.
/// </summary>
/// <param name="name">The name of the converter type. This is equal to the <see cref="TransponderInfo.TransponderType"/>.</param>
/// <param name="id">The id of the converter type. This is identical to the type of the RF transponder specified in the XML commission file.</param>
public readonly struct UidConverter(string name, byte id)
{
    /// <summary>
    /// The name of the converter type. This is equal to the <see cref="TransponderInfo.TransponderType"/>.
    /// </summary>
    public string Name { get; } = name;

    /// <summary>
    /// The id of the converter type. This is identical to the type of the RF transponder specified in the XML commission file.
    /// </summary>
    public byte Id { get; } = id;
}
