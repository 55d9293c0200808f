/*
 * Describes an operation outcome as a level plus a message, and Result<T> adds an optional value.
 * The static factories Ok, Warning, Error and Abort build either form, and ToValueResult turns a
 * plain result into a typed one.
 */
using System.Diagnostics.CodeAnalysis;

namespace solreVex.Shared;

public class Result
{
    /// <summary>
    /// Constructors are internal, so code outside this assembly gets results only through the
    /// static factories.
    /// </summary>
    internal Result(ResultLevel level, string message)
    {
        Level = level;
        Message = message;
    }

    public ResultLevel Level { get; }

    public string Message { get; set; }

    /// <summary>
    /// Only Success counts, so a Warning result is not a success and callers that accept warnings
    /// must check Level.
    /// </summary>
    public bool IsSuccess => Level == ResultLevel.Success;

    public static Result Ok(string message = "") => new(ResultLevel.Success, message);
    public static Result<T> Ok<T>(string message, T? value = default) => new(ResultLevel.Success, message, value);
    public static Result Warning(string message) => new(ResultLevel.Warning, message);
    public static Result<T> Warning<T>(string message, T? value = default) => new(ResultLevel.Warning, message, value);
    public static Result Error(string message) => new(ResultLevel.Error, message);
    public static Result<T> Error<T>(string message, T? value = default) => new(ResultLevel.Error, message, value);
    public static Result Abort(string message) => new(ResultLevel.Abort, message);
    public static Result<T> Abort<T>(string message, T? value = default) => new(ResultLevel.Abort, message, value);

    /// <summary>
    /// Carries Level and Message over to a result holding the given value.
    /// </summary>
    public Result<T> ToValueResult<T>(T? value = default) => new(Level, Message, value);
}

public sealed class Result<T> : Result
{
    internal Result(ResultLevel level, string message, T? value = default) : base(level, message)
    {
        Value = value;
    }

    public T? Value { get; set; }

    /// <summary>
    /// When HasValue is true, the compiler treats Value as non-null, so callers can use it without
    /// another null check.
    /// </summary>
    [MemberNotNullWhen(true, nameof(Value))]
    public bool HasValue => Value is not null;
}
