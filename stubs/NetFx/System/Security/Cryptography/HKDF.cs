// Stand-in: HKDF.Expand (.NET 5, RFC 5869 expand step) for net48, which has no HKDF class.
namespace System.Security.Cryptography;

public static class HKDF
{
    /// <summary>
    /// Unlike .NET, outputLength isn't capped at 255 hash lengths; past that, the byte counter
    /// wraps.
    /// </summary>
    public static byte[] Expand(HashAlgorithmName hashAlgorithmName, byte[] prk, int outputLength, byte[]? info = null)
    {
        using var hmac = HMAC.Create("HMAC" + hashAlgorithmName.Name)!;
        hmac.Key = prk;
        var output = new byte[outputLength];
        var block = Array.Empty<byte>();
        for (int done = 0, i = 1; done < outputLength; done += block.Length, i++)
        {
            var input = new byte[block.Length + (info?.Length ?? 0) + 1];
            block.CopyTo(input, 0);
            info?.CopyTo(input, block.Length);
            input[input.Length - 1] = (byte)i;
            block = hmac.ComputeHash(input);
            Array.Copy(block, 0, output, done, Math.Min(block.Length, outputLength - done));
        }
        return output;
    }
}
