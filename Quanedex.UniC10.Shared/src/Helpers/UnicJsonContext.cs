/*
 * Supplies System.Text.Json source-generated serialization metadata for a fixed set of types:
 * commands and results, data structures, serial-port settings, UID converters and debug values.
 * Callers pass this context, or one of its generated type-info properties, to the serializer in
 * place of reflection. Each type must be listed separately, so every closed generic such as
 * UnicResult<T> and each array or list form gets its own attribute.
 */
#pragma warning disable CS8618

namespace Quanedex.UniC10.Shared.Helpers;

using System.IO.Ports;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;


// Output is written on one line, property names match case-insensitively when reading, and public
// fields are serialized alongside properties. A type that is not listed below has no metadata in
// this context, so serializing it through the context fails rather than falling back to
// reflection.
[JsonSourceGenerationOptions(
    WriteIndented = false,
    PropertyNameCaseInsensitive = true,
    IncludeFields = true
)]
#region UnicResult
[JsonSerializable(typeof(UnicCommand))]
[JsonSerializable(typeof(UnicResult))]
[JsonSerializable(typeof(UnicResult<string>))]
[JsonSerializable(typeof(UnicResult<byte>))]
[JsonSerializable(typeof(UnicResult<string[]>))]
[JsonSerializable(typeof(UnicResult<TransponderInfo[]>))]
[JsonSerializable(typeof(UnicResult<Commission>))]
[JsonSerializable(typeof(UnicResult<MasterInfo[]>))]
[JsonSerializable(typeof(UnicResult<CodingData>))]
[JsonSerializable(typeof(UnicResult<System.Collections.Generic.List<UidConverter>>))]
[JsonSerializable(typeof(UnicResult<UidConverter[]>))]
#endregion
#region Basic types
[JsonSerializable(typeof(string))]
[JsonSerializable(typeof(string[]))]
[JsonSerializable(typeof(bool))]
[JsonSerializable(typeof(int))]
[JsonSerializable(typeof(byte))]
[JsonSerializable(typeof(uint))]
#endregion
#region DataStructures
[JsonSerializable(typeof(ReaderConnection))]
[JsonSerializable(typeof(System.Collections.Generic.IEnumerable<string>))]
[JsonSerializable(typeof(System.Collections.Generic.List<string>))]
[JsonSerializable(typeof(Commission))]
[JsonSerializable(typeof(CodingData))]
[JsonSerializable(typeof(TransponderInfo))]
[JsonSerializable(typeof(TransponderInfo[]))]
[JsonSerializable(typeof(MasterInfo))]
[JsonSerializable(typeof(MasterInfo[]))]
[JsonSerializable(typeof(UserInput))]
[JsonSerializable(typeof(UserInput[]))]
#endregion
#region Configuration
[JsonSerializable(typeof(StopBits))]
[JsonSerializable(typeof(Parity))]
#endregion
#region UID converter
[JsonSerializable(typeof(UidConverter))]
[JsonSerializable(typeof(UidConverter[]))]
[JsonSerializable(typeof(System.Collections.Generic.List<UidConverter>))]
#endregion
#region Debug
[JsonSerializable(typeof(VarData))]
[JsonSerializable(typeof(VarData[]))]
[JsonSerializable(typeof(object[]))]
#endregion
public partial class UnicJsonContext : JsonSerializerContext
{
}
