namespace solreVex.Shared.Utils;

public static class HostNameUtils
{
    private const char INVALID_CHAR = '\0';

    // expected format is "*abc*.example.com" where "*" denotes wildcards.
    // currently single wildcards only
    public static bool IsCurrentMachine(string hostName)
    {
        // Both sides are lowered, so the match ignores case.
        string machine = Environment.MachineName.ToLowerInvariant();

        string pattern = hostName.ToLowerInvariant();
        int p = 0;
        int star = -1;
        int starP = 0;

        // iterate the inputs
        for (int i = 0; i < pattern.Length || (p < machine.Length && star >= 0 && starP < machine.Length); i++)
        {
            if (i == pattern.Length)
            {
                // machine has chars left, let the last '*' take one more char
                p = starP + 1;
                i = star;
            }

            char c = pattern[i];
            char next = i + 1 < pattern.Length ? pattern[i + 1] : INVALID_CHAR;

            // handle '*'
            if (c == '*')
            {
                // if '*' was the last char, it's a match
                if (next == INVALID_CHAR)
                {
                    return true;
                }

                // otherwise, match as much non-valid chars as needed
                while (p < machine.Length && machine[p] != next)
                {
                    p++;
                }

                star = i;
                starP = p;
                continue;
            }

            // if we have reached the end of "machine" or the chars differ, let the last '*'
            // take one more char, or return false if there is none
            if (p == machine.Length || c != machine[p])
            {
                if (star < 0 || starP >= machine.Length)
                {
                    return false;
                }

                p = starP + 1;
                i = star - 1;
                continue;
            }

            p++;
        }

        // return true if end of machine has also been reached, false otherwise
        return p == machine.Length;
    }
}
