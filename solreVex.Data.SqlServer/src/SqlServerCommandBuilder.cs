/*
 * Builds the SELECT command for a SQL Server data source. The base query comes either from the
 * source's schema, table and selected columns or from its stored query text. Filters, ordering
 * and, unless only primary keys are requested, limits are then applied to the same command before
 * its final text is validated.
 */
#region

using System.Data.Common;

using solreVex.Data.Shared;
using solreVex.Data.SqlServer.Shared;
using solreVex.Shared.Models;

#endregion

namespace solreVex.Data.SqlServer;

internal sealed class SqlServerCommandBuilder : GenericQueryBuilder
{
    public override DbCommand PrepareSelectCommand(TableAccessDefinition access, DbConnection connection,
        bool onlyPrimaryKeys = false)
    {
        DbCommand cmd = connection.CreateCommand();
        cmd.CommandText = BuildBasicSelectQuery(access, onlyPrimaryKeys);
        SetFilters(cmd, access, false);
        SetOrder(cmd, access.OrderConditions);
        // When only primary keys are requested, SetLimits is not called, so the key query gets
        // filters and ordering but no limits.
        if (!onlyPrimaryKeys)
        {
            SetLimits(cmd, access);
        }

        Utils.ValidateSqlCommand(cmd.CommandText, true, false, true);
        return cmd;
    }

    private string BuildBasicSelectQuery(TableAccessDefinition access, bool onlyPrimaryKeys)
    {
        string commandText;
        // Database Based
        if (!access.DataSource.IsQueryBased)
        {
            string columns;
            if (!onlyPrimaryKeys)
            {
                columns = string.Join(",", access.ColumnNames.Select(QuoteIdentifier));
                // With no selected columns the join yields an empty string, so the query falls
                // back to selecting every column with *; for example, names a and b become two
                // quoted names separated by one comma.
                columns = columns.Length > 0 ? columns : "*";
            }
            else
            {
                var pColName = access.DataSource.PrimaryKeyColumnName;
                // First throws if no column in Columns matches the primary key name, so
                // primary-key-only selection needs that column in the definition.
                columns = access.DataSource.Columns.Where(p => p.ColumnName == pColName)
                    .Select(p => QuoteIdentifier(p.ColumnName)).First();
            }

            commandText = $"SELECT {columns} FROM ";

            // The schema prefix is added only when a non-blank schema is set, giving schema.table
            // or just table.
            if (!string.IsNullOrWhiteSpace(access.DataSource.TableSchema))
            {
                commandText += $"{QuoteIdentifier(access.DataSource.TableSchema)}.";
            }

            commandText += $"{QuoteIdentifier(access.DataSource.TableName)}";
        }
        // Query Based
        else
        {
            // The stored query text is used as is, with a trailing newline, and is validated here
            // before PrepareSelectCommand adds filters and order.
            commandText = $"{access.DataSource.QueryText}{Environment.NewLine}";
            if (onlyPrimaryKeys)
            {
                commandText = RewriteSelectQuery(commandText, access.DataSource.PrimaryKeyColumnName);
            }

            Utils.ValidateSqlCommand(commandText, false, true, false);
        }

        return commandText;
    }
}
