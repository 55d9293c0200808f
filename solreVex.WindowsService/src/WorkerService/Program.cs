/*
 * Entry point of the worker process. It parses command-line options and prints the version or
 * help, then exits on bad input. After that it switches to the application's variable directory,
 * loads configuration and sets up Serilog. It then runs a generic host whose only hosted service
 * is WindowsBackgroundService, with Windows service integration. Any exception thrown while
 * building or running the host is logged, and then Main returns.
 */
using System;
using System.IO;
using System.Reflection;
using CommandLine;
using CommandLine.Text;
using solreVex.Services.License;
using solreVex.Services.PrintTrigger;
using solreVex.Services.Settings;
using solreVex.Shared;
using solreVex.Shared.Models;
using solreVex.Shared.Options;
using solreVex.SystemData;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.WindowsServices;
using Serilog;
using Serilog.Events;
using Serilog.Extensions.Hosting;

namespace solreVex.WorkerService;

internal static class Program
{
  private static string _rootPath = "";

  public static void Main(string[] args)
  {
    var debugMode = false;
    // HelpWriter is null so the parser prints nothing by itself; help and version output come only
    // from DisplayHelp and DisplayVersion.
    var parser = new Parser(settings => { settings.HelpWriter = null; });
    var parserResult = parser.ParseArguments<BaseOptions>(args);

    // handle command line errors
    if (parserResult.Tag == ParserResultType.NotParsed)
    {
      if (parserResult.Errors.IsVersion())
      {
        DisplayVersion();
      }
      else
      {
        DisplayHelp(parserResult);
      }
    }

    // Both display methods end the process with exit code 1, so this line is reached only after a
    // successful parse.
    var options = parserResult.Value;
    if (options != null)
    {
      _rootPath = AppConfig.GetVarDir(options.PortableMode);
      debugMode = options.Debug;
    }

    // Setting the working directory to the root means relative paths used later resolve under it.
    Directory.SetCurrentDirectory(_rootPath);

    try
    {
      Log.Information("Starting application");

      AppConfig.ReadConfig(_rootPath);
      // The Debug option lowers the minimum log level from Information to Debug.
      AppConfig.CreateLogger(debugMode ? LogEventLevel.Debug : LogEventLevel.Information, "worker.log");

      var builder = new HostBuilder();
      builder.UseSerilog();

      builder.ConfigureServices(c =>
      {
        c.AddHostedService<WindowsBackgroundService>();
        
        // This method will only take effect if the app is running as a Windows service 
        c.AddWindowsService(o => { o.ServiceName = "solreVex Service Worker"; });
      });

      var host = builder.Build();
      host.Run();
    }
    catch (Exception e)
    {
      Log.Error(e, "Unhandled exception in Service Worker.");
      Log.Error(e.Message);
      if (e.InnerException != null)
      {
        Log.Error(e.InnerException.Message);
      }
    }
  }

  private static void DisplayHelp<T>(ParserResult<T> result)
  {
    var version = Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "??";
    var helpText = HelpText.AutoBuild(result,
      h =>
      {
        h.AdditionalNewLineAfterOption = false;
        h.Heading = new HeadingInfo("favor.ID - Your favorite card solution ", version);
        // Adds the parser's error messages to the help text; the e => e lambda leaves example
        // usages unchanged.
        return HelpText.DefaultParsingErrorsHandler(result, h);
      }, e => e);
    Console.WriteLine(helpText);
    Environment.Exit(1);
  }

  private static void DisplayVersion()
  {
    Console.WriteLine(Assembly.GetEntryAssembly()?.GetName().Version);
    Environment.Exit(1);
  }
}
