/*
 * Wraps another stream so that reads, writes, flushes and closing run one at a time, each guarded
 * by one shared single-slot semaphore, while the properties, Seek and SetLength pass straight
 * through without it. Every guarded member acquires the slot, calls the same member on the inner
 * stream, and releases the slot in a finally block. The wrapper owns the inner stream: closing or
 * disposing it also closes or disposes the inner one. ComProtocol creates a new wrapper for each
 * command it writes, so the lock orders calls made through that one instance.
 */
using System.Buffers;

namespace Quanedex.UniC10.Shared.Helpers;

public sealed class SyncByteStream : Stream
{
    private readonly Stream _inner;
    /// <summary>
    /// Initial and maximum count are both 1, so at most one caller holds the slot at any time.
    /// </summary>
    private readonly SemaphoreSlim _sem = new(1, 1);          // serialises _all_ public calls

    public SyncByteStream(Stream inner) => _inner = inner;

    /* ---------- mirror the most common Stream members ---------- */

    public override bool CanRead  => _inner.CanRead;
    /// <summary>
    /// These property reads are not guarded and can run while a guarded call is in progress.
    /// </summary>
    public override bool CanSeek  => _inner.CanSeek;
    public override bool CanWrite => _inner.CanWrite;
    public override long Length   => _inner.Length;

    public override long Position
    {
        get => _inner.Position;
        set => _inner.Position = value;
    }

    /* ------------------- one-byte helpers ------------------- */

    public int ReadByte()
    {
        // Blocks the thread until the slot is free; sync and async callers queue on the same
        // semaphore.
        _sem.Wait();
        try   { return _inner.ReadByte(); }
        finally { _sem.Release(); }
    }

    public void WriteByte(byte b)
    {
        _sem.Wait();
        try   { _inner.WriteByte(b); }
        finally { _sem.Release(); }
    }

    /* ----------------- synchronous bulk I/O ----------------- */

    public override void Write(byte[] buffer, int offset, int count)
    {
        _sem.Wait();
        try { _inner.Write(buffer, offset, count); }
        finally { _sem.Release(); }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        _sem.Wait();
        try   { return _inner.Read(buffer, offset, count); }
        finally { _sem.Release(); }
    }

    public override void Flush()
    {
        _sem.Wait();
        try   { _inner.Flush(); }
        finally { _sem.Release(); }
    }
    

    /* ------------ asynchronous bulk-I/O with CancellationToken ------------ */

    public override async Task WriteAsync(byte[] buffer,
                                          int offset,
                                          int count,
                                          CancellationToken ct)
    {
        // If the token is cancelled before the slot is acquired, WaitAsync throws outside the try,
        // so no Release runs for a slot that was never taken.
        await _sem.WaitAsync(ct);
        try   { await _inner.WriteAsync(buffer, offset, count, ct); }
        finally { _sem.Release(); }
    }
    
    public async ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = new CancellationToken())
    {
        // ConfigureAwait(false) lets the continuation resume on any thread instead of the captured
        // context.
        await _sem.WaitAsync(cancellationToken).ConfigureAwait(false);   // 👈  gate against other writers
        try
        {
            await _inner.WriteAsync(buffer, cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            _sem.Release();
        }
    }
    
    public override async Task FlushAsync(CancellationToken ct)
    {
        await _sem.WaitAsync(ct);
        try   { await _inner.FlushAsync(ct); }
        finally { _sem.Release(); }
    }

    public override async Task<int> ReadAsync(byte[] buffer,
                                              int offset,
                                              int count,
                                              CancellationToken ct)
    {
        await _sem.WaitAsync(ct);
        try   { return await _inner.ReadAsync(buffer, offset, count, ct); }
        finally { _sem.Release(); }
    }

    /* ------------------------- maintenance ------------------------- */

    public override void Close()
    {
        // Waiting first lets a call already in progress finish before the inner stream closes.
        _sem.Wait();
        try   { _inner.Close();  }
        finally { _sem.Release(); _sem.Dispose(); }
        base.Close();
    }

    public async ValueTask DisposeAsync()
    {
        await _sem.WaitAsync();
        try   { await _inner.DisposeAsync(); }
        finally { _sem.Release(); _sem.Dispose(); }
        await ((Stream)this).DisposeAsync();
    }

    protected override void Dispose(bool disposing)
    {
        // A count of 0 means the slot is currently held, so it is released before the semaphore is
        // disposed.
        if (_sem.CurrentCount == 0) //been disposed after wait
        {
                _sem.Release();
                ((IDisposable) _sem).Dispose();
        }
        
        // When called from a finalizer (disposing false), the inner stream is left alone.
        if (disposing)
        {
            _inner.Dispose();
        }

        base.Dispose(disposing);
    }



    /* ---------- methods that simply delegate - no locking needed ---------- */

    public override long Seek(long offset, SeekOrigin origin) => _inner.Seek(offset, origin);

    /// <summary>
    /// Not guarded, so it can run alongside a guarded read or write.
    /// </summary>
    public override void SetLength(long value) => _inner.SetLength(value);
}
