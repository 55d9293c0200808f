/*
 * Runs one command-line command: help, version, printing a single record, or a worker manager.
 * Main prints help and exits when no arguments are given, then initializes settings and checks the
 * database version and the license, and ends the process with exit code 1 if either check fails.
 * Only after both checks does it dispatch on the first argument. The print path builds a print job
 * from the printer, layout and key options and blocks until the print service finishes.
 */
using System.ComponentModel;
using System.Reflection;
using solreVex.Services.License;
using solreVex.Services.Print;
using solreVex.Services.Settings;
using solreVex.Services.Worker;
using solreVex.Shared.Models;
using solreVex.Shared.Settings;
using Serilog;

namespace solreVex.CLI;

internal static class Program
{
    public static async Task Main(string[] args)
    {
        // DisplayHelp ends the process, so args[0] is read below only when at least one argument
        // exists.
        if (args.Length == 0 || args[0] == "help")
            DisplayHelp(typeof(Program).Assembly.GetName().Version);

        // Settings are initialized before the database and license checks that follow; passing
        // --portable turns this flag to false.
        AppSettings.Init(!args.Contains("--portable"));
        VersionInfo appInfo = await CheckLicenseAsync(CancellationToken.None);

        switch (args[0].ToLowerInvariant())
        {
            case "help":
                DisplayHelp(appInfo.ApplicationVersion);
                break;

            case "version":
                DisplayVersion();
                break;

            case "print":
                RunPrint(args);
                break;

            case "worker":
                RunWorkerManager();
                break;
        }
    }

    private static async Task<VersionInfo> CheckLicenseAsync(CancellationToken ct)
    {
        VersionInfo versionInfo = await SettingsService.CheckDbVersionAsync(ct);
        // A database major version of 0 ends the process with exit code 1, without logging
        // anything here.
        if (versionInfo.DatabaseVersion.Major == 0)
            Environment.Exit(1);
        // Only a positive difference aborts; zero or negative lets the license check run.
        if (versionInfo.VersionDifference() > 0)
        {
            Log.Error("Database version is unsupported, Application: '{appVersion}', Database: '{dbVersion}'. Aborting!", versionInfo.ApplicationVersion, versionInfo.DatabaseVersion);
            Environment.Exit(1);
        }

        LicenseState licenseState = await LicenseService.LoadLicenseFromSettingsAsync(ct);
        if (licenseState != LicenseState.Valid)
        {
            Log.Error("License is invalid (License state: '{licenseState}'). Aborting!", licenseState);
            Environment.Exit(1);
        }

        return versionInfo;
    }

    /// <summary>
    /// Writes the usage text and always ends the process with exit code 1.
    /// </summary>
    private static void DisplayHelp(Version? version)
    {
        Console.WriteLine($"NAME");
        WriteLine($"favor.ID CLI - Help version: {version}");
        Console.WriteLine();

        Console.WriteLine($"SYNOPSIS");
        WriteLine("solreVex.Cli.exe help ...");
        WriteLine("solreVex.Cli.exe version ...");
        WriteLine("solreVex.Cli.exe print [OPTION] ...");
        WriteLine("solreVex.Cli.exe worker ...");
        Console.WriteLine();

        Console.WriteLine("DESCRIPTION");
        WriteLine("solreVex.CLI is the command line companion application to the favor.ID GUI. It can issue print jobs via a key, layout and printername. It is also possible to spawn a worker for tests or debugging.");
        Console.WriteLine();

        WriteLine("-p, --printer");
        Console.WriteLine();
        WriteLine("\tName of printer to use for the print job");

        Console.WriteLine();

        WriteLine("-l, --layout");
        Console.WriteLine();
        WriteLine("\tName of the layout to print");

        Console.WriteLine();

        WriteLine("-k, --key");
        Console.WriteLine("");
        WriteLine("\tValue of the primary key to print in the form: <column_name>=<value>");

        Environment.Exit(1);
    }

    private static void WriteLine(string text)
    {
        int winWidth = Console.WindowWidth; // Get current terminal width
        var indent = "\t";
        int indentWidth = 4;
        // Without a terminal (output to a pipe or file) the width is 0: the text is then not split.
        int contentWidth = winWidth > indentWidth ? winWidth - indentWidth : Math.Max(text.Length, 1);

        // Splits the text into chunks of contentWidth characters, each written with a tab indent.
        for (int i = 0; i < text.Length; i += contentWidth)
        {
            // The last chunk holds whatever remains; with a width of 84 the content width is 80,
            // so 200 characters print as lines of 80, 80 and 40.
            int length = Math.Min(contentWidth, text.Length - i);
            Console.WriteLine(indent + text.Substring(i, length));
        }
    }

    private static void DisplayVersion()
    {
        Console.WriteLine(Assembly.GetEntryAssembly()?.GetName().Version);
        Environment.Exit(1);
    }

    private static void RunWorkerManager()
    {
        // Blocks the calling thread until the manager task completes, on this machine's name.
        var task = new WorkerManager(Environment.MachineName).StartManager(CancellationToken.None);
        Task.WaitAll(task);
    }

    private static void RunPrint(string[] args)
    {
        var printerName = GetArgValue(args, "--printer", "-p");
        var layoutName = GetArgValue(args, "--layout", "-l");
        // "id=42" yields column "id" and value "42"; text with no '=' or with two of them does not
        // split into exactly two parts and throws.
        var primaryKey = GetArgValue(args, "--key", "-k").Split('=');
        if (primaryKey.Length != 2)
            throw new InvalidOperationException("Malformed primary key argument.");

        var task = PrintService.RunAsync(
            new PrintJob(new PrimaryKey(primaryKey[0], primaryKey[1]), JobIssuer.Manual)
            {
                LayoutName = layoutName,
                PrinterName = printerName
            }, CancellationToken.None);

        Task.WaitAll(task);
    }

    private static string GetArgValue(string[] args, string name, string shortName)
    {
        // A result below 1 covers both "not found" (-1) and position 0, which holds the command
        // word. When both forms appear, the short form wins.
        var index = Array.IndexOf(args, shortName);
        if (index < 1)
            index = Array.IndexOf(args, name);

        // An option given as the last argument has no value after it, so this throws too.
        if (index < 1 || args.Length <= index + 1)
            throw new InvalidEnumArgumentException($"The argument {name} is missing.");

        return args[index + 1];
    }
}
