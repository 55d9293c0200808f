/*
 * Names a database provider and its connection string. Provider is read and written as its enum
 * name, not as a number.
 */
using System.Text.Json.Serialization;

using solreVex.Shared.Entities;

namespace solreVex.Shared.Settings;

public sealed class AppDataConnection
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public DataProvider Provider { get; set; }
    public string ConnectionString { get; set; } = "";
}
