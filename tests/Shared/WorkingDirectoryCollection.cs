using Xunit;

namespace solreVex.Tests.Shared;

/// <summary>
/// Tests that change the process-wide working directory (AppSettings.Init) run alone.
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public class WorkingDirectoryCollection
{
    public const string Name = "WorkingDirectory";
}
