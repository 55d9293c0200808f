/*
 * Opens no connection itself. It turns the stored connection string into a SqlConnection whose
 * connect and command timeouts are both replaced by the provider's Timeout. It also installs the
 * SQL Server command builder for all query text.
 */
using System.Data.Common;

using solreVex.Shared.Entities;

using Microsoft.Data.SqlClient;

namespace solreVex.Data.Extern.SqlServer;

internal class SqlServerDataProvider : DataProviderBase
{
    public SqlServerDataProvider( DataSource dataSource )
        : base( dataSource )
    {
        QueryBuilder = new SqlServerCommandBuilder();
    }

    protected override DbConnection CreateConnection()
    {
        var builder = new SqlConnectionStringBuilder();
        builder.ConnectionString = Connection.ConnectionString;
        builder.ConnectTimeout = Timeout;
        builder.CommandTimeout = Timeout;
        string connectionString = builder.ToString();
        return new SqlConnection( connectionString );
    }
}
