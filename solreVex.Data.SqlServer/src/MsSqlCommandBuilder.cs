/*
 * Builds SQL Server SELECT and COUNT commands from a TableAccessDefinition. It works either over a
 * quoted schema.table name or by rewriting a stored custom query. BuildBasicSelectQuery produces
 * the base text, then GenericFilterBuilder appends filters, ordering and limits to the command.
 * RewriteSelectQuery swaps a custom query's select list for COUNT(*) or for the key column.
 */
using System.Data.Common;
using System.Text.RegularExpressions;
using solreVex.Data.Shared;
using solreVex.Data.SqlServer.Shared;
using solreVex.Shared.Models;
using Microsoft.Data.SqlClient;

namespace solreVex.Data.SqlServer;

public class MsSqlCommandBuilder
{
    /// <summary>
    /// Used only for QuoteIdentifier, which brackets names, so a schema such as dbo becomes [dbo].
    /// </summary>
    private readonly SqlCommandBuilder _commandBuilder = new();
    private readonly GenericFilterBuilder _filterBuilder = new();

    public void BuildCountCommand(DbCommand cmd, TableAccessDefinition access)
    {
        if (!access.DataSource.IsQueryBased)
        {
            cmd.CommandText = "SELECT COUNT(*) FROM ";
            if (!string.IsNullOrWhiteSpace(access.DataSource.TableSchema))
                cmd.CommandText += _commandBuilder.QuoteIdentifier(access.DataSource.TableSchema) + ".";

            cmd.CommandText += _commandBuilder.QuoteIdentifier(access.DataSource.TableName);
        }
        else
        {
            // The appended newline keeps clauses that the filter builder adds later off the
            // query's last line, so a trailing line comment cannot swallow them.
            cmd.CommandText = RewriteSelectQuery(access.DataSource.QueryText + Environment.NewLine,
                "COUNT(*)");
        }

        _filterBuilder.SetFilters(cmd, access, filterOnlyRows: false);
    }

    public SqlCommand BuildSelectCommand(TableAccessDefinition access, bool onlyPrimaryKeys = false,
        string sqlWhereStatement = "")
    {
        var cmd = new SqlCommand();

        cmd.CommandText = BuildBasicSelectQuery(access, onlyPrimaryKeys);

        // A caller-supplied condition replaces the access filters. A leading WHERE keyword is
        // stripped case-insensitively, so "where id > 5" ends up as " WHERE id > 5".
        if (!string.IsNullOrWhiteSpace(sqlWhereStatement))
            cmd.CommandText += " WHERE " + sqlWhereStatement
                .Trim().Pipe(s => Regex.Replace(s, @"^WHERE\b", "", RegexOptions.IgnoreCase)).Trim();
        else
            _filterBuilder.SetFilters(cmd, access, filterOnlyRows: false);

        _filterBuilder.SetOrder(cmd, access.OrderConditions);

        // Key-only selects get no row limits, only filters and ordering.
        if (!onlyPrimaryKeys)
            _filterBuilder.SetLimits(cmd, access);

        Utils.ValidateSqlCommand(cmd.CommandText, true, false, true);

        return cmd;
    }

    private string BuildBasicSelectQuery(TableAccessDefinition access, bool onlyPrimaryKeys)
    {
        string cmdText;
        if (!access.DataSource.IsQueryBased)
        {
            string columns;
            if (!onlyPrimaryKeys)
            {
                columns = string.Join(",",
                    access.ColumnNames.Select(p => _commandBuilder.QuoteIdentifier(p)));
                // An empty ColumnNames list falls back to selecting every column.
                columns = columns.Length > 0 ? columns : "*";
            }
            else
            {
                var pColName = access.DataSource.PrimaryKeyColumnName;
                // First throws if no column matches PrimaryKeyColumnName, so a key-only select
                // needs that column in Columns.
                columns = access.DataSource.Columns
                    .Where(p => p.ColumnName == pColName)
                    .Select(p => _commandBuilder.QuoteIdentifier(p.ColumnName))
                    .First();
            }

            cmdText = $"SELECT {columns} FROM ";
            if (!string.IsNullOrWhiteSpace(access.DataSource.TableSchema))
                cmdText += _commandBuilder.QuoteIdentifier(access.DataSource.TableSchema) + ".";

            cmdText += _commandBuilder.QuoteIdentifier(access.DataSource.TableName);
        }
        else
        {
            cmdText = access.DataSource.QueryText + Environment.NewLine;
            if (onlyPrimaryKeys) cmdText = RewriteSelectQuery(cmdText, access.DataSource.PrimaryKeyColumnName);

            Utils.ValidateSqlCommand(cmdText, false, true, false);
        }

        return cmdText;
    }

    private static string RewriteSelectQuery(string query, string selectors)
    {
        // Example: "SELECT a, b FROM t" with "COUNT(*)". fromIndex is 6, just past SELECT, and the
        // first whole-word FROM after it is at 12. The six characters " a, b " are replaced,
        // giving "SELECT COUNT(*) FROM t". Without a later FROM the match index is 0, so the count
        // is negative and Remove throws.
        var fromIndex = query.IndexOf("select", StringComparison.InvariantCultureIgnoreCase) + 6;
        var selectIndex = new Regex(@"\bfrom\b", RegexOptions.IgnoreCase).Match(query, fromIndex).Index;
        query = query
            .Remove(fromIndex, selectIndex - fromIndex)
            .Insert(fromIndex, " " + selectors + " ");
        return query;
    }
}

internal static class MsSqlCommandBuilderStringExtensions
{
    /// <summary>
    /// Applies func to the string, so the regex step can chain inside one expression.
    /// </summary>
    public static string Pipe(this string value, Func<string, string> func) => func(value);
}
