using System.IO.Ports;


namespace Quanedex.UniC10.Shared.DataStructures;

/// <summary>
/// Option for reader connection. Use this with <see cref="IEncoder.GetConnectedComPort()"/> and <see cref="IEncoder.CheckReaderConnection()"/>.
/// </summary>
public enum ReaderConnection
{
    /// <summary>
    /// The connection to the controller is established and the interface can be used.
    /// </summary>
    ReaderConnected,

    /// <summary>
    /// The connection to the controller is not established. No reader is setup properly or no reader is
    /// connected correctly.
    /// </summary>
    ReaderNotConnected,

    /// <summary>
    /// Means the connection is deferred until next hardware call of UniC10 via <see cref="IEncoder.SyncCode(CodingData, bool)"/>.
    /// </summary>
    ReaderAutoConnectMode
}


/// <summary>
/// Option describing source of a <see cref="UserInput"/> information.
/// </summary>
public enum UserInputSource
{
    /// <summary>
    /// The values follow declaration order from zero; inserting a member renumbers every value
    /// after it.
    /// </summary>
    Human,
    ReadFromSelf,
    Ocr,
    OcrManual
}


/// <summary>
/// Option of <see cref="UserInput"/> type.
/// </summary>
public enum UserInputType
{
    /// <summary>
    /// Decides how coding scripts resolve the input Name: as card ID number, as a VarData element
    /// or as an external data source.
    /// </summary>
    CardIdNumber,
    VarData,
    ExtDataSrc
}


/// <summary>
/// Option of <see cref="VarData"/> type.
/// </summary>
public enum VarDataType
{
    /// <summary>
    /// Hex is the type ParseVarData assigns to two-part members; the numeric order of the members
    /// must stay stable for anything storing them as integers.
    /// </summary>
    Hex,
    Dec,
    Bcd,
    Ascii,

}
