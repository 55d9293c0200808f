/*
 * Stores named settings records in the system database, where each record maps string keys to
 * objects and is found by its Name. Window state goes under "user.window." plus the user name, the
 * license under "global.license" and the schema version under "db". Every read goes through
 * GetValues, which opens a short-lived context and returns an empty dictionary when the record is
 * missing or the query fails. GetValue then pulls typed entries out of that dictionary.
 */
using solreVex.Shared.Models;
using solreVex.SystemData;
using Microsoft.EntityFrameworkCore;
using Serilog;

namespace solreVex.Services;

public partial class SettingsService
{
    private readonly ILogger _logger;

    public SettingsService()
    {
        _logger = Log.ForContext<SettingsService>();
    }

    public void SaveWindowState(string userName, Dictionary<string, object> values)
    {
        // The prefix keeps per-user records apart from the global names, so user "admin" is stored
        // as "user.window.admin".
        userName = "user.window." + userName;
        SetValues(userName, values);
    }

    public Dictionary<string, object> RestoreWindowState(string userName)
    {
        // Uses the same prefix as SaveWindowState. An unknown user yields an empty dictionary
        // rather than null.
        userName = "user.window." + userName;
        return GetValues(userName);
    }

    public void SaveLicense(string serial, string key)
    {
        var obj = new Dictionary<string, object>
        {
            { "key", key },
            { "serial", serial }
        };
        SetValues("global.license", obj);
    }

    public (string Serial, string Key) GetLicense()
    {
        var values = GetValues("global.license");
        var serial = GetValue<string>("serial", values);
        var key = GetValue<string>("key", values);
        // Missing or non-string entries become empty strings, so callers always get two non-null
        // strings.
        serial ??= "";
        return (serial, key ?? "");
    }

    private void SetDatabaseVersion(string version)
    {
        var obj = new Dictionary<string, object>
        {
            { "version", version }
        };
        SetValues("db", obj);
    }

    public string GetDatabaseVersion()
    {
        var values = GetValues("db");
        var version = GetValue<string>("version", values);

        // Logs the raw value, which is null when no "db" record or "version" key exists.
        _logger.Information("Database Version = '{0}'", version);

        // The "?" fallback makes Version.Parse in CheckDbVersion throw, and that check then
        // returns false.
        return version ?? "?";
    }

    public string GetDatabaseName()
    {
        // Reads the database name from the connection of a fresh context, which is disposed on
        // return.
        using var context = SystemDbContextFactory.Build();
        return context.Database.GetDbConnection().Database;
    }

    public void UpdateDatabaseVersion()
    {
        try
        {
            var version = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version;
            SetDatabaseVersion(version.ToString());
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Exception while updating db version.");
            _logger.Error(ex.Message);
        }
    }

    public bool CheckDbVersion()
    {
        try
        {
            var dbVer = GetDatabaseVersion();
            var currentVer = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version;
            return Version.Parse(dbVer).Equals(currentVer);
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Exception while checking db version.");
            _logger.Error(ex.Message);
            return false;
        }
    }

    private Dictionary<string, object> GetValues(string name)
    {
        try
        {
            using var context = SystemDbContextFactory.Build();
            // If several records share the name, only the first one's Values is used.
            var setting = context.Settings.Where(x => x.Name == name).Select(p => p.Values).FirstOrDefault();
            if (setting is null)
            {
                return new Dictionary<string, object>();
            }

            return setting;
        }
        catch (Exception ex)
        {
            // Errors are logged and an empty dictionary is returned, so settings reads never throw
            // to callers.
            _logger.Error("Exception while reading settings '{0}' from database.", name);
            _logger.Error(ex.Message);
            return new Dictionary<string, object>();
        }
    }

    /// <summary>
    /// The lookup goes in this order: a missing key gives default, a value already of type T is
    /// returned as is, and a JsonElement is deserialized. Any other type gives default, so an int
    /// stored under a key read as string yields null.
    /// </summary>
    public static T? GetValue<T>(string name, Dictionary<string, object> values)
    {
        if (!values.TryGetValue(name, out var obj))
        {
            return default;
        }

        if (obj is T value)
        {
            return value;
        }

        if (obj is System.Text.Json.JsonElement json)
        {
            return ToObject<T>(json);
        }

        return default;
    }

    private static T? ToObject<T>(System.Text.Json.JsonElement element)
    {
        try
        {
            // Deserializes the element's raw JSON text, so an element whose text is "\"x\""
            // becomes "x" for T = string. Any failure, such as a type mismatch, yields default.
            var json = element.GetRawText();
            return System.Text.Json.JsonSerializer.Deserialize<T>(json);
        }
        catch
        {
            return default;
        }
    }
}
