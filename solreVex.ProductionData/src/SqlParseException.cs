/*
 * Exception that carries the SQL Server parser's errors alongside a message, for callers that need
 * each parse error.
 */
using Microsoft.SqlServer.Management.SqlParser.Parser;
using System;
using System.Collections.Generic;

namespace solreVex.ProductionData;

public sealed class SqlParseException : Exception
{
    public IEnumerable<ErrorBase> ParseErrors { get; }


    public SqlParseException(string message, IEnumerable<ErrorBase> parseErrors) : base(message)
    {
        ParseErrors = parseErrors;
    }
}
