using CommandLine;

using solreVex.Shared.Options;
using solreVex.Shared.Settings;

using Serilog;

namespace solreVex.Gui.WinForms;

internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        bool portable = false;

        Parser.Default
            .ParseArguments<BaseOptions>(args)
            .WithParsed(p => portable = p.PortableMode);

        // Reads appsettings.json and creates the logger; the working directory becomes the root.
        AppSettings.Init(!portable);

        new ApplicationBase(Directory.GetCurrentDirectory()).Run(args);

        Log.CloseAndFlush();
    }
}
