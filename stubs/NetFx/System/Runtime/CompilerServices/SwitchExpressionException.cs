// Stand-in: System.Runtime.CompilerServices.SwitchExpressionException (.NET Core 3.0) for net48.
namespace System.Runtime.CompilerServices;

public sealed class SwitchExpressionException : InvalidOperationException
{
    public SwitchExpressionException(object? unmatchedValue)
        : base("Non-exhaustive switch expression failed to match its input. Unmatched value: " + unmatchedValue)
    {
        UnmatchedValue = unmatchedValue;
    }

    public object? UnmatchedValue { get; }
}
