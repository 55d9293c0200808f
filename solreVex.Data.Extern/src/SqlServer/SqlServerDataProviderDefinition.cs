/*
 * Answers metadata requests for a SQL Server source. Each method opens its own SqlConnection from
 * ConnectionString and hands the open connection to SqlServerUtils for the catalog query. It
 * disposes the connection in finally, so a failed open, a failed query or a cancellation still
 * releases it. Nothing is cached, so every call pays for a fresh connection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using solreVex.Shared.Entities;

using Microsoft.Data.SqlClient;

namespace solreVex.Data.Extern.SqlServer;

internal class SqlServerDataProviderDefinition : DataProviderDefinition
{
    public SqlServerDataProviderDefinition( string connectionString )
        : base( "mssql", connectionString )
    {
        // Registers the provider under "mssql", defaults the schema to dbo and allows sources
        // defined by custom queries.
        DefaultSchema = "dbo";
        SupportsCustomQueries = true;
    }

    public override async Task<List<ColumnDefinition>> GetColumnsAsync(string tableName,
                                                                    string schemaName,
                                                                    CancellationToken ct = default)
    {
        var conn = new SqlConnection( ConnectionString );
        try
        {
            await conn.OpenAsync( ct );
            // The helper takes the schema before the table, the reverse of this method's parameter
            // order.
            return await SqlServerUtils.GetColumnDefinitionsAsync( conn, schemaName, tableName, ct );
        }
        finally
        {
            if ( conn != null )
            {
                await conn.DisposeAsync();
            }
        }
    }

    public override async Task<List<string>> GetObjectsAsync(string schemaName, CancellationToken ct = default)
    {
        var conn = new SqlConnection( ConnectionString );
        try
        {
            await conn.OpenAsync( ct );
            return await SqlServerUtils.GetObjectsAsync( conn, schemaName, ct );
        }
        finally
        {
            if ( conn != null )
            {
                await conn.DisposeAsync();
            }
        }
    }

    public override async Task<List<string>> GetSchemasAsync(CancellationToken ct = default)
    {
        var conn = new SqlConnection( ConnectionString );
        try
        {
            await conn.OpenAsync( ct );
            return await SqlServerUtils.GetSchemasAsync( conn, ct );
        }
        finally
        {
            if ( conn != null )
            {
                await conn.DisposeAsync();
            }
        }
    }
}
