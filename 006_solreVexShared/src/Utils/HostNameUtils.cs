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

        // iterate the inputs
        for (int i = 0; i < pattern.Length; i++)
        {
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

                continue;
            }

            // if we have reached the end of "machine" return false
            // since the current input is not '*'
            if (p == machine.Length || c != machine[p])
            {
                return false;
            }

            p++;
        }

        // return true if end of machine has also been reached, false otherwise
        return p == machine.Length;
    }
}
