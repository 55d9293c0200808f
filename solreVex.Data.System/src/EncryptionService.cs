/*
 * Encrypts and decrypts strings and byte arrays with AES, deriving key and IV from the assembly's
 * ApplicationGuid attribute and a caller seed. String overloads wrap the byte overloads with UTF-8
 * and Base64, and each call rebuilds the cipher, so equal seed and plaintext give equal ciphertext
 * and decryption needs the same seed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using solreVex.Shared;

namespace solreVex.Data.System;

static class EncryptionService
{
    public static string Encrypt(string data, string seed)
    {
        return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(data), seed));
    }

    public static byte[] Encrypt(byte[] data, string seed)
    {
        using Aes aes = CreateCryptoAlgorithm(seed);
        using ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

        return encryptor.TransformFinalBlock(data, 0, data.Length);
    }

    public static string Decrypt(string data, string seed)
    {
        // Expects Base64 as produced by the string Encrypt overload, and decodes the result as
        // UTF-8 to mirror it.
        byte[] decrypted = Decrypt(Convert.FromBase64String(data), seed);

        return Encoding.UTF8.GetString(decrypted);
    }

    public static byte[] Decrypt(byte[] data, string seed)
    {
        using Aes aes = CreateCryptoAlgorithm(seed);
        using ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

        return decryptor.TransformFinalBlock(data, 0, data.Length);
    }

    private static Aes CreateCryptoAlgorithm(string seedString)
    {
        Assembly? assembly = Assembly.GetAssembly(typeof(SystemDbContext));
        ApplicationGuidAttribute? attribute = assembly?.GetCustomAttribute<ApplicationGuidAttribute>();
        if (attribute == null || string.IsNullOrEmpty(attribute.Value))
        {
            throw new InvalidDataException("Could not get ApplicationGuid attribute.");
        }

        byte[] appGuidBytes = Encoding.Unicode.GetBytes(attribute.Value);
        byte[] seedBytes = Encoding.Unicode.GetBytes(seedString);

        // One 48-byte derivation feeds both values, with the GUID as password and the seed as
        // salt: bytes 0–31 become the 256-bit key and bytes 32–47 the 128-bit IV.
        byte[] keyIvSeed = Rfc2898DeriveBytes.Pbkdf2(appGuidBytes, seedBytes, 12, HashAlgorithmName.SHA256, 48);

        Aes aes = Aes.Create();

        aes.Key = keyIvSeed.AsSpan()[..32].ToArray();
        aes.IV = keyIvSeed.AsSpan()[^16..].ToArray();

        return aes;
    }
}
