// Stand-in: ArgumentException.ThrowIfNullOrEmpty (.NET 7) for net48.
using System.Runtime.CompilerServices;

namespace System;

public static class ArgumentExceptionExtensions
{
    extension(ArgumentException)
    {
        public static void ThrowIfNullOrEmpty(string? argument, [CallerArgumentExpression(nameof(argument))] string? paramName = null)
        {
            ArgumentNullException.ThrowIfNull(argument, paramName);
            if (argument!.Length == 0) throw new ArgumentException("The value cannot be an empty string.", paramName);
        }
    }
}
