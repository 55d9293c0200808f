/*
 * Supplies the shared provider base with SQLite connections built from the stored connection
 * string, and with a SQLite query builder that appends paging clauses.
 */
using System.Data.Common;
using solreVex.Data.Shared;
using Serilog;
using Microsoft.Data.Sqlite;
using solreVex.Shared.Models;
using ILogger = Serilog.ILogger;

namespace solreVex.Data.Sqlite;

/// <summary>
/// main sqlite database provider
/// </summary>
public class SqliteDataProvider : DataProviderBase
{
    /// <summary>
    /// default constructor
    /// </summary>
    /// <param name="dataSource"></param>
    public SqliteDataProvider(DataSource dataSource) : base(dataSource, Log.ForContext<SqliteDataProvider>())
    {
        // For paging, the builder appends LIMIT and OFFSET, adding ORDER BY on the first column
        // when none is present.
        this.QueryBuilder = new SqliteCommandBuilder();
    }
    /// <summary>
    /// create connection
    /// </summary>
    /// <returns></returns>
    protected override DbConnection CreateConnection()
    {
        // Mode ReadWrite makes opening fail instead of creating a missing file, and DefaultTimeout
        // applies the provider's Timeout to commands.
        return new SqliteConnection(new SqliteConnectionStringBuilder
            {
                // set connection string
                ConnectionString = this.Connection.ConnectionString,
                DefaultTimeout = this.Timeout,
                Mode = SqliteOpenMode.ReadWrite,
                BrowsableConnectionString = false
            }.ConnectionString
        );
    }
}
