// Stand-in: SymmetricAlgorithm.DecryptCbc (.NET 6) for net48.
namespace System.Security.Cryptography;

public static class SymmetricAlgorithmExtensions
{
    extension(SymmetricAlgorithm algorithm)
    {
        public byte[] DecryptCbc(byte[] ciphertext, byte[] iv, PaddingMode paddingMode = PaddingMode.PKCS7)
        {
            // Mode and Padding are set on the object for the call; .NET leaves them untouched.
            var (mode, padding) = (algorithm.Mode, algorithm.Padding);
            try
            {
                algorithm.Mode = CipherMode.CBC;
                algorithm.Padding = paddingMode;
                using var decryptor = algorithm.CreateDecryptor(algorithm.Key, iv);
                return decryptor.TransformFinalBlock(ciphertext, 0, ciphertext.Length);
            }
            finally
            {
                (algorithm.Mode, algorithm.Padding) = (mode, padding);
            }
        }
    }
}
