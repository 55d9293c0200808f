/*
 * Checks one SQL text before use: it rejects blank input and can also reject multi-statement
 * batches and destructive or ordering keywords. The keyword tests run on a copy in which string
 * literals, quoted and bracketed identifiers and comments are blanked out. A word inside 'text',
 * [names] or a -- comment therefore does not trigger a rejection. Violations raise
 * ValidationException, and blank input raises ArgumentException.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;

namespace solreVex.Data.Extern.SqlServer;

internal static class SqlQueryValidator
{
    public static void ValidateSqlCommand(string cmd, bool validateBatchCount = false, bool deleteAllowed = true, bool orderAllowed = true)
    {
        if (string.IsNullOrWhiteSpace(cmd))
            throw new ArgumentException("SQL query cannot be null or empty.", nameof(cmd));

        // Trim white spaces and trailing semicolons — so that
        // e.g. "SELECT 1; " or "SELECT 1;" pass, but "SELECT 1;; SELECT 2" fails.
        var trimmed = cmd.Trim().TrimEnd(';');

        // Only semicolons outside quotes, brackets and comments count, so "SELECT ';'" passes
        // while "SELECT 1; SELECT 2" fails.
        if (validateBatchCount && ContainsUnquotedSemicolon(trimmed))
            throw new ValidationException("SQL query resulted in more then one instruction.");

        var codeOnly = ExtractCodeText(trimmed);

        if (!deleteAllowed)
        {
            // The words are matched whole and without regard to case: "delete from t" is rejected,
            // but a column named IsDeleted is not, and ALTER is grouped with the delete checks.
            if (ContainsKeyword(codeOnly, "DELETE") || ContainsKeyword(codeOnly, "DROP") || ContainsKeyword(codeOnly, "TRUNCATE") || ContainsKeyword(codeOnly, "ALTER"))
            {
                throw new ValidationException("Unsupported delete/drop statement in SQL query.");
            }
        }

        if (!orderAllowed)
        {
            // Rejects any unquoted ORDER word, such as ORDER BY, including an unbracketed column
            // named Order; [Order] is blanked out and passes.
            if (ContainsKeyword(codeOnly, "ORDER"))
            {
                throw new ValidationException("Unsupported order statement in SQL query.");
            }
        }
    }

    /// <summary>
    /// The \b anchors need a non-word character or the text edge on both sides, so a letter, digit
    /// or underscore next to the keyword prevents a match.
    /// </summary>
    private static bool ContainsKeyword(string codeOnly, string keyword)
    {
        return Regex.IsMatch(
            codeOnly,
            @"\b" + Regex.Escape(keyword) + @"\b",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant
        );
    }

    /// <summary>
    /// Scans one character at a time with at most one mode active. Inside a mode only its closing
    /// sequence matters, and doubled quotes or brackets ('', "", ]]) are escapes that keep the mode
    /// open.
    /// </summary>
    private static bool ContainsUnquotedSemicolon(string sql)
    {
        bool inSingleQuote = false, inDoubleQuote = false, inBracket = false;
        bool inLineComment = false, inBlockComment = false;

        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            char next = (i + 1 < sql.Length) ? sql[i + 1] : '\0';

            if (inLineComment) { if (c == '\n' || c == '\r') inLineComment = false; continue; }
            if (inBlockComment) { if (c == '*' && next == '/') { inBlockComment = false; i++; } continue; }
            if (inSingleQuote) { if (c == '\'') { if (next == '\'') i++; else inSingleQuote = false; } continue; }
            if (inDoubleQuote) { if (c == '"') { if (next == '"') i++; else inDoubleQuote = false; } continue; }
            if (inBracket) { if (c == ']') { if (next == ']') i++; else inBracket = false; } continue; }

            if (c == '-' && next == '-') { inLineComment = true; i++; }
            else if (c == '/' && next == '*') { inBlockComment = true; i++; }
            else if (c == '\'') inSingleQuote = true;
            else if (c == '"') inDoubleQuote = true;
            else if (c == '[') inBracket = true;
            else if (c == ';') return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the same mode scan as ContainsUnquotedSemicolon but writes a space for each character
    /// of a literal, identifier or comment, so the output keeps the input's length; "a 'b' c"
    /// becomes "a     c".
    /// </summary>
    private static string ExtractCodeText(string sql)
    {
        var sb = new StringBuilder(sql.Length);

        var inSingleQuote = false;
        var inDoubleQuote = false;
        var inBracket = false;
        var inLineComment = false;
        var inBlockComment = false;

        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            char next = (i + 1 < sql.Length) ? sql[i + 1] : '\0';

            if (inLineComment)
            {
                // The line break itself is kept, so code on the next line stays separated from the
                // code before the comment.
                if (c == '\n' || c == '\r') { inLineComment = false; sb.Append(c); }
                else sb.Append(' ');
                continue;
            }
            if (inBlockComment)
            {
                if (c == '*' && next == '/') { inBlockComment = false; sb.Append("  "); i++; }
                else sb.Append(' ');
                continue;
            }
            if (inSingleQuote)
            {
                // A doubled quote is an escaped quote: it becomes two spaces and the literal stays
                // open.
                if (c == '\'') { if (next == '\'') { sb.Append("  "); i++; } else { inSingleQuote = false; sb.Append(' '); } }
                else sb.Append(' ');
                continue;
            }
            if (inDoubleQuote)
            {
                if (c == '"') { if (next == '"') { sb.Append("  "); i++; } else { inDoubleQuote = false; sb.Append(' '); } }
                else sb.Append(' ');
                continue;
            }
            if (inBracket)
            {
                if (c == ']') { if (next == ']') { sb.Append("  "); i++; } else { inBracket = false; sb.Append(' '); } }
                else sb.Append(' ');
                continue;
            }

            // start of a non-code run: switch mode, blank these 1–2 opening chars
            if (c == '-' && next == '-') { inLineComment = true; sb.Append("  "); i++; continue; }
            if (c == '/' && next == '*') { inBlockComment = true; sb.Append("  "); i++; continue; }
            if (c == '\'') { inSingleQuote = true; sb.Append(' '); continue; }
            if (c == '"') { inDoubleQuote = true; sb.Append(' '); continue; }
            if (c == '[') { inBracket = true; sb.Append(' '); continue; }

            // normal code char — preserved
            sb.Append(c);
        }

        return sb.ToString();
    }
}
