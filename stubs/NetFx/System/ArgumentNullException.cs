// Stand-in: ArgumentNullException.ThrowIfNull (.NET 6) for net48.
using System.Runtime.CompilerServices;

namespace System;

public static class ArgumentNullExceptionExtensions
{
    extension(ArgumentNullException)
    {
        public static void ThrowIfNull(object? argument, [CallerArgumentExpression(nameof(argument))] string? paramName = null)
        {
            if (argument is null) throw new ArgumentNullException(paramName);
        }
    }
}
