namespace solreVex.Data.Aeos.Models;

/// <summary>
///     Model for free field data as loaded from the AEOS `ext_freefield` table.
/// </summary>
internal class FreeFieldData
{
    /// <summary>
    ///     Carrier object id which this free field belongs to.
    /// </summary>
    public long ObjectId { set; get; }

    /// <summary>
    ///     Name of the free field (e.g. "_DoorAccess").
    /// </summary>
    public string Name { set; get; } = "";

    /// <summary>
    ///     Value of the free field.
    /// </summary>
    public string Value { set; get; } = "";
}
