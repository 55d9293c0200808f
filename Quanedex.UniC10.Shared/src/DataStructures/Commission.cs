using System;
using System.Collections.Generic;


namespace Quanedex.UniC10.Shared.DataStructures;

/// <summary>
/// The class which contains all details about a commission.
/// </summary>
public class Commission
{
    /// <summary>
    /// Determines if the commission expects a CardID or not.
    /// </summary>
    public bool HasCardId { get; set; }

    /// <summary>
    /// The number of coding steps. Contains a estimate outside of
    /// <see cref="IEncoder.PrepareCoding(string[])"/> or a precise value inside.
    /// </summary>
    public int EstimatedCodingSteps { get; set; }

    /// <summary>
    /// If <see cref="HasCardId"/> is true it has the information about how many IDs can be written
    /// on the transponder at max.
    /// </summary>
    public string MaxCardId { get; set; } = "";

    /// <summary>
    /// All transponder types which fit to this commission.
    /// </summary>
    public IEnumerable<string> TransponderTypes { get; set; } = Array.Empty<string>();

    /// <summary>
    /// The optional collection which contains additional data to keep with the ID and which are used by the manufacturer.
    /// </summary>
    public IEnumerable<VarData> VarData { get; set; } = Array.Empty<VarData>();
}
