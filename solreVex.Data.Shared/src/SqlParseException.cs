/*
 * Exception that carries a message plus the individual parse error strings, kept as the enumerable
 * passed in.
 */
using System;
using System.Collections.Generic;

namespace solreVex.Data.Shared;

public sealed class SqlParseException : Exception
{
    public SqlParseException(string message, IEnumerable<string> parseErrors) : base(message)
    {
        ParseErrors = parseErrors;
    }

    public IEnumerable<string> ParseErrors { get; }
}
