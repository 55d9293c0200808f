namespace Quanedex.UniC10.Shared.Helpers;

using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

#pragma warning disable SYSLIB1039 // For Source Generator
/// <param name="WriteIndented">Bool - Whether the output JSON is pretty-printed (indented with newlines) or compact (single line). Example: true produces indented JSON with newlines and spaces, false produces single-line JSON.</param>
/// <param name="PropertyNameCaseInsensitive">Bool - Whether JSON property name matching is case-sensitive (strict) or case-insensitive (tolerant). Example: true allows "firstName" to match "FirstName", false treats them as different.</param>
/// <param name="IncludeFields">Bool - Whether to consider public class fields for serialization (not just properties). Example: true serializes both properties and fields, false serializes only properties.</param>
[JsonSourceGenerationOptions(WriteIndented = false,
    PropertyNameCaseInsensitive = true,
    IncludeFields = true),
    JsonSerializable(typeof(UidConverter)),
    JsonSerializable(typeof(UidConverter[])),
    JsonSerializable(typeof(List<UidConverter>)),
    JsonSerializable(typeof(VarData)),
    JsonSerializable(typeof(VarData[])),
    JsonSerializable(typeof(object[])),
    JsonSerializable(typeof(UnicCommand)),
    JsonSerializable(typeof(UnicResult)),
    JsonSerializable(typeof(UnicResult<string>)),
    JsonSerializable(typeof(UnicResult<byte>)),
    JsonSerializable(typeof(UnicResult<string[]>)),
    JsonSerializable(typeof(UnicResult<TransponderInfo[]>)),
    JsonSerializable(typeof(UnicResult<Commission>)),
    JsonSerializable(typeof(UnicResult<MasterInfo[]>)),
    JsonSerializable(typeof(UnicResult<CodingData>)),
    JsonSerializable(typeof(UnicResult<List<UidConverter>>)),
    JsonSerializable(typeof(UnicResult<UidConverter[]>)),
    JsonSerializable(typeof(string)),
    JsonSerializable(typeof(string[])),
    JsonSerializable(typeof(bool)),
    JsonSerializable(typeof(int)),
    JsonSerializable(typeof(byte)),
    JsonSerializable(typeof(uint)),
    JsonSerializable(typeof(ReaderConnection)),
    JsonSerializable(typeof(IEnumerable<string>)),
    JsonSerializable(typeof(List<string>)),
    JsonSerializable(typeof(Commission)),
    JsonSerializable(typeof(CodingData)),
    JsonSerializable(typeof(TransponderInfo)),
    JsonSerializable(typeof(TransponderInfo[])),
    JsonSerializable(typeof(MasterInfo)),
    JsonSerializable(typeof(MasterInfo[])),
    JsonSerializable(typeof(UserInput)),
    JsonSerializable(typeof(UserInput[]))
    ]
[JsonSerializable(typeof(System.IO.Ports.StopBits))]
[JsonSerializable(typeof(System.IO.Ports.Parity))]
public partial class UnicJsonContext : JsonSerializerContext
{
}
