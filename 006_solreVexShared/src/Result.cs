using System.Diagnostics.CodeAnalysis;

namespace solreVex.Shared;

public sealed class Result<T> : Result
{
    internal Result(ResultLevel level, string message, T? value = default) : base(level, message)
    {
        Value = value;
    }

    public T? Value { get; set; }

    /// <summary>
    /// Value types count as present even at their default, so HasValue is true for a
    /// Result&lt;int&gt; holding 0.
    /// </summary>
    [MemberNotNullWhen(true, nameof(Value))]
    public bool HasValue => Value is not null;
}
