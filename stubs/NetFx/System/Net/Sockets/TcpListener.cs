// Stand-in: TcpListener.AcceptTcpClientAsync(CancellationToken) (.NET 6) and Dispose (.NET 8) for net48.
using System.Threading;
using System.Threading.Tasks;

namespace System.Net.Sockets;

public static class TcpListenerExtensions
{
    extension(TcpListener l)
    {
        public async ValueTask<TcpClient> AcceptTcpClientAsync(CancellationToken cancellationToken)
        {
            // Cancelling stops the whole listener here; .NET's overload leaves it listening.
            using (cancellationToken.Register(l.Stop))
            {
                try { return await l.AcceptTcpClientAsync().ConfigureAwait(false); }
                catch (Exception) when (cancellationToken.IsCancellationRequested) { throw new OperationCanceledException(cancellationToken); }
            }
        }

        public void Dispose() => l.Stop();
    }
}
