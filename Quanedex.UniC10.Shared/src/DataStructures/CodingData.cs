using System;
using System.Collections.Generic;


namespace Quanedex.UniC10.Shared.DataStructures;

/// <summary>
/// The class which contains all informations about the transponder and the current coding step.
/// </summary>
public class CodingData
{
    /// <summary>
    /// Sleeping time before transponder detection in 10ms steps.
    /// </summary>
    public int SearchSleep { get; set; }

    /// <summary>
    /// Xceed coded the chip type, identical with "Q" chipcode byte in UniC10-Command lib.
    /// </summary>
    public int ChipType { get; set; }

    /// <summary>
    /// Xceed coded the chip version type, identical with "D" chipcode byte in UniC10-Command lib.
    /// </summary>
    public int ChipVersion { get; set; }

    /// <summary>
    /// The transponder ID, identical with "cardid"-element in Xceed.XML
    /// </summary>
    public string CardId { get; set; } = "";

    /// <summary>
    /// The collection of VarData elements.
    /// </summary>
    public IEnumerable<VarData> VarData { get; set; } = Array.Empty<VarData>();

    /// <summary>
    /// The UID of the transponder before coding started.
    /// </summary>
    public string CardUid { get; set; } = "";

    /// <summary>
    /// The transponders ID after coding process. This is null before the coding is complete.
    /// Use <see cref="CardId"/> instead to read the transponder ID while coding.
    /// See <see cref="IEncoder.SyncCode(CodingData, bool)"/> for more information.
    /// </summary>
    public string CardIdAfterCode { get; set; } = "";

    /// <summary>
    /// The type of the transponder after coding process. This is null before the coding is complete.
    /// Use <see cref="IEncoder.GetLoadedCommissionTransType()"/> instead to read the
    /// transponder type while coding.
    /// See <see cref="IEncoder.SyncCode(CodingData, bool)"/> for more information.
    /// </summary>
    public string TransTypeAfterCode { get; set; } = "";

    /// <summary>
    /// The user inputs given by the user or an external database.
    /// </summary>
    public IEnumerable<UserInput> UserInputs { get; set; } = Array.Empty<UserInput>();
}
