/*
 * Holds the process-wide license: a hex serial and an encrypted payload are decrypted with a key
 * derived from the serial, split into key/value pairs, and checked to set LicenseState.
 * SetLicenseAsync stores the payload through SettingsService once parsing succeeds, and
 * LoadLicenseFromSettingsAsync restores it from there. CheckModule answers from the shared
 * dictionary and state, so it returns false until one of those paths has produced Valid.
 */
using solreVex.Services.Settings;
using Serilog;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace solreVex.Services.License;

public static class LicenseService
{
    private static readonly ILogger Logger = Log.Logger;
    /// <summary>
    /// Rebuilt on each successful decrypt; afterwards it holds "serial" plus whatever pairs the
    /// payload carried.
    /// </summary>
    private static readonly Dictionary<string, string> License = [];

    private const string SALT = "00000000-0000-0000-0000-000000000000";
    public static LicenseState LicenseState { get; private set; } = LicenseState.None;

    public static async ValueTask<LicenseState> SetLicenseAsync(string serial, byte[] data, CancellationToken ct)
    {
        // True only means decryption and parsing did not throw; the resulting state may still be
        // Expired or Invalid, and the data is saved anyway.
        if (ParseLicenseData(serial, data))
        {
            await SettingsService.SaveLicenseAsync(serial, Convert.ToBase64String(data), ct);
        }

        // When parsing fails, ParseLicenseData leaves LicenseState untouched, so the previous
        // state is returned.
        return LicenseState;
    }

    /// <summary>
    /// Any payload key counts as a module name, including "serial" and "key".
    /// </summary>
    public static bool CheckModule(string moduleName) =>
        LicenseState == LicenseState.Valid && License.ContainsKey(moduleName);

    public static async ValueTask<LicenseState> LoadLicenseFromSettingsAsync(CancellationToken ct)
    {
        try
        {
            var (code, license) = await SettingsService.GetLicenseAsync(ct);
            // The bool result is ignored; bad Base64 or a settings failure throws into the catch
            // below.
            ParseLicenseData(code, Convert.FromBase64String(license));

            return LicenseState;
        }
        catch(Exception ex)
        {
            Logger.Error(ex, "Error loading license.");
        }

        // Reports Invalid without changing the stored LicenseState.
        return LicenseState.Invalid;
    }

    private static bool ParseLicenseData(string serial, byte[] data)
    {
        if (string.IsNullOrEmpty(serial) || data.Length == 0)
        {
            Logger.Warning("No license data supplied.");
            return false;
        }

        try
        {
            var hashSum    = CalculateHashSum(serial);
            // Yields the 16-byte AES key from the salted serial hash, with the serial plus a fixed
            // label as HKDF info, so each serial gets its own key.
            var encryptKey = HKDF.Expand(HashAlgorithmName.SHA256, hashSum, 16, Encoding.UTF8.GetBytes(serial + "HMACSHA256"));
            
            var dataBytes  = DecryptLicense(data, encryptKey);
            var parts      = Encoding.UTF8.GetString(dataBytes);

            // Cleared only after decryption succeeded, so a wrong serial keeps the previous
            // license.
            License.Clear();
            License["serial"] = serial;

            foreach (var part in parts.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                // Example: "a=1;bad;c=x=y;d==2" keeps a=1 and d=2; "bad" and "c=x=y" do not split
                // into exactly two parts.
                var item = part.Split('=', StringSplitOptions.RemoveEmptyEntries);

                if(item.Length == 2)
                {
                    // Later duplicates overwrite earlier ones, and a payload "serial" replaces the
                    // one passed in.
                    License[item[0]] = item[1];
                }
            }

            LicenseState = CheckLicense();
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Exception while loading a license.");
            return false;
        }

        return true;
    }

    private static LicenseState CheckLicense()
    {
        // Order of checks: key present, serial present, expiry, then key against the serial hash.
        if (!License.TryGetValue("key", out var key) || string.IsNullOrEmpty(key))
        {
            return LicenseState.Invalid;
        }

        if (!License.TryGetValue("serial", out var serial) || string.IsNullOrEmpty(serial))
        {
            return LicenseState.Invalid;
        }

        if (License.TryGetValue("expires", out var expireDate))
        {
            // Example: "31.12.2030" parses to midnight starting that day; a malformed date throws
            // and is caught by ParseLicenseData.
            var expires = DateTime.ParseExact(expireDate, "dd.MM.yyyy", null);

            if ((expires  < DateTime.Now.ToUniversalTime()))
            {
                return LicenseState.Expired;
            }
        }
        
        var serialHashSum = CalculateHashSum(serial);
        
        // ToHexString emits uppercase and the comparison is case-sensitive, so a lowercase key is
        // Invalid.
        if (string.Compare(key, Convert.ToHexString(serialHashSum), StringComparison.InvariantCulture) != 0)
        {
            return LicenseState.Invalid;
        }

        return LicenseState.Valid;
    }

    /// <summary>
    /// The serial must be hex text, or FromHexString throws. Example: "0A1B" gives 2 bytes,
    /// followed by the 16 GUID bytes, so 18 bytes are hashed into 32.
    /// </summary>
    private static byte[] CalculateHashSum(string input)
    {
        var salt = Guid.Parse(SALT).ToByteArray();
        var code = Convert.FromHexString(input);

        var bytes = new byte[code.Length + salt.Length];

        for (int i = 0; i < code.Length; i++)
        {
            bytes[i] = code[i];
        }

        for (int i = 0; i < salt.Length; i++)
        {
            bytes[code.Length + i] = salt[i];
        }

        return SHA256.HashData(bytes);
    }

    private static byte[] DecryptLicense(byte[] cipherText, byte[] key)
    {
        using var aesAlg = Aes.Create();
        
        // BlockSize is 128 bits, so 16 bytes, which matches the 16-byte derived key exactly.
        var keyLength = aesAlg.BlockSize / 8;
        
        if (key.Length < keyLength)
        {
            throw new Exception("Key length is less than " + keyLength);
        }

        aesAlg.Key = key.Take(keyLength).ToArray();
        
        aesAlg.IV = new byte[keyLength];
        // A wrong key usually fails the PKCS7 padding check and throws a CryptographicException,
        // which ParseLicenseData catches.
        return aesAlg.DecryptCbc(cipherText, aesAlg.IV, PaddingMode.PKCS7);
    }
}
