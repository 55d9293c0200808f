using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

using solreVex.Data.Extern;

namespace solreVex.Services;

/// <summary>
/// Contains static methods to workon exceptions.
/// </summary>
public static class ExceptionUtils
{
    /// <summary>
    /// Gets the deepest innerexception.
    /// </summary>
    /// <param name="ex">The exception.</param>
    /// <returns>The deepest inner exception</returns>
    public static Exception GetInnermostException(Exception ex)
    {
        while (ex.InnerException is not null)
            ex = ex.InnerException;

        return ex;
    }

    /// <summary>
    /// Returns a formatted display-message for exceptions
    /// that may occur when working with database operations.
    /// </summary>
    /// <param name="exception">The exception.</param>
    /// <returns>A formatted message.</returns>
    public static string FormatExceptionMessage(this Exception exception)
    {
        string message;

        switch (exception)
        {
            case SqlParseException parseEx: //when wrapping sql parse errors in db fetch
                if (parseEx.ParseErrors.Any())
                    message = parseEx.Message + Environment.NewLine
                             + string.Join(Environment.NewLine, parseEx.ParseErrors);
                else
                    message = parseEx.Message;
                break;

            case DbUpdateException dbEx: //when wrapping sql errors save db updates
                message = GetInnermostException(dbEx).Message;
                break;

            case AggregateException agEx: //multiple tasks with errors
                message = string.Join(Environment.NewLine, agEx.Flatten().InnerExceptions.Select(e => e.Message));
                break;

            default:
                if (exception.InnerException != null)
                    message = $"{exception.Message} ({GetInnermostException(exception).Message})";
                else
                    message = exception.Message;
                break;
        }

        return message;
    }
}
