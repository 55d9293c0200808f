// Stand-in: .NET 6 Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, hash, length) for net48.
namespace System.Security.Cryptography;

public static class Rfc2898DeriveBytesExtensions
{
    extension(Rfc2898DeriveBytes)
    {
        public static byte[] Pbkdf2(byte[] password, byte[] salt, int iterations, HashAlgorithmName hashAlgorithm, int outputLength)
        {
            using var pbkdf2 = new Rfc2898DeriveBytes(password, salt, iterations, hashAlgorithm);
            return pbkdf2.GetBytes(outputLength);
        }
    }
}
