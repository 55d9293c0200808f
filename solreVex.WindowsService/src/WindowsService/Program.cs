/*
 * Runs the program as a Windows service. Settings are set up first, then the database version and
 * license are checked; a failed check ends the process with exit code 1 before any host is built.
 * After that a generic host with Serilog logging runs the background worker until shutdown.
 */
using solreVex.Services.License;
using solreVex.Services.Settings;
using solreVex.Shared.Settings;
using Serilog;

namespace solreVex.WindowsService;

internal static class Program
{
    public static async Task Main(string[] args)
    {
        // Runs before the checks below. The argument is false when "--portable" is among the
        // arguments.
        AppSettings.Init(!args.Contains("--portable"));
	    await CheckLicenseAsync(CancellationToken.None);

        try
        {
            Log.Information("Starting application");
            // RunAsync returns only when the host shuts down. Exceptions from building or running
            // are logged, and Main then returns normally.
            await new HostBuilder()
                .UseSerilog()
                .ConfigureServices(services =>
                {
                    services.AddHostedService<WindowsBackgroundService>();
                    services.AddWindowsService(options =>
                    {
                        options.ServiceName = "solreVex Service Worker";
                    });
                })
                .Build()
                .RunAsync();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Unhandled exception in Service Worker.");
            Log.Error("Exception: {msg}", ex.Message);
            if (ex.InnerException != null)
                Log.Error("Exception: {msg}", ex.InnerException.Message);
        }
    }

    private static async ValueTask CheckLicenseAsync(CancellationToken ct)
    {
        VersionInfo versionInfo = await SettingsService.CheckDbVersionAsync(ct);

        if (versionInfo.DatabaseVersion.Major == 0)
        {
		    Environment.Exit(1);
	    }
	    // Any positive difference aborts; zero or negative continues.
	    if (versionInfo.VersionDifference() > 0) {
		    Log.Error("Database version is unsupported, Application: '{appVersion}', Database: '{dbVersion}'. Aborting!", versionInfo.ApplicationVersion, versionInfo.DatabaseVersion);
		    Environment.Exit(1);
	    }

	    LicenseState licenseState = await LicenseService.LoadLicenseFromSettingsAsync(ct);
	    // Any state other than Valid aborts.
	    if(licenseState is not LicenseState.Valid)
        {
		    Log.Error("License is invalid (License state: '{licenseState}'). Aborting!", licenseState);
		    Environment.Exit(1);
	    }
    }
}
