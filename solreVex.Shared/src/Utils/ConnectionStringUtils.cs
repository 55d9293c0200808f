/*
 * Returns how many key=value parts a semicolon-separated text has, or -1 if it is blank or any
 * part doesn't fit that shape.
 */
namespace solreVex.Shared.Utils;

public static class ConnectionStringUtils
{
    public static int Parse(string input)
    {
        if (string.IsNullOrWhiteSpace(input))
        {
            return -1;
        }

        int count = 0;

        string[] parts = input.Split(';', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return -1;
        }

        foreach (string part in parts)
        {
            // "Server=x;Database=y" gives 2, while a part like "a=b=c" or "a=" makes the whole
            // result -1. Empty parts between semicolons are dropped before counting.
            if (part.Split('=', StringSplitOptions.RemoveEmptyEntries).Length != 2)
            {
                return -1;
            }

            count++;
        }

        return count;
    }
}
