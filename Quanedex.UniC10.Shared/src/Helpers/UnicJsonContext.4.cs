/*
 * Declares a System.Text.Json source-generated serializer context, which builds serialization
 * metadata at compile time for each type named in its attributes so that reads and writes need no
 * runtime reflection. It covers the command type, the result wrapper in several closed generic
 * forms, the data structures they carry, primitives, and the serial-port StopBits and Parity
 * enums.
 */
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;
using System.Text.Json.Serialization;
using static Quanedex.UniC10.Shared.DataStructures.ReaderConnection;


namespace Quanedex.UniC10.Shared.Helpers;



// Output is written without indentation, property names match regardless of case when reading, and
// public fields are serialized alongside properties. A generic wrapper needs one entry per closed
// type argument, because open generics cannot be registered.
[JsonSourceGenerationOptions(WriteIndented = false, PropertyNameCaseInsensitive = true, IncludeFields = true)]

[JsonSerializable(typeof(UnicCommand))]
[JsonSerializable(typeof(UnicResult))]
[JsonSerializable(typeof(UnicResult<string>))]
[JsonSerializable(typeof(UnicResult<byte>))]
[JsonSerializable(typeof(UnicResult<string[]>))]
[JsonSerializable(typeof(UnicResult<TransponderInfo[]>))]
[JsonSerializable(typeof(UnicResult<Commission>))]
[JsonSerializable(typeof(UnicResult<MasterInfo[]>))]
[JsonSerializable(typeof(UnicResult<CodingData>))]
[JsonSerializable(typeof(UnicResult<List<UidConverter>>))]        
[JsonSerializable(typeof(UnicResult<UidConverter[]>))]

[JsonSerializable(typeof(string))]
[JsonSerializable(typeof(string[]))]
[JsonSerializable(typeof(Boolean))]
[JsonSerializable(typeof(Int32))]
[JsonSerializable(typeof(Byte))]
[JsonSerializable(typeof(UInt32))]

[JsonSerializable(typeof(ReaderConnection))]
[JsonSerializable(typeof(IEnumerable<string>))]
[JsonSerializable(typeof(List<string>))]
[JsonSerializable(typeof(Commission))]
[JsonSerializable(typeof(CodingData))]
[JsonSerializable(typeof(TransponderInfo))]
[JsonSerializable(typeof(TransponderInfo[]))]
[JsonSerializable(typeof(MasterInfo))]
[JsonSerializable(typeof(MasterInfo[]))]
[JsonSerializable(typeof(UserInput))]
[JsonSerializable(typeof(UserInput[]))]
[JsonSerializable(typeof(System.IO.Ports.StopBits))]
[JsonSerializable(typeof(System.IO.Ports.Parity))]
[JsonSerializable(typeof(UidConverter))]
[JsonSerializable(typeof(UidConverter[]))]
[JsonSerializable(typeof(List<UidConverter>))]
[JsonSerializable(typeof(VarData))]
[JsonSerializable(typeof(VarData[]))]
[JsonSerializable(typeof(object[]))]
public partial class UnicJsonContext : JsonSerializerContext
{}
