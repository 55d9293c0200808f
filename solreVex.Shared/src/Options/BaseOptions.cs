using CommandLine;

namespace solreVex.Shared.Options;

/// <summary>
/// Command line options shared by the programs.
/// </summary>
public class BaseOptions
{
    [Option("debug", HelpText = "Log at Debug level.")]
    public bool Debug { get; set; }

    [Option("portable", HelpText = "Use the current directory instead of ProgramData.")]
    public bool PortableMode { get; set; }
}
