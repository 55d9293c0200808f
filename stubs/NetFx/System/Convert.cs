// Stand-in: Convert.ToHexString / FromHexString (.NET 5) for net48.
namespace System;

public static class ConvertExtensions
{
    extension(Convert)
    {
        public static string ToHexString(byte[] inArray) =>
            BitConverter.ToString(inArray).Replace("-", "");

        // A null string throws NullReferenceException here; .NET throws ArgumentNullException.
        public static byte[] FromHexString(string s)
        {
            if (s.Length % 2 != 0) throw new FormatException("The input is not a valid hex string as its length is not a multiple of 2.");
            var bytes = new byte[s.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(s.Substring(i * 2, 2), Globalization.NumberStyles.AllowHexSpecifier, Globalization.CultureInfo.InvariantCulture);
            return bytes;
        }
    }
}
