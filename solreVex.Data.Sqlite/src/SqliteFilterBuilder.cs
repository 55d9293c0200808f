/*
 * Appends SQLite paging to a command's text: it adds an ORDER BY on the first listed column when
 * the text has none, then LIMIT and OFFSET.
 */
using solreVex.Data.Shared;
using solreVex.Shared.Models;
using System.Data.Common;

namespace solreVex.Data.Sqlite
{
    public class SqliteFilterBuilder : GenericFilterBuilder
    {
        public override void SetLimits(DbCommand cmd, TableAccessDefinition? access)
        {
            if (access is null || (access.Take <= 0 && access.Skip <= 0))
                return;

            if (!access.ColumnNames.Any())
                return;

            if (!cmd.CommandText.Contains("ORDER BY"))
                cmd.CommandText += " ORDER BY [" + access.ColumnNames.First() + "]";

            // With Take 20 and Skip 40 this appends " LIMIT 20 Offset 40".
            cmd.CommandText += $" LIMIT {access.Take} Offset {access.Skip}";
        }
    }
}
