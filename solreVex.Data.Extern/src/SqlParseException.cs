/*
 * An exception that carries the individual parse error texts as a sequence, alongside its message.
 */
using System;
using System.Collections.Generic;

namespace solreVex.Data.Extern;

public sealed class SqlParseException(String message, IEnumerable<string> parseErrors) : Exception(message)
{
    public IEnumerable<string> ParseErrors { get; } = parseErrors;
}
