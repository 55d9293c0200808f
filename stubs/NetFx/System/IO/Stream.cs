// Stand-in: Stream members of .NET Core 2.1+ (Memory overloads, CopyToAsync with a token, DisposeAsync) and .NET 7 (ReadAtLeast) for net48.
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace System.IO;

public static class StreamExtensions
{
    extension(Stream s)
    {
        public void Write(ReadOnlySpan<byte> buffer) => s.Write(buffer.ToArray(), 0, buffer.Length);

        public ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = default)
        {
            var array = MemoryMarshal.TryGetArray(buffer, out var segment) ? segment : new ArraySegment<byte>(buffer.ToArray());
            return new ValueTask(s.WriteAsync(array.Array!, array.Offset, array.Count, cancellationToken));
        }

        public async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
        {
            if (MemoryMarshal.TryGetArray<byte>(buffer, out var segment))
                return await s.ReadAsync(segment.Array!, segment.Offset, segment.Count, cancellationToken).ConfigureAwait(false);
            var array = new byte[buffer.Length];
            var read = await s.ReadAsync(array, 0, array.Length, cancellationToken).ConfigureAwait(false);
            array.AsSpan(0, read).CopyTo(buffer.Span);
            return read;
        }

        // A negative minimumBytes, or one above buffer.Length, is not rejected here; .NET throws
        // ArgumentOutOfRangeException.
        public int ReadAtLeast(Span<byte> buffer, int minimumBytes, bool throwOnEndOfStream = true)
        {
            var array = new byte[buffer.Length];
            var total = 0;
            while (total < minimumBytes)
            {
                var read = s.Read(array, total, array.Length - total);
                if (read == 0)
                {
                    if (throwOnEndOfStream) throw new EndOfStreamException();
                    break;
                }
                total += read;
            }
            array.AsSpan(0, total).CopyTo(buffer);
            return total;
        }

        // The arguments go unchecked here too, as in ReadAtLeast.
        public async ValueTask<int> ReadAtLeastAsync(Memory<byte> buffer, int minimumBytes, bool throwOnEndOfStream = true, CancellationToken cancellationToken = default)
        {
            var total = 0;
            while (total < minimumBytes)
            {
                var read = await s.ReadAsync(buffer.Slice(total), cancellationToken).ConfigureAwait(false);
                if (read == 0)
                {
                    if (throwOnEndOfStream) throw new EndOfStreamException();
                    break;
                }
                total += read;
            }
            return total;
        }

        public Task CopyToAsync(Stream destination, CancellationToken cancellationToken) =>
            s.CopyToAsync(destination, 81920, cancellationToken);

        public ValueTask DisposeAsync()
        {
            s.Dispose();
            return default;
        }
    }
}
