// Stand-in: RandomNumberGenerator.GetHexString (.NET 8) for net48.
namespace System.Security.Cryptography;

public static class RandomNumberGeneratorExtensions
{
    extension(RandomNumberGenerator)
    {
        public static string GetHexString(int stringLength, bool lowercase = false)
        {
            var bytes = new byte[(stringLength + 1) / 2];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            var hex = BitConverter.ToString(bytes).Replace("-", "").Substring(0, stringLength);
            return lowercase ? hex.ToLowerInvariant() : hex;
        }
    }
}
