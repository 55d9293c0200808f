/*
 * Creates a SQLite connection from the stored connection string and forces Mode to ReadWrite, so
 * the database file must already exist. The initializer sets ConnectionString first, so this Mode
 * replaces any Mode in that string. Timeout becomes DefaultTimeout for commands made from the
 * connection.
 */
using System.Data.Common;

using solreVex.Shared.Entities;

using Microsoft.Data.Sqlite;

namespace solreVex.Data.Extern.Sqlite;

internal class SqliteDataProvider : DataProviderBase
{
    public SqliteDataProvider( DataSource dataSource )
        : base( dataSource )
    {
        QueryBuilder = new SqliteCommandBuilder();
    }

    protected override DbConnection CreateConnection()
    {
        string connectionString = new SqliteConnectionStringBuilder
                                  {
                                      ConnectionString = Connection.ConnectionString,
                                      Mode = SqliteOpenMode.ReadWrite,
                                      BrowsableConnectionString = false,
                                  }.ConnectionString;

        return new SqliteConnection( connectionString ) { DefaultTimeout = Timeout };
    }
}
