/*
 * Keeps a per-user map of form states in memory. The map is loaded from, and saved to, one
 * settings value whose key is built from the current user name, stored as JSON.
 */
using System.Text.Json;
using solreVex.Gui.WinForms.Models;
using solreVex.Services.Settings;
using Serilog;

namespace solreVex.Gui.WinForms.Utils;

internal static class AppState
{
    public static Dictionary<string, FormState> FormStates { get; private set; } = [];

    public static async ValueTask LoadFormStatesAsync(CancellationToken ct)
    {
        // The read is outside the try block, so its exceptions reach the caller; only
        // deserialization errors are caught and logged here.
        var json = await SettingsService.ReadValueFromSqlAsync($"user.window.{Environment.UserName}", ct);
        try
        {
            // A null result becomes an empty map, while a parse error leaves the previous map
            // unchanged.
            FormStates = JsonSerializer.Deserialize<Dictionary<string, FormState>>(json) ?? [];
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Error loading form states");
        }
    }

    public static async ValueTask SaveFormStates(CancellationToken ct)
    {
        var name = $"user.window.{Environment.UserName}";
        try
        {
            var json = JsonSerializer.Serialize(FormStates);
            await SettingsService.SaveValueToSqlAsync(name, json, ct);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Error saving form states");
        }
    }
}
