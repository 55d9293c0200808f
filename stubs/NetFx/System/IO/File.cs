// Stand-in: File.ReadAllTextAsync / WriteAllTextAsync (.NET Core 2.0) for net48.
using System.Threading;
using System.Threading.Tasks;

namespace System.IO;

public static class FileExtensions
{
    extension(File)
    {
        // Token checked once before I/O; .NET also honors it mid-operation.
        public static async Task<string> ReadAllTextAsync(string path, CancellationToken cancellationToken = default)
        {
            using var reader = new StreamReader(path);
            cancellationToken.ThrowIfCancellationRequested();
            return await reader.ReadToEndAsync().ConfigureAwait(false);
        }

        public static async Task WriteAllTextAsync(string path, string? contents, CancellationToken cancellationToken = default)
        {
            using var writer = new StreamWriter(path, false);
            cancellationToken.ThrowIfCancellationRequested();
            await writer.WriteAsync(contents).ConfigureAwait(false);
        }
    }
}
