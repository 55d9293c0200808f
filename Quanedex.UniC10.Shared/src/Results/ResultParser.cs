/*
 * Turns a "code;message" string into a UnicResult, and reports empty or malformed input with
 * status -1 instead of throwing.
 */
using System.Runtime.CompilerServices;

namespace Quanedex.UniC10.Shared.Results;

public static class ResultParser
{
    public static UnicResult Parse( string value )
    {
        if ( string.IsNullOrEmpty( value ) )
        {
            return new UnicResult
            {
                StatusCode = -1,
                StatusMessage = "The supplied UnicResult string is empty.",
            };
        }

        // Empty parts are dropped, so "0;" gives one part and counts as malformed, and a message
        // containing ';' gives more than two parts and also fails.
        string[] split = value.Split(';',StringSplitOptions.RemoveEmptyEntries );

        if ( split.Length != 2 )
        {
            return new UnicResult
            {
                StatusCode = -1,
                StatusMessage = "The supplied UnicResult string could not be parsed.",
            };
        }

        return new UnicResult
        {
            StatusCode = int.Parse( split[0] ),
            StatusMessage = split[1],
        };
    }
}
