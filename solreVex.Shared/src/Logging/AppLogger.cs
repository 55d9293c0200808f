/*
 * Sets up the global Serilog logger, which writes to the console and to a daily rolling file under
 * log/, with the minimum level parsed from a short string. CreateDefaultLogger replaces
 * Log.Logger, so anything logged through Log before it runs goes to whichever logger was set
 * earlier.
 */
using System.Reflection;

using Serilog;
using Serilog.Events;

namespace solreVex.Shared.Logging;

internal static class AppLogger
{
    private const string LOGGING_TEMPLATE_DEFAULT = "[{Timestamp:HH:mm:ss.fff}] [{Level:u3}] {Message:l}{NewLine}";

    /// <summary>
    /// Case-insensitive: "D" or "Debug" gives Debug, and "w" gives Warning. Anything else,
    /// including "error", falls back to Information.
    /// </summary>
    private static LogEventLevel ParseLogLevel(string logLevel) => logLevel.ToLowerInvariant() switch
    {
        "debug" or "d" => LogEventLevel.Debug,
        "warn" or "warning" or "w" => LogEventLevel.Warning,
        _ => LogEventLevel.Information,
    };

    public static void CreateDefaultLogger(string logLevel = "i")
    {
        var minLevel = ParseLogLevel(logLevel);
        var logFileName = GetLogFileName();
        // The path is built from the current working directory, not the executable's location.
        string logFilePath = Path.Combine(Directory.GetCurrentDirectory(), "log/" + logFileName);
        // Files roll daily and also at 100 MiB (104857600 bytes), and at most 60 files are kept.
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Is(minLevel)
            .WriteTo.File(logFilePath,
                            fileSizeLimitBytes: 104857600,
                            rollingInterval: RollingInterval.Day,
                            rollOnFileSizeLimit: true,
                            retainedFileCountLimit: 60,
                            outputTemplate: LOGGING_TEMPLATE_DEFAULT
                        )
            .WriteTo.Console(outputTemplate: LOGGING_TEMPLATE_DEFAULT)
            .CreateLogger();
    }

    #region Private methods
    /// <summary>
    /// For an entry assembly named solreVex.Worker this returns "worker..log". The rolling sink
    /// inserts the date before the extension.
    /// </summary>
    private static string GetLogFileName()
    {
        // keine Exception wenn Entry-Assembly null ist
        string? name = Assembly.GetEntryAssembly()?.GetName().Name;

        // Fallback wenn Name null ist
        return (name ?? "unknown")
       .Replace("solreVex.", "")
       .ToLowerInvariant()
       + "..log";
    }
    #endregion
}
