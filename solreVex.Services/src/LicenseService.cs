/*
 * Checks a license key by hex-decoding the serial, appending the bytes of a fixed GUID as salt,
 * hashing the result with SHA-256 and comparing the hex digest with the key.
 */
using System;

namespace solreVex.Services;

using System.Security.Cryptography;

public sealed class LicenseService
{
    private const string SALT = "00000000-0000-0000-0000-000000000000";

    public bool CheckLicense(string serial, string key)
    {
        if (string.IsNullOrWhiteSpace(serial) || string.IsNullOrWhiteSpace(key))
            return false;

        // Convert.FromHexString throws FormatException for an odd length or non-hex characters;
        // blank input was already rejected above.
        var data = Convert.FromHexString(serial);
        var saltBytes = Guid.Parse(SALT).ToByteArray();
        var hash = GenerateSaltedHash(data, saltBytes);

        // Convert.ToHexString emits uppercase digits and this comparison is case-sensitive, so a
        // lowercase key does not match.
        return string.Compare(key, Convert.ToHexString(hash), StringComparison.InvariantCulture) == 0;
    }

    private static byte[] GenerateSaltedHash(byte[] plainText, byte[] salt)
    {
        var buffer = new byte[plainText.Length + salt.Length];

        for (var i = 0; i < plainText.Length; i++)
            buffer[i] = plainText[i];
        for (var i = 0; i < salt.Length; i++)
            buffer[plainText.Length + i] = salt[i];

        return SHA256.HashData(buffer);
    }
}
