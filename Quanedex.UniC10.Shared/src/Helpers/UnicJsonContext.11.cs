/*
 * Declares a System.Text.Json source-generated serializer context. Each JsonSerializable attribute
 * makes the generator emit metadata for that exact type, so the listed command, result and data
 * types can be serialized and deserialized through this context without reflection, and generated
 * code completes the partial class.
 */
namespace Quanedex.UniC10.Shared.Helpers;

using System.Text.Json.Serialization;

using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;



// Output is compact with no indentation, reading matches property names regardless of case, and
// public fields are serialized with properties. Each closed generic, such as UnicResult<byte> or
// List<UidConverter>, needs its own entry, and a type missing from this list has no metadata in
// this context.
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


public partial class UnicJsonContext : JsonSerializerContext
{
}
