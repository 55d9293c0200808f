using System.Data;
using System.Data.Common;
using solreVex.Shared.Models;

namespace solreVex.ProductionData;

/// <summary>
/// Base class for database-specific access to production tables. The connection definition is kept
/// for derived classes to build their own connections.
/// </summary>
public abstract class ProductionDbContext
{
    protected readonly DataConnection Connection;

    protected ProductionDbContext(DataConnection connection)
    {
        Connection = connection;
    }

    public abstract List<ColumnDefinition> GetColumns(string tableName, string schemaName);

    public abstract List<string> GetObjects(string schemaName);

    public abstract List<string> GetSchemas();

    public abstract IReadOnlyList<PrimaryKey> SelectKeys(TableAccessDefinition access, string sqlWhereStatement = "");

    /// <summary>
    /// Executes the query and reads all returned entries into the dictionary.
    /// Caller is responsible to dispose the command.
    /// </summary>
    protected List<Dictionary<string, object?>> FetchEntries(DbCommand cmd)
    {
        // The reader is disposed when this method returns, so the connection is free for later
        // commands.
        using var reader = cmd.ExecuteReader();
        var entries = new List<Dictionary<string, object?>>();

        while (reader.Read())
        {
            var row = new Dictionary<string, object?>();

            for (var i = 0; i < reader.FieldCount; i++)
            {
                var colName = reader.GetName(i);
                // DBNull becomes null. If a name repeats, the later column overwrites the earlier
                // one.
                row[colName] = reader.IsDBNull(i) ? null : reader.GetValue(i);
            }

            entries.Add(row);
        }

        return entries;
    }

    public abstract int CountRows(TableAccessDefinition access);

    public abstract DataTable SelectQuery(TableAccessDefinition access);

    public abstract int UpdateQuery(DataTable changes);
}
