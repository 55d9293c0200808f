/*
 * Parses the command line and exits with code 1 after printing the version or help when parsing
 * fails. It then switches the working directory to the variable-data folder chosen by portable
 * mode and loads the config from it. Finally it runs a generic host containing
 * WindowsBackgroundService, registered as a Windows service, until the host stops. Startup and
 * host failures are logged rather than rethrown.
 */
using System.Reflection;
using CommandLine;
using CommandLine.Text;
using solreVex.Shared;
using solreVex.Shared.Options;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Serilog;

namespace solreVex.Service;

internal static class Program
{
	private static string _rootPath = "";

	public static void Main(string[] args)
	{
		// The library's own help writer is turned off, so help and errors are printed only by
		// DisplayHelp with its own heading.
		var parser = new Parser(settings => settings.HelpWriter = null);
		var result = parser.ParseArguments<BaseOptions>(args);

		// Both branches end in Environment.Exit, so the lines below run only after a successful
		// parse.
		if (result is NotParsed<BaseOptions>)
			if (result.Errors.IsVersion())
				DisplayVersion();
			else
				DisplayHelp(result);

		var options = result.Value;
		if (options != null) _rootPath = AppSettings.GetVarDir(options.PortableMode);

		Environment.CurrentDirectory = _rootPath;

		try
		{
			Log.Information("Starting application");
			AppSettings.ReadConfig(_rootPath);

			var builder = new HostBuilder();
			builder.UseSerilog();
			builder.ConfigureServices(c =>
			{
				c.AddHostedService<WindowsBackgroundService>();
				c.AddWindowsService(o => { o.ServiceName = "solreVex Service Worker"; });
			});

			var host = builder.Build();
			// Run blocks until the host shuts down, for example when the Windows service is
			// stopped.
			host.Run();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "Unhandled exception in Service Worker.");
			Log.Error(ex.Message);
			if (ex.InnerException != null) Log.Error(ex.InnerException.Message);
		}
	}

	private static void DisplayHelp<T>(ParserResult<T> result)
	{
		var version = Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "??";
		var help = HelpText.AutoBuild(result, h =>
		{
			h.AdditionalNewLineAfterOption = false;
			h.Heading = new HeadingInfo("favor.ID - Your favorite card solution ", version);
			return HelpText.DefaultParsingErrorsHandler(result, h);
		}, e => e, false, 80);
		Console.WriteLine(help);
		Environment.Exit(1);
	}

	private static void DisplayVersion()
	{
		Console.WriteLine(Assembly.GetEntryAssembly()?.GetName().Version);
		Environment.Exit(1);
	}
}
