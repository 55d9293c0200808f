/*
 * Registers the SQL Server provider under the key mssql, with dbo as default schema and custom
 * queries allowed. It answers metadata requests by opening a fresh SqlConnection per call, which
 * is disposed when the call returns.
 */
using solreVex.Data.Shared;
using solreVex.Data.SqlServer.Shared;
using solreVex.Shared.Models;
using Microsoft.Data.SqlClient;

namespace solreVex.Data.SqlServer;

public class MsSqlDataProviderDefinition : DataProviderDefinition
{
    public MsSqlDataProviderDefinition(DataConnection connection) : base(
        "mssql", connection)
    {
        DefaultSchema = "dbo";
        SupportsCustomQueries = true;
    }

    public override bool TestConnection(string connectionString)
    {
        // Returns true only when Open succeeds; a failed open surfaces as the exception from Open,
        // never as false.
        using var connection = new SqlConnection(connectionString);
        connection.Open();
        return true;
    }

    public override List<ColumnDefinition> GetColumns(string tableName, string schemaName)
    {
        using var connection = new SqlConnection(Connection.ConnectionString);
        return Utils.GetColumnDefinitions(connection, schemaName, tableName);
    }

    public override List<string> GetObjects(string schemaName)
    {
        using var connection = new SqlConnection(Connection.ConnectionString);
        return Utils.GetObjects(connection, schemaName);
    }

    public override List<string> GetSchemas()
    {
        using var connection = new SqlConnection(Connection.ConnectionString);
        return Utils.GetSchemas(connection);
    }
}
