// Stand-in: string members of .NET Core 2.0+ / .NET 5+ (char and string separators, char prefixes) for net48.
namespace System;

public static class StringExtensions
{
    extension(string s)
    {
        public string Replace(string oldValue, string? newValue, StringComparison comparisonType)
        {
            if (oldValue.Length == 0) throw new ArgumentException("String cannot be of zero length.", nameof(oldValue));
            var result = new Text.StringBuilder();
            int start = 0, index;
            while ((index = s.IndexOf(oldValue, start, comparisonType)) >= 0)
            {
                result.Append(s, start, index - start).Append(newValue);
                start = index + oldValue.Length;
            }
            return result.Append(s, start, s.Length - start).ToString();
        }

        public string[] Split(char separator, StringSplitOptions options = StringSplitOptions.None) =>
            s.Split([separator], options);

        // A null or empty separator gives [s] even when s is empty and RemoveEmptyEntries is set;
        // .NET then gives an empty array.
        public string[] Split(string? separator, StringSplitOptions options = StringSplitOptions.None) =>
            string.IsNullOrEmpty(separator) ? [s] : s.Split([separator!], options);

        public bool StartsWith(char value) => s.Length > 0 && s[0] == value;

        public bool EndsWith(char value) => s.Length > 0 && s[s.Length - 1] == value;
    }

    extension(string)
    {
        public static string Join(char separator, IEnumerable<string?> values) =>
            string.Join(separator.ToString(), values);
    }
}
