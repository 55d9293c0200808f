using System.Data.Common;
using solreVex.Data.Shared;
using solreVex.Shared.Models;
using Microsoft.Data.Sqlite;

namespace solreVex.Data.Sqlite;

/// <summary>
/// sqlite command builder
/// </summary>
sealed internal class SqliteCommandBuilder : GenericQueryBuilder
{
    /// <summary>
    /// get the command for getting objects in the database
    /// </summary>
    /// <param name="connection"></param>
    /// <returns></returns>
    public SqliteCommand BuildGetObjectsCommand(SqliteConnection connection)
    {
        // sqlite_master lists tables and views together, so views come back as ordinary names;
        // indexes and triggers are left out.
        var query = "SELECT name FROM sqlite_master WHERE type IN ('table', 'view')";
        var cmd = connection.CreateCommand();
        cmd.CommandText = query;
        return cmd;
    }
    /// <summary>
    /// get the command for getting the columns in for a target table
    /// </summary>
    /// <param name="connection"></param>
    /// <param name="tableName"></param>
    /// <returns></returns>
    public SqliteCommand BuildGetColumnsCommand(SqliteConnection connection, string tableName)
    {
        var query = "SELECT * FROM pragma_table_info(@tableName)";
        var cmd = connection.CreateCommand();
        cmd.CommandText = query;
        cmd.Parameters.AddWithValue("@tableName", tableName);
        return cmd;
    }
    /// <summary>
    /// Database limits for SQLite
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="access"></param>
    protected override void SetLimits(DbCommand cmd, TableAccessDefinition access)
    {
        // if none are defined then cancel this out
        if (access == null || (access.Take <= 0 && access.Skip <= 0))
        {
            // skip limits
            return;
        }
        // without columns there is nothing to order by
        if (!access.ColumnNames.Any())
        {
            return;
        }
        // looks like Take and Skip are defined so validate there is an ORDER BY
        if (!cmd.CommandText.Contains("ORDER BY"))
        {
            // LIMIT/OFFSET without ORDER BY gives no stable page order, so the first listed column
            // is used as a fallback sort; any existing ORDER BY text is kept as is.
            cmd.CommandText = cmd.CommandText + $" ORDER BY [{access.ColumnNames.First()}]";
        }
        // Example: Take 0 with Skip 20 gives LIMIT 0 OFFSET 20, which returns no rows, since only
        // both being zero or less skips this.
        cmd.CommandText += $" LIMIT {access.Take} Offset {access.Skip}";
    }
}
