using solreVex.Data.System;
using Serilog;
using System.Reflection;
using System.Security.Cryptography;

namespace solreVex.Services.Settings;

public static class SettingsService
{
	private static readonly ILogger Logger;

	static SettingsService ()
	{
		Logger = Log.ForContext(typeof(SettingsService));
	}

	/// <summary>
	///   Saves the value of the public property 'Value', of an object
	///   of type 'SettingValue' that is associated with the key as text to the
	///   database.
	/// </summary>
	/// <param name="key">The name associated with the value</param>
	/// <param name="value">A string value to save</param>
	/// <param name="ct">Cancellation token for aborting task</param>
	public static async ValueTask SaveValueToSqlAsync (string key, string value, CancellationToken ct)
	{
		var ctx = SystemDbContextFactory.Build();

		try {
			await ctx.WriteSettingsStringAsync(key, value, ct);
		} finally {
			await ctx.DisposeAsync();
		}
	}


	/// <summary>
	///   Load the content of key 'key' from a row with the name 'key'
	///   Returns the column 'value' of this row.
	/// </summary>
	/// <param name="key">The key</param>
	/// <param name="ct">Cancellation token for aborting task</param>
	public static async ValueTask<string?> ReadValueFromSqlAsync (string key, CancellationToken ct)
	{
		var ctx = SystemDbContextFactory.Build();
		try {
			return await ctx.ReadSettingsStringAsync(key, ct);
		} finally {
			await ctx.DisposeAsync();
		}
	}

	/// <summary>
	///   Saves the license to the global settings
	/// </summary>
	/// <param name="serial">The serial of the license</param>
	/// <param name="value">The license value</param>
	/// <param name="ct">Cancellation token for aborting task</param>
	public static async ValueTask SaveLicenseAsync (string serial, string value, CancellationToken ct)
	{
		var license = new Dictionary<string, string> {
			["value"] = value,
			["serial"] = serial
		};

		var ctx = SystemDbContextFactory.Build();
		try {
			await ctx.WriteSettingsObjectAsync("global.license", license, ct);
		} finally {
			await ctx.DisposeAsync();
		}
	}

	/// <summary>
	///   Gets the serial and the value of the license from the global settings.
	///   Returns empty strings if no license is saved.
	/// </summary>
	/// <param name="ct">Cancellation token for aborting task</param>
	public static async ValueTask<(string serial, string value)> GetLicenseAsync (CancellationToken ct)
	{
		var ctx = SystemDbContextFactory.Build();
		try {
			var license = await ctx.ReadSettingsObjectAsync<Dictionary<string, string>>("global.license", ct);
			if(license is null)
				return ("", "");
			return (license["serial"], license["value"]);
		} finally {
			await ctx.DisposeAsync();
		}
	}


	private static async ValueTask SetDatabaseVersionAsync (string version, CancellationToken ct)
	{
		var ctx = SystemDbContextFactory.Build();
		try {
			await ctx.WriteSettingsStringAsync("db", version, ct);
		} finally {
			await ctx.DisposeAsync();
		}
	}


	private static async ValueTask<string> GetDatabaseVersionAsync (CancellationToken ct)
	{
		var ctx = SystemDbContextFactory.Build();
		try {
			var databaseVersion = await ctx.ReadSettingsStringAsync("db", ct) ?? "";
			if(string.IsNullOrEmpty(databaseVersion))
				databaseVersion = "0";
			Logger.Information("Database Version = '{0}'", databaseVersion);
			return databaseVersion;
		} finally {
			await ctx.DisposeAsync();
		}
	}


	public static string GetDatabaseName ()
	{
		using var ctx = SystemDbContextFactory.Build();
		return ctx.GetDatabaseName();
	}


	public static async ValueTask<string> GetSeedAsync (CancellationToken ct)
	{
		var ctx = SystemDbContextFactory.Build();
		try {
			return await ctx.GetDatabaseSeedAsync(ct);
		} finally {
			await ctx.DisposeAsync();
		}
	}


	public static async ValueTask InitSettingsAsync (CancellationToken ct)
	{
		await UpdateDatabaseVersionAsync(ct);

		// create password seed
		var ctx = SystemDbContextFactory.Build();
		try {
			var seed = await ctx.ReadSettingsStringAsync("global.seed", ct);
			if(string.IsNullOrEmpty(seed)) {
				seed = RandomNumberGenerator.GetHexString(32, true);
				await ctx.WriteSettingsStringAsync("global.seed", seed, ct);
			}
		} finally {
			await ctx.DisposeAsync();
		}
	}

	private static async ValueTask UpdateDatabaseVersionAsync (CancellationToken ct)
	{
		try {
			await SetDatabaseVersionAsync((Assembly.GetEntryAssembly()?.GetName().Version)!.ToString(), ct);
		} catch(Exception e) {
			Logger.Error(e, "Exception while updating DB version. Message = '{msg}'", e.Message);
		}
	}

	/// <summary>
	///   compares version number of the db with the version number of the entry assembly (the running program)
	/// </summary>
	/// <param name="ct">Cancellation token for aborting task</param>
	public static async Task<VersionInfo> CheckDbVersionAsync (CancellationToken ct)
	{
		var version = new VersionInfo();
		try {
			version.ApplicationVersion = Assembly.GetEntryAssembly()!.GetName().Version;
			version.DatabaseVersion = Version.Parse(await GetDatabaseVersionAsync(ct));
		} catch(Exception e) {
			Logger.Error(e, "Exception while checking DB version. Message = '{msg}'", e.Message);
		}

		return version;
	}
}
