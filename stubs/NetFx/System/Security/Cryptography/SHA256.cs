// Stand-in: SHA256.HashData (.NET 5) for net48.
namespace System.Security.Cryptography;

public static class SHA256Extensions
{
    extension(SHA256)
    {
        public static byte[] HashData(byte[] source)
        {
            using var sha = SHA256.Create();
            return sha.ComputeHash(source);
        }
    }
}
