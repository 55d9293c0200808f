/*
 * Hosts the program as a single-instance Windows Forms application and decides which form it
 * opens. OnStartup reads the debug switch and the stored connection string, and an empty string
 * marks the installation as unconfigured. When configured, OnRun asks before migrating the system
 * database, then prepares settings, roles and the licence, all before base.OnRun. The framework's
 * base.OnRun then calls OnCreateMainForm, which uses the two flags to open the setup, licence or
 * main form.
 */
using CommandLine;

using solreVex.Data.System;
using solreVex.Gui.WinForms.Forms;
using solreVex.Services.License;
using solreVex.Services.Settings;
using solreVex.Services.Users;
using solreVex.Shared.Logging;
using solreVex.Shared.Settings;
using solreVex.Shared.Options;

using Microsoft.EntityFrameworkCore;
using Microsoft.VisualBasic.ApplicationServices;

namespace solreVex.Gui.WinForms;

internal class ApplicationBase : WindowsFormsApplicationBase
{
    private readonly string _rootPath;

    private bool _settingsNeedUpdate;

    private bool _licenseValid;

    private string _connectionString = "";

    public ApplicationBase(string rootPath)
    {
        _rootPath = rootPath;
        // A second launch is handed to the running instance instead of starting another process.
        IsSingleInstance = true;
    }

    protected override bool OnStartup(StartupEventArgs eventArgs)
    {
        bool debug = false;

        // WithParsed runs only when parsing succeeds, so unknown or malformed arguments leave
        // debug false.
        Parser.Default
            .ParseArguments<BaseOptions>(eventArgs.CommandLine)
            .WithParsed(p => debug = p.Debug);

        // The settings were read and the logger created by AppSettings.Init in Program.Main.
        if (debug)
            AppLogger.CreateDefaultLogger("debug");
        _connectionString = AppSettings.ConnectionString;
        // An empty stored connection string opens SetupForm and skips all database work in OnRun.
        _settingsNeedUpdate = _connectionString == "";

        return base.OnStartup(eventArgs);
    }

    protected override void OnRun()
    {
        if (_settingsNeedUpdate == false)
        {
            // System DB wird auf die neueste Version aktualisiert, wenn der Benutzer zustimmt.
            using var c = SystemDbContextFactory.Build();
            string[] pending = c.Database.GetPendingMigrations().ToArray();
            if (pending.Length > 0)
            {
                using var migrationForm = new ApplyDatabaseMigrationForm(pending);
                // Abort ends the program before any database work.
                if (migrationForm.ShowDialog() != DialogResult.Yes)
                    return;
                c.Database.Migrate();
            }

            // Settings Datenbank hat eventuell eine ältere Version.
            SettingsService.InitSettingsAsync(CancellationToken.None).AsTask().GetAwaiter().GetResult();
            RoleManager.SeedRoles(CancellationToken.None).AsTask().GetAwaiter().GetResult();

            // Licence
            _licenseValid = _settingsNeedUpdate == false
                && LicenseService.LoadLicenseFromSettingsAsync(CancellationToken.None).AsTask().GetAwaiter().GetResult() == LicenseState.Valid;
        }

        base.OnRun();
    }

    protected override void OnCreateMainForm()
    {
        if (_settingsNeedUpdate)
            MainForm = new SetupForm(AppSettings.ConnectionString);
        else if (_licenseValid == false)
            MainForm = new LicenseForm();
        else
            MainForm = new MainForm();
    }

    protected override void OnCreateSplashScreen()
    {
        SplashScreen = new SplashForm();
    }
}
