/*
 * Checks how AppSettings.Init treats the stored default connection string. A plain string is read
 * back unchanged while the file is rewritten so that it no longer contains the plain text, and an
 * unreadable string yields an empty result with the file left alone. Each read runs in a new
 * AppDomain so the static settings start over.
 */
using System.IO;
using solreVex.Shared.Settings;
using Xunit;

namespace solreVex.Tests.Shared;

/// <summary>
/// AppSettings is static and changes the working directory: each run gets a fresh AppDomain and the
/// collection runs alone.
/// </summary>
[Collection(WorkingDirectoryCollection.Name)]
public class AppSettingsTests : IDisposable
{
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));

    private const string Plain = "Data Source=system.db";

    private static string ReadConnectionString(string dir)
    {
        string cwd = Directory.GetCurrentDirectory();
        // Each call gets a fresh domain, so the static state of AppSettings from an earlier read
        // cannot leak into this one. The folder goes in and the result comes back through domain
        // data.
        var domain = AppDomain.CreateDomain("settings", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.SetData("dir", dir);
            domain.DoCallBack(InitAndRead);
            return (string)domain.GetData("conn");
        }
        finally
        {
            AppDomain.Unload(domain);
            // The working directory belongs to the whole process, so the change made inside the
            // callback domain is undone here.
            Directory.SetCurrentDirectory(cwd);
        }
    }

    private static void InitAndRead()
    {
        Directory.SetCurrentDirectory((string)AppDomain.CurrentDomain.GetData("dir"));
        AppSettings.Init(false);
        AppDomain.CurrentDomain.SetData("conn", AppSettings.ConnectionString);
        // The Serilog logger in this domain is closed before the domain is unloaded.
        Serilog.Log.CloseAndFlush();
    }

    public void Dispose() => Directory.Delete(_dir, true);

    private string WriteSettings(string connectionString)
    {
        Directory.CreateDirectory(_dir);
        // A second "Backup" connection is written first so the test can check that rewriting the
        // file leaves the other entries intact.
        File.WriteAllText(Path.Combine(_dir, "appsettings.json"),
            "{\"LogLevel\":\"Info\",\"Connections\":{\"Backup\":{\"Provider\":\"MsSql\",\"ConnectionString\":\"Server=other\"},"
            + $"\"Default\":{{\"Provider\":\"SqLite\",\"ConnectionString\":\"{connectionString}\"}}}}}}");
        return _dir;
    }

    [Fact]
    public void PlainConnectionStringIsObfuscatedAndReadBack()
    {
        string dir = WriteSettings(Plain);
        string file = Path.Combine(dir, "appsettings.json");

        Assert.Equal(Plain, ReadConnectionString(dir));
        string saved = File.ReadAllText(file);
        // After the first read the file keeps the backup entry and the provider but no longer
        // contains the plain connection string.
        Assert.DoesNotContain("system.db", saved);
        Assert.Contains("Server=other", saved);
        Assert.Contains("\"SqLite\"", saved);

        // A second read must decode the stored form back to the plain string without writing the
        // file again.
        Assert.Equal(Plain, ReadConnectionString(dir));
        Assert.Equal(saved, File.ReadAllText(file));
    }

    [Theory]
    [InlineData("")]
    [InlineData("not a connection string")]
    public void UnreadableConnectionStringGivesEmptyAndKeepsFile(string stored)
    {
        string dir = WriteSettings(stored);
        string before = File.ReadAllText(Path.Combine(dir, "appsettings.json"));

        // An empty or unparsable stored value gives an empty result, and the file is not
        // rewritten.
        Assert.Equal("", ReadConnectionString(dir));
        Assert.Equal(before, File.ReadAllText(Path.Combine(dir, "appsettings.json")));
    }
}
