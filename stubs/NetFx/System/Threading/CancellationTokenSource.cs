// Stand-in: CancellationTokenSource.CancelAsync (.NET 8) for net48.
using System.Threading.Tasks;

namespace System.Threading;

public static class CancellationTokenSourceExtensions
{
    extension(CancellationTokenSource cts)
    {
        // Callbacks run synchronously here, unlike .NET.
        public Task CancelAsync()
        {
            cts.Cancel();
            return Task.CompletedTask;
        }
    }
}
