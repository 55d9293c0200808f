/*
 * Runs the command-line program as a separate mono process in the temp working directory,
 * capturing its exit code and combined output. It also reaches the program's private RunPrint by
 * reflection. The version test builds its state in order: first no system database, then a
 * migrated one stamped with the program's version, so the run gets past the version check and
 * stops at the licence check.
 */
using System.Diagnostics;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using solreVex.Services.Settings;
using solreVex.Tests.Services;
using solreVex.Tests.Shared;
using Xunit;

namespace solreVex.Tests.Programs;

/// <summary>
/// The command-line program's argument handling and its start gate, run as a process under Mono.
/// </summary>
[Collection(WorkingDirectoryCollection.Name)]
public class CliTests : ServicesTestBase
{
    private static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "solreVex.Cli.exe");
    /// <summary>
    /// Resolved by assembly-qualified name from the test's base directory; the null-forgiving
    /// operator assumes the CLI assembly is deployed alongside.
    /// </summary>
    private static readonly Type Program = Type.GetType("solreVex.CLI.Program, solreVex.Cli")!;

    private (int ExitCode, string Output) Run(params string[] args)
    {
        // Arguments are joined with plain spaces and not quoted, so an argument containing a space
        // would reach the program split in two. The working directory is Dir, so the CLI reads the
        // temp appsettings.json and system.db.
        var start = new ProcessStartInfo("mono", "\"" + Exe + "\" " + string.Join(" ", args))
        {
            WorkingDirectory = Dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
        };
        using var process = Process.Start(start)!;
        // Stdout is drained asynchronously while stderr is read synchronously. Reading both
        // streams one after the other could block if the child fills the unread pipe's buffer.
        var output = process.StandardOutput.ReadToEndAsync();
        var error = process.StandardError.ReadToEnd();
        Assert.True(process.WaitForExit(120_000));
        return (process.ExitCode, output.Result + error);
    }

    [Fact]
    public void HelpPrintsWithoutTerminalAndExits1()
    {
        var (code, output) = Run("help");

        Assert.Equal(1, code);
        Assert.Contains("-k, --key", output);
        Assert.Contains("<column_name>=<value>", output);
    }

    [Fact]
    public async Task StopsAtVersionCheckThenAtLicenceCheck()
    {
        // Without system.db the version check cannot pass, so the first run must exit with 1.
        File.Delete(Path.Combine(Dir, "system.db"));
        Assert.Equal(1, Run("version", "--portable").ExitCode);

        using (var db = Db())
            db.Database.Migrate();
        // Storing the CLI assembly's own version under "db" makes the version check pass. The next
        // run then has to stop at the missing licence.
        await SettingsService.SaveValueToSqlAsync("db", Program.Assembly.GetName().Version.ToString(), Ct);
        var (code, output) = Run("print", "-p", "Export", "-l", "Badge", "-k", "id=1", "--portable");

        Assert.Equal(1, code);
        Assert.True(output.Contains("License is invalid"), output);
    }

    [Fact]
    public void PrintRefusesMalformedKey()
    {
        var runPrint = Program.GetMethod("RunPrint", BindingFlags.NonPublic | BindingFlags.Static)!;

        // The string array is the single argument of RunPrint. "a=b=c" holds more than one '=',
        // and reflection wraps the thrown exception in TargetInvocationException, so the inner
        // exception is checked.
        var ex = Assert.Throws<TargetInvocationException>(() => runPrint.Invoke(null, [new[] { "print", "-p", "Export", "-l", "Badge", "-k", "a=b=c" }]));
        Assert.IsType<InvalidOperationException>(ex.InnerException);
    }
}
