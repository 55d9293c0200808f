using System.Data.Common;
using System.Linq;

using solreVex.Shared.Models;

using Microsoft.Data.Sqlite;

namespace solreVex.Data.Extern.Sqlite;

/// <summary>
/// SQLite builder; overrides paging to use LIMIT/OFFSET.
/// </summary>
internal sealed class SqliteCommandBuilder : GenericQueryBuilder
{
    protected override void SetLimits( DbCommand cmd, TableAccessDefinition? access)
    {
        // Paging is added only when Take or Skip is positive.
        if ( access == null || (access.Take <= 0 && access.Skip <= 0) )
        {
            return;
        }

        // Falls back to ordering by the first requested column so page boundaries stay stable.
        // Example: Take 50, Skip 100 with no order appends ORDER BY [first] LIMIT 50 Offset 100.
        // Without column names there is nothing to order by, and LIMIT needs no ORDER BY.
        if ( !cmd.CommandText.Contains( "ORDER BY" ) && access.ColumnNames.Any() )
        {
            cmd.CommandText += " ORDER BY [" + access.ColumnNames.First() + "]";
        }

        cmd.CommandText += $" LIMIT {(access.Take > 0 ? access.Take : -1)} Offset {access.Skip}";
    }

    public SqliteCommand BuildGetObjectsCommand( SqliteConnection connection )
    {
        SqliteCommand cmd = connection.CreateCommand();
        cmd.CommandText = "SELECT name FROM sqlite_master WHERE type IN ('table', 'view')";
        return cmd;
    }

    public SqliteCommand BuildGetColumnsCommand( SqliteConnection connection, string tableName )
    {
        SqliteCommand cmd = connection.CreateCommand();
        // Doubling embedded quotes keeps the name inside the quoted identifier; a null name
        // becomes an empty one.
        cmd.CommandText = "PRAGMA table_info(\"" + (tableName ?? string.Empty).Replace( "\"", "\"\"" ) + "\")";
        return cmd;
    }
}
