/*
 * Mirrors the settings file: a log level text defaulting to "Info", and named connections that
 * stay empty when the file lists none.
 */
namespace solreVex.Shared.Settings;

internal sealed class AppSettingsJsonModel
{
    public string LogLevel { get; set; } = "Info";

    public Dictionary<string, AppDataConnection> Connections { get; set; } = [];
}
