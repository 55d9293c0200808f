/*
 * Sends and receives JSON messages on a stream as length-prefixed frames: a 4-byte big-endian byte
 * count followed by that many UTF-8 JSON bytes. Write and WriteAsync build a frame from the
 * value's runtime type. Read and ReadAsync read the prefix, collect exactly that many payload
 * bytes in chunks, and deserialize them to the requested type. Both sides share one options
 * instance, so the two ends must agree on the framing and on the types known to UnicJsonContext.
 */
using Quanedex.UniC10.Shared.Results;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace Quanedex.UniC10.Shared.Helpers;

public static class SerializationHelper
{
    /// <summary>
    /// Property names match regardless of case, public fields are included, and type metadata comes
    /// from UnicJsonContext.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new()
    {   
        PropertyNameCaseInsensitive = true,
        IncludeFields = true,
        TypeInfoResolver = UnicJsonContext.Default
    };
    
    private static byte[] Serialize( object value )
    {
        // Serializing by the runtime type rather than object keeps the properties of the actual
        // value in the output.
        var type = value.GetType();
       return JsonSerializer.SerializeToUtf8Bytes( value, type, JsonOptions );
    }

    public static void Write( Stream stream, object value )
    {
        var bytes = Serialize( value );
        // BitConverter uses host byte order, so the bytes are reversed on little-endian hosts to
        // send big-endian; a 300-byte payload gets the prefix 00 00 01 2C.
        var lengthBytes = BitConverter.GetBytes( bytes.Length );
        if ( BitConverter.IsLittleEndian )
            Array.Reverse( lengthBytes );

        stream.Write( lengthBytes, 0, 4 );
        stream.Write( bytes, 0, bytes.Length );
        stream.Flush();
    }

    public static async Task WriteAsync( Stream stream, object value, CancellationToken ct )
    {
        var data = Serialize( value );
        var lengthBytes = BitConverter.GetBytes( data.Length );
        if ( BitConverter.IsLittleEndian )
            Array.Reverse( lengthBytes );

        // Same framing as Write, so frames from either method can be read by Read or ReadAsync.
        await stream.WriteAsync( lengthBytes.AsMemory( 0, 4 ), ct );
        await stream.WriteAsync( data, ct );
        await stream.FlushAsync( ct );
    }

    private static T? Deserialize<T>( byte[] data ) => JsonSerializer.Deserialize<T>( data, JsonOptions );

    private const int ChunkSize = 81920;

    /// <summary>
    /// Expects the bytes already in host order; a negative count can only come from a corrupt or
    /// foreign prefix and is rejected.
    /// </summary>
    private static int ReadLength( byte[] lengthBytes )
    {
        var length = BitConverter.ToInt32( lengthBytes, 0 );
        if ( length < 0 )
            throw new InvalidDataException( "Invalid length prefix" );
        return length;
    }

    private static byte[] ReadPayload( Stream stream, int length )
    {
        using var buffer = new MemoryStream();
        // Capping the buffer keeps a large prefix from allocating it all at once: a 200000-byte
        // payload is read in pieces of at most 81920, 81920 and 36160 bytes. A zero length skips
        // the loop and returns an empty array.
        var chunk = new byte[Math.Min( length, ChunkSize )];
        var remaining = length;
        while ( remaining > 0 )
        {
            var read = stream.Read( chunk, 0, Math.Min( chunk.Length, remaining ) );
            // A read of zero bytes means the stream ended before the announced payload arrived.
            if ( read == 0 )
                throw new EndOfStreamException();
            buffer.Write( chunk, 0, read );
            remaining -= read;
        }
        return buffer.ToArray();
    }

    private static async Task<byte[]> ReadPayloadAsync( Stream stream, int length, CancellationToken ct )
    {
        using var buffer = new MemoryStream();
        var chunk = new byte[Math.Min( length, ChunkSize )];
        var remaining = length;
        while ( remaining > 0 )
        {
            var read = await stream.ReadAsync( chunk.AsMemory( 0, Math.Min( chunk.Length, remaining ) ), ct );
            if ( read == 0 )
                throw new EndOfStreamException();
            buffer.Write( chunk, 0, read );
            remaining -= read;
        }
        return buffer.ToArray();
    }

    public static T? Read<T>( Stream stream )
    {
        var lengthBytes = new byte[4];
        // With throwOnEndOfStream off, a short read returns a count below 4, which is turned into
        // an EndOfStreamException with a message.
        if ( stream.ReadAtLeast( lengthBytes, 4, throwOnEndOfStream: false ) < 4 )
            throw new EndOfStreamException( "Could not read length prefix" );

        if ( BitConverter.IsLittleEndian )
            Array.Reverse( lengthBytes );

        var length = ReadLength( lengthBytes );
        var data = ReadPayload( stream, length );

        // A JSON null payload gives a null result rather than an exception.
        return Deserialize<T>( data );
    }

    public static async Task<T?> ReadAsync<T>( Stream stream, CancellationToken ct )
    {
        var lengthBytes = new byte[4];
        if ( await stream.ReadAtLeastAsync( lengthBytes.AsMemory( 0, 4 ), 4, throwOnEndOfStream: false, ct ) < 4 )
            throw new EndOfStreamException( "Could not read length prefix" );

        if ( BitConverter.IsLittleEndian )
            Array.Reverse( lengthBytes );

        var length = ReadLength( lengthBytes );
        var data = await ReadPayloadAsync( stream, length, ct );

        return Deserialize<T>( data );
    }
}
