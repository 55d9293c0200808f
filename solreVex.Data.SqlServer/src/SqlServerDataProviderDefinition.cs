/*
 * Describes SQL Server under the key "mssql", with dbo as the default schema and custom query
 * support. It answers metadata requests by opening a new connection for each call, which Utils
 * queries and which is disposed when the call returns.
 */
#region

using solreVex.Data.Shared;
using solreVex.Data.SqlServer.Shared;
using solreVex.Shared.Models;

using Microsoft.Data.SqlClient;

#endregion

namespace solreVex.Data.SqlServer;

public class SqlServerDataProviderDefinition : DataProviderDefinition
{
    public SqlServerDataProviderDefinition(DataConnection connection) : base("mssql", connection)
    {
        DefaultSchema = "dbo";
        SupportsCustomQueries = true;
    }

    public override bool TestConnection(string connectionString)
    {
        using SqlConnection connection = new SqlConnection(connectionString);
        // Open throws on failure, so this method either returns true or raises an exception; it
        // never returns false.
        connection.Open();
        return true;
    }

    public override List<ColumnDefinition> GetColumns(string tableName, string schemaName)
    {
        using SqlConnection connection = new SqlConnection(Connection.ConnectionString);
        return Utils.GetColumnDefinitions(connection, schemaName, tableName);
    }

    public override List<string> GetObjects(string schemaName)
    {
        using SqlConnection connection = new SqlConnection(Connection.ConnectionString);
        return Utils.GetObjects(connection, schemaName);
    }

    public override List<string> GetSchemas()
    {
        using SqlConnection connection = new SqlConnection(Connection.ConnectionString);
        return Utils.GetSchemas(connection);
    }
}
