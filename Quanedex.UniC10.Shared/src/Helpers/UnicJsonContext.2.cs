/*
 * Declares the compile-time System.Text.Json serialization context for the command, result and
 * data types, so the System.Text.Json source generator can emit their serialization metadata into
 * this partial class instead of discovering it by reflection at run time.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;

namespace Quanedex.UniC10.Shared.Helpers;

// Output is compact, and property names match regardless of case when reading. Public fields are
// serialized as well as properties. Each closed generic type needs its own entry:
// UnicResult<string> and UnicResult<byte> are separate, as are List<UidConverter> and
// UidConverter[]. A type with no entry has no metadata in this context.
[JsonSourceGenerationOptions(
    WriteIndented = false,
    PropertyNameCaseInsensitive = true,
    IncludeFields = true)]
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
[JsonSerializable(typeof(bool))]
[JsonSerializable(typeof(int))]
[JsonSerializable(typeof(byte))]
[JsonSerializable(typeof(uint))]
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
public partial class UnicJsonContext : JsonSerializerContext;
