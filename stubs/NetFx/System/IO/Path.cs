// Stand-in: Path.IsPathFullyQualified (.NET Core 2.1) for net48.
namespace System.IO;

public static class PathExtensions
{
    extension(Path)
    {
        // No drive-letter check on path[0], unlike .NET.
        public static bool IsPathFullyQualified(string path) =>
            Path.DirectorySeparatorChar == '/'
                ? path.Length > 0 && path[0] == '/'
                : path.Length >= 3 && path[1] == ':' && (path[2] == '\\' || path[2] == '/')
                  || path.StartsWith(@"\\", StringComparison.Ordinal) || path.StartsWith("//", StringComparison.Ordinal);
    }
}
