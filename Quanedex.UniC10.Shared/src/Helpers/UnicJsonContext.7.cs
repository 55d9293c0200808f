using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Results;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text.Json.Serialization;

namespace Quanedex.UniC10.Shared.Helpers;

// ============================================================
// ==================== Options Configuration =================
// ============================================================
[JsonSourceGenerationOptions(
    WriteIndented = false,
    PropertyNameCaseInsensitive = true,
    IncludeFields = true
)]

// ============================================================
// ====================== Core Models =========================
// ============================================================
[JsonSerializable(typeof(UnicCommand))]
[JsonSerializable(typeof(UnicResult))]

// Generic Result Wrappers
[JsonSerializable(typeof(UnicResult<string>))]
[JsonSerializable(typeof(UnicResult<byte>))]
[JsonSerializable(typeof(UnicResult<string[]>))]
[JsonSerializable(typeof(UnicResult<TransponderInfo[]>))]
[JsonSerializable(typeof(UnicResult<Commission>))]
[JsonSerializable(typeof(UnicResult<MasterInfo[]>))]
[JsonSerializable(typeof(UnicResult<CodingData>))]
[JsonSerializable(typeof(UnicResult<List<UidConverter>>))]
[JsonSerializable(typeof(UnicResult<UidConverter[]>))]

// Primitives
[JsonSerializable(typeof(string))]
[JsonSerializable(typeof(string[]))]
[JsonSerializable(typeof(bool))]
[JsonSerializable(typeof(int))]
[JsonSerializable(typeof(byte))]
[JsonSerializable(typeof(uint))]

// Common Collections
[JsonSerializable(typeof(ReaderConnection))]
[JsonSerializable(typeof(IEnumerable<string>))]
[JsonSerializable(typeof(List<string>))]

// ============================================================
// ================== Data Structures =========================
// ============================================================
[JsonSerializable(typeof(Commission))]
[JsonSerializable(typeof(CodingData))]
[JsonSerializable(typeof(TransponderInfo))]
[JsonSerializable(typeof(TransponderInfo[]))]
[JsonSerializable(typeof(MasterInfo))]
[JsonSerializable(typeof(MasterInfo[]))]
[JsonSerializable(typeof(UserInput))]
[JsonSerializable(typeof(UserInput[]))]
[JsonSerializable(typeof(StopBits))]
[JsonSerializable(typeof(Parity))]
[JsonSerializable(typeof(UidConverter))]
[JsonSerializable(typeof(UidConverter[]))]
[JsonSerializable(typeof(List<UidConverter>))]
[JsonSerializable(typeof(VarData))]
[JsonSerializable(typeof(VarData[]))]
[JsonSerializable(typeof(object[]))]
public partial class UnicJsonContext : JsonSerializerContext
{
}
