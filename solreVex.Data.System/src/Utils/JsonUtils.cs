/*
 * Holds one shared System.Text.Json options instance: compact camelCase output that omits nulls
 * and default values such as 0 or false, and lenient reading that ignores case, comments and
 * trailing commas.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace solreVex.Data.System.Utils
{
    internal static class JsonUtils
    {
        public static JsonSerializerOptions DefaultJsonOptions { get; } = new(JsonSerializerDefaults.General)
        {
            WriteIndented = false,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
            IncludeFields = false,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            PropertyNameCaseInsensitive = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase
        };
    }
}
