/*
 * Builds SQL Server command text for counting, selecting, paging and adapter insert, update and
 * delete on a data source that is either a table (optionally with a schema) or a stored query
 * text. Identifiers go through SqlCommandBuilder.QuoteIdentifier, and filter values become
 * parameters named @val0, @val1 and so on. Select commands and adapter commands are parsed with
 * the SQL Server script parser before they are returned, so a malformed statement throws instead
 * of reaching the server. For query-based sources the select list between the top-level SELECT and
 * FROM is replaced, found by IndexOfTopLevelKeyword. BuildSelectCommand appends WHERE, then ORDER
 * BY, then OFFSET/FETCH, the clause order T-SQL requires.
 */
using solreVex.Shared.Models;
using solreVex.Shared.Utils;

using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.SqlParser.Parser;

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;

using SortOrder = solreVex.Shared.Models.SortOrder;

namespace solreVex.ProductionData.Utils;

internal sealed class MsSqlCommandBuilder
{
    /// <summary>
    /// Used only for QuoteIdentifier, which wraps a name in square brackets and doubles any closing
    /// bracket inside it.
    /// </summary>
    private readonly SqlCommandBuilder _commandBuilder = new SqlCommandBuilder();

    /// <summary>
    /// Sets up given <see cref="DbCommand"/> so that it returns the number of records in defined table.
    /// </summary>
    /// <param name="cmd">Command to set up.</param>
    /// <param name="access"><see cref="TableAccessDefinition"/> for which the command should be build.</param>
    public void BuildCountCommand(DbCommand cmd, TableAccessDefinition access)
    {
        // Table sources count the whole table; schema "dbo" and table "Orders" give SELECT
        // COUNT(*) FROM [dbo].[Orders].
        if (access.DataSource.IsQueryBased == false)
        {
            cmd.CommandText = "SELECT COUNT(*) FROM ";

            if (!string.IsNullOrWhiteSpace(access.DataSource.TableSchema))
                cmd.CommandText += _commandBuilder.QuoteIdentifier(access.DataSource.TableSchema) + ".";

            cmd.CommandText += _commandBuilder.QuoteIdentifier(access.DataSource.TableName);
        }
        else
        {
            // Rewrite query to get count.
            cmd.CommandText = RewriteSelectQuery(access.DataSource.QueryText + Environment.NewLine, "COUNT(*)");
        }

        // A count gets the same filter conditions as the select but no ORDER BY or paging.
        SetFilters(cmd, access.FilterConditions);
    }

    /// <summary>
    /// Builds a new <see cref="SqlCommand"/> which returns the specified result.
    /// </summary>
    /// <param name="access"><see cref="TableAccessDefinition"/> for which the command should be build.</param>
    /// <param name="onlyPrimaryKeys">Indicates whether only primary keys should be returned.</param>
    /// <param name="sqlWhereStatement">A valid SQL string which is used to filter the query results.</param>
    /// <returns>New <see cref="SqlCommand"/> with <see cref="SqlCommand.CommandText"/> build according to given options.</returns>
    public SqlCommand BuildSelectCommand(TableAccessDefinition access, bool onlyPrimaryKeys = false, string sqlWhereStatement = "")
    {
        var command = new SqlCommand();

        // After the basic query, either the raw where statement or the filter conditions are
        // appended, never both; the regex strips a leading WHERE keyword, so "where Id > 5" and
        // "Id > 5" both end as " WHERE Id > 5".
        command.CommandText = BuildBasicSelectQuery(access, onlyPrimaryKeys);

        // Add filters or where statement.
        if (!string.IsNullOrWhiteSpace(sqlWhereStatement))
            command.CommandText += " WHERE " + Regex.Replace(sqlWhereStatement, @"^\s*WHERE\b", string.Empty, RegexOptions.IgnoreCase).Trim();
        else
            SetFilters(command, access.FilterConditions);

        SetOrder(command, access.OrderConditions);
        // Key-only selects are never paged, so they return every matching key.
        if (onlyPrimaryKeys == false)
            SetLimits(command, access);

        // The whole text, including any raw where statement, is parsed; it must contain exactly
        // one statement and no DELETE or DROP token anywhere.
        var result = Parser.Parse(command.CommandText);
        if (result.Errors.Any())
            throw new SqlParseException("Invalid SQL query.", result.Errors);

        if (result.Script.Children.Count() != 1)
            throw new InvalidOperationException("SQL query resulted in more then one instruction.");

        if (result.Script.Tokens.Any(p => IsToken(p.Id, Tokens.TOKDELETE) || IsToken(p.Id, Tokens.TOKDROP)))
            throw new InvalidOperationException("Unsupported delete/drop statement in SQL query.");

        return command;
    }

    private string BuildBasicSelectQuery(TableAccessDefinition access, bool onlyPrimaryKeys)
    {
        string query;
        if (access.DataSource.IsQueryBased == false)
        {
            var columns = string.Empty;
            if (onlyPrimaryKeys == false)
            {
                // An empty ColumnNames list falls back to selecting every column with "*".
                columns = string.Join(",", access.ColumnNames.Select(p => _commandBuilder.QuoteIdentifier(p)));
                columns = columns.Length > 0 ? columns : "*";
            }
            else
            {
                var primaryKeyColumnName = access.DataSource.PrimaryKeyColumnName;
                // First() throws when no column definition carries the primary key column name.
                columns = access.DataSource.Columns.Where(p => p.ColumnName == primaryKeyColumnName)
                    .Select(p => _commandBuilder.QuoteIdentifier(p.ColumnName)).First();
            }

            query = $"SELECT {columns} FROM ";

            if (!string.IsNullOrWhiteSpace(access.DataSource.TableSchema))
                query += _commandBuilder.QuoteIdentifier(access.DataSource.TableSchema) + ".";

            query += _commandBuilder.QuoteIdentifier(access.DataSource.TableName);
        }
        else
        {
            // The newline keeps later appended text off the stored query's last line, so a
            // trailing line comment there cannot swallow it.
            query = access.DataSource.QueryText + Environment.NewLine;

            if (onlyPrimaryKeys)
                query = RewriteSelectQuery(query, access.DataSource.PrimaryKeyColumnName!);

            var result = Parser.Parse(query);
            if (result.Errors.Any())
                throw new SqlParseException("Invalid SQL query supplied.", result.Errors);

            // A stored query may not contain ORDER BY, because SetOrder and SetLimits append their
            // own.
            if (result.Script.Tokens.Any(p => IsToken(p.Id, Tokens.TOKORDER)))
                throw new InvalidOperationException("Unsupported order statement in SQL query.");
        }

        return query;
    }

    /// <summary>
    /// Builds a new <see cref="SqlCommand"/> which updates record based on primary key.
    /// </summary>
    /// <param name="table"><see cref="DataTable"/> for which the command should be build.</param>
    /// <returns>New <see cref="SqlCommand"/> with <see cref="SqlCommand.CommandText"/> build according to given options.</returns>
    /// <exception cref="InvalidOperationException">Thrown when no columns are defined in the <see cref="DataTable"/></exception>
    public SqlCommand BuildAdapterUpdateCommand(System.Data.DataTable table)
    {
        var command = new SqlCommand();

        if (table.PrimaryKey.Length < 1) throw new InvalidOperationException("No primary key defined in DataTable.");
        // Only the first primary key column is used to identify the row; every other column is
        // written.
        var id = table.PrimaryKey[0].ColumnName;

        command.CommandText += "UPDATE ";

        if (!string.IsNullOrWhiteSpace(table.Namespace))
            command.CommandText += _commandBuilder.QuoteIdentifier(table.Namespace) + ".";

        command.CommandText += _commandBuilder.QuoteIdentifier(table.TableName);
        command.CommandText += " SET ";

        var columns = "";
        for (var i = 0; i < table.Columns.Count; i++)
        {
            var col = table.Columns[i];
            if (col.ColumnName == id)
                continue;

            // The separator is added only once a column has been written, so a key column at index
            // 0 leaves no leading comma; columns Id (key), Name and Qty give "[Name] = @Name,
            // [Qty] = @Qty".
            columns += i > 0 && columns.Length > 0 ? ", " : "";
            columns += _commandBuilder.QuoteIdentifier(col.ColumnName) + " = @" + col.ColumnName;

            // Values start as null; SourceColumn lets a data adapter fill each parameter from the
            // row's column when it runs the command.
            command.Parameters.AddWithValue("@" + col.ColumnName, null).SourceColumn = col.ColumnName;
        }

        command.CommandText += columns;

        command.CommandText += " WHERE ";
        command.CommandText += _commandBuilder.QuoteIdentifier(id) + " = @pVal ";
        // The key value for the WHERE clause is likewise taken from the row's key column.
        command.Parameters.AddWithValue("@pVal", null).SourceColumn = id;

        var result = Parser.Parse(command.CommandText);
        if (result.Errors.Any())
            throw new SqlParseException("Invalid SQL query.", result.Errors);

        return command;
    }

    /// <summary>
    /// Builds a new <see cref="SqlCommand"/> which insert's new record based on primary key.
    /// </summary>
    /// <param name="table"><see cref="DataTable"/> for which the command should be build.</param>
    /// <returns>New <see cref="SqlCommand"/> with <see cref="SqlCommand.CommandText"/> build according to given options.</returns>
    /// <exception cref="InvalidOperationException">Thrown when no columns are defined in the <see cref="DataTable"/></exception>
    public SqlCommand BuildAdapterInsertCommand(System.Data.DataTable table)
    {
        var command = new SqlCommand();

        var columns = "";
        var columnsValues = "";

        if (table.PrimaryKey.Length < 1) throw new InvalidOperationException("No primary key defined in DataTable.");
        var id = table.PrimaryKey[0].ColumnName;

        command.CommandText += "INSERT INTO ";

        if (!string.IsNullOrWhiteSpace(table.Namespace))
            command.CommandText += _commandBuilder.QuoteIdentifier(table.Namespace) + ".";

        command.CommandText += _commandBuilder.QuoteIdentifier(table.TableName);
        command.CommandText += " (";

        for (var i = 0; i < table.Columns.Count; i++)
        {
            var col = table.Columns[i];
            // The key column is left out of the insert, so its value is not sent to the database.
            if (col.ColumnName == id)
                continue;

            columns += i > 0 && columns.Length > 0 ? ", " : "";
            columns += _commandBuilder.QuoteIdentifier(col.ColumnName);

            columnsValues += i > 0 && columnsValues.Length > 0 ? ", " : "";
            var columnValue = "@" + col.ColumnName;
            columnsValues += columnValue;

            // Columns Id (key), Name and Qty give "INSERT INTO [Orders] ([Name], [Qty]) VALUES
            // (@Name, @Qty)" with one parameter per written column.
            command.Parameters.AddWithValue(columnValue, null).SourceColumn = col.ColumnName;
        }

        command.CommandText += columns;
        command.CommandText += ") VALUES (";
        command.CommandText += columnsValues;
        command.CommandText += ")";

        var result = Parser.Parse(command.CommandText);
        if (result.Errors.Any())
            throw new SqlParseException("Invalid SQL query.", result.Errors);

        return command;
    }

    /// <summary>
    /// Builds a new <see cref="SqlCommand"/> which deletes record based on id.
    /// </summary>
    /// <param name="table"><see cref="DataTable"/> for which the command should be build.</param>
    /// <returns>New <see cref="SqlCommand"/> with <see cref="SqlCommand.CommandText"/> build according to given options.</returns>
    /// <exception cref="InvalidOperationException">Thrown when no columns are defined in the <see cref="DataTable"/></exception>
    public SqlCommand BuildAdapterDeleteCommand(System.Data.DataTable table)
    {
        var command = new SqlCommand();

        if (table.PrimaryKey.Length < 1) throw new InvalidOperationException("No primary key defined in DataTable.");
        var id = table.PrimaryKey[0].ColumnName;

        command.CommandText += "DELETE FROM ";

        if (!string.IsNullOrWhiteSpace(table.Namespace))
            command.CommandText += _commandBuilder.QuoteIdentifier(table.Namespace) + ".";

        command.CommandText += _commandBuilder.QuoteIdentifier(table.TableName);
        command.CommandText += " WHERE ";
        command.CommandText += _commandBuilder.QuoteIdentifier(id) + " = @id";
        // The placeholder 0 is replaced from the row's key column through SourceColumn.
        command.Parameters.AddWithValue("@id", 0).SourceColumn = id;

        var result = Parser.Parse(command.CommandText);
        if (result.Errors.Any())
            throw new SqlParseException("Invalid SQL query.", result.Errors);

        return command;
    }

    private void SetFilters(DbCommand cmd, HashSet<FilterCondition> conditions, bool wherePresent = false)
    {
        // With no conditions the command text is left unchanged.
        if (conditions.Count == 0) return;

        // Add where clause to filter results.
        var whereClause = wherePresent ? " AND " : " WHERE ";

        // i counts only conditions actually written, so parameter names stay consecutive and the
        // first written condition gets no Concat prefix.
        var i = 0; // Start from zero
        foreach (var cond in conditions)
        {
            var val = cond.CompareValue;

            var valueType = val?.GetType();
            var columnType = Nullable.GetUnderlyingType(cond.Column.ColumnType) ?? cond.Column.ColumnType;

            // A value whose type differs from the column's underlying type is kept only if it is a
            // string that TypeUtils.TryParse converts; "42" for an int column becomes 42, while a
            // null value or a non-string mismatch skips the condition without notice.
            if (columnType != valueType)
            {
                if (val is string s && TypeUtils.TryParse(s, columnType, out var res))
                    val = res;
                else
                    continue;
            }

            var valName = "@val" + i;

            // Concat is written as it stands before every condition after the first.
            if (i > 0)
                whereClause += cond.Concat + " ";

            whereClause += _commandBuilder.QuoteIdentifier(cond.Column.ColumnName);
            // A string containing '%' switches to LIKE; "Mül%" on Name gives "[Name] LIKE @val0".
            if (val is string stringVal && stringVal.Contains('%'))
                whereClause += " LIKE ";
            else
                whereClause += "=";

            whereClause += valName + " ";

            var param = cmd.CreateParameter();
            param.ParameterName = valName;
            param.Value = val;
            cmd.Parameters.Add(param);

            i++;
        }

        // If every condition was skipped, no WHERE is added.
        if (i > 0)
            cmd.CommandText += whereClause;
    }

    private void SetOrder(DbCommand cmd, IEnumerable<OrderCondition> orders)
    {
        var orderClause = "";
        foreach (var cond in orders)
        {
            // Each condition ends in ", " and the last two characters are cut afterwards; two
            // conditions give " ORDER BY [A] ASC, [B] DESC".
            orderClause += _commandBuilder.QuoteIdentifier(cond.ColumnName) + " " + GetOrder(cond.SortOrder) + ", ";
        }

        if (orderClause.Length > 0)
            cmd.CommandText += " ORDER BY " + orderClause[0..^2]; // Trim trailing comma
    }

    private void SetLimits(DbCommand cmd, TableAccessDefinition accessDefinition)
    {
        // Paging is skipped only when both Take and Skip are zero or less.
        if (accessDefinition is { Take: <= 0, Skip: <= 0 })
            return;

        // ORDER BY is required, so if this is missing - just order by any column.
        if (!cmd.CommandText.Contains("ORDER BY"))
            cmd.CommandText += " ORDER BY " + (accessDefinition.ColumnNames.Any()
                ? _commandBuilder.QuoteIdentifier(accessDefinition.ColumnNames.First())
                : "1");

        // Skip 20 and Take 10 give " OFFSET 20 ROWS FETCH NEXT 10 ROWS ONLY"; with Take 0 and Skip
        // above 0 every remaining row after the offset is returned.
        cmd.CommandText += $" OFFSET {accessDefinition.Skip} ROWS";
        if (accessDefinition.Take > 0)
            cmd.CommandText += $" FETCH NEXT {accessDefinition.Take} ROWS ONLY";
    }

    /// <summary>
    /// The 6 added to the SELECT position is the keyword's length, so start points just past it;
    /// everything up to the next top-level FROM becomes " selectors ", turning "SELECT a, b FROM t"
    /// with "COUNT(*)" into "SELECT  COUNT(*) FROM t".
    /// </summary>
    private string RewriteSelectQuery(string query, string selectors)
    {
        // Remove selectors string.
        var start = IndexOfTopLevelKeyword(query, "select", 0) + 6;
        var end = IndexOfTopLevelKeyword(query, "from", start);
        query = query.Remove(start, end - start).Insert(start, " " + selectors + " ");

        return query;
    }

    /// <summary>
    /// Scans from startIndex for the keyword as a whole word, ignoring case, outside quotes,
    /// brackets and parentheses; returns -1 when it is not found.
    /// </summary>
    private static int IndexOfTopLevelKeyword(string query, string keyword, int startIndex)
    {
        static bool IsIdentChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';

        var depth = 0;
        for (var i = startIndex; i < query.Length; i++)
        {
            var c = query[i];
            // Single-quoted, double-quoted and bracketed text is jumped over to its closing
            // character, so "[from]" or 'from' never match; an unclosed one returns -1.
            if (c == '\'' || c == '"' || c == '[')
            {
                var next = query.IndexOf(c == '[' ? ']' : c, i + 1);
                if (next < 0) return -1;
                i = next;
                continue;
            }

            // Depth tracks parentheses, so a FROM inside a subquery in the select list is not
            // taken as the outer FROM.
            if (c == '(') depth++;
            else if (c == ')') depth--;
            else if (depth == 0
                     && i + keyword.Length <= query.Length
                     && string.Compare(query, i, keyword, 0, keyword.Length, StringComparison.OrdinalIgnoreCase) == 0
                     && (i == 0 || !IsIdentChar(query[i - 1]))
                     && (i + keyword.Length == query.Length || !IsIdentChar(query[i + keyword.Length])))
                return i;
        }

        return -1;
    }

    private static string GetOrder(SortOrder op)
    {
        // Any SortOrder value other than Ascending or Descending throws.
        return op switch
        {
            SortOrder.Ascending => "ASC",
            SortOrder.Descending => "DESC",
            _ => throw new ArgumentOutOfRangeException(nameof(op), op, null)
        };
    }

    private static bool IsToken(int id, Tokens token)
    {
        // Ids at or above LASTTOKEN never count as a match.
        return id < (int)Tokens.LASTTOKEN && id == (int)token;
    }
}
