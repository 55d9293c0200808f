/*
 * Declares a System.Text.Json source-generated serializer context that carries compile-time
 * serialization metadata for the command and result messages, their payload structures, the
 * serial-port enums and several primitive and collection types. Code that passes this context to
 * the serializer reads and writes only the types listed here. Each closed generic form, such as a
 * result wrapping a string array or a list of converters, is listed separately because it needs
 * its own metadata.
 */
using System.Collections.Generic;
using System.IO.Ports;
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;
using System.Text.Json.Serialization;

namespace Quanedex.UniC10.Shared.Helpers;

// These options apply to every listed type. Output is compact, with no indentation. Property names
// match regardless of case when reading, so "Name" and "name" both bind. Public fields are
// serialized along with properties.
[JsonSourceGenerationOptions(
    WriteIndented = false, 
    PropertyNameCaseInsensitive = true,
    IncludeFields = true)]

// Top-level messages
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
//Base types
[JsonSerializable(typeof(string))]
[JsonSerializable(typeof(string[]))]
[JsonSerializable(typeof(bool))]
[JsonSerializable(typeof(int))]
[JsonSerializable(typeof(byte))]
[JsonSerializable(typeof(uint))]

[JsonSerializable(typeof(ReaderConnection))]

// Top-level collections
[JsonSerializable(typeof(IEnumerable<string>))]
[JsonSerializable(typeof(List<string>))]

// Data structures
[JsonSerializable(typeof(Commission))]
[JsonSerializable(typeof(CodingData))]
[JsonSerializable(typeof(TransponderInfo))]
[JsonSerializable(typeof(TransponderInfo[]))]
[JsonSerializable(typeof(MasterInfo))]
[JsonSerializable(typeof(MasterInfo[]))]
[JsonSerializable(typeof(UserInput))]
[JsonSerializable(typeof(UserInput[]))]

// Enums
[JsonSerializable(typeof(System.IO.Ports.StopBits))]
[JsonSerializable(typeof(System.IO.Ports.Parity))]

// UID conversions
[JsonSerializable(typeof(UidConverter))]
[JsonSerializable(typeof(UidConverter[]))]
[JsonSerializable(typeof(List<UidConverter>))]

// Variable data
[JsonSerializable(typeof(VarData))]
[JsonSerializable(typeof(VarData[]))]

// Generic objects
[JsonSerializable(typeof(object[]))]
public partial class UnicJsonContext : JsonSerializerContext;
