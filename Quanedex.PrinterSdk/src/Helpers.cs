using System;

namespace Quanedex.PrinterSdk
{
    internal static class Helpers
    {
        /// <summary>
        /// Converts a hexadecimal string to a byte array.
        /// The pre-condition is that the length must be divisible by 2
        /// (that is one byte has 2 hexadecimal digits) and all values
        /// must be hexadecimal digits (0-9A-Fa-f).
        /// </summary>
        /// <param name="input">The hexadecimal string</param>
        /// <returns>Byte array of values from input string</returns>
        public static byte[] ConvertToBytes(ReadOnlySpan<char> input)
        {
            // The length is checked before "0x" is removed, so "0x1A" passes and "0x1" or "ABC"
            // throw.
            if (input.Length % 2 != 0)
                throw new ArgumentException("Input has invalid length", nameof(input));

            // Remove Prefix "0x" if present
            if (input.StartsWith("0x".AsSpan()))
                input = input[2..];

            if (input.IsEmpty)
                return Array.Empty<byte>();

            // Two hex digits make one byte, so "0x1A2B" gives a 2-byte result.
            var result = new byte[input.Length >> 1];

            var j = 0;
            for (var i = 0; i < result.Length; i++) {
                result[i] = (byte)((HexNibbleToDec(input[j++]) << 4) + HexNibbleToDec(input[j++]));
            }

            return result;
        }

        /// <summary>
        /// Converts a nibble with a hexadecimal letter (0-9A-Fa-f) to its
        /// decimal (0-15) counterpart. Note that the given value must be a
        /// hexadecimal nibble.
        /// </summary>
        private static int HexNibbleToDec(char value)
        {
            // Folds both letter cases and digits into 0-15 without branching: '7' (55) gives
            // (23+9)%25 = 7, 'A' (65) and 'a' (97) both give (1+9)%25 = 10, 'F' gives 15; any
            // other character gives a wrong value and no error.
            return (value % 32 + 9) % 25;
        }

        /// <summary>
        /// Checks if any of the bits is set by applying a binary AND to the
        /// value and comparing the result against zero.
        /// </summary>
        public static bool IsBitSet(this byte b, int mask) => (b & mask) > 0;
    }
}
