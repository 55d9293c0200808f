using System.Text.Json.Serialization;
using Quanedex.UniC10.Shared.Results;

namespace Quanedex.UniC10.Shared.Extensions;

/// <summary>
/// Context for the command envelope ComProtocol sends: { CommandId: int } with Data left out when null.
/// </summary>
[JsonSourceGenerationOptions(WriteIndented = false, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull)]
[JsonSerializable(typeof(UnicRequest), TypeInfoPropertyName = "UnicCommand")]
public partial class JsonSourceGenerationContext : JsonSerializerContext;
