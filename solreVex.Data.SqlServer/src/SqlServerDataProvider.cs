/*
 * Supplies SQL Server connections to the shared provider base, pairing it with the SQL Server
 * command builder and a logger scoped to this provider type.
 */
#region

using System.Data.Common;

using solreVex.Data.Shared;
using solreVex.Shared.Models;

using Microsoft.Data.SqlClient;

using Serilog;

#endregion

namespace solreVex.Data.SqlServer;

public class SqlServerDataProvider : DataProviderBase
{
    public SqlServerDataProvider(DataSource dataSource) : base(dataSource, Log.ForContext<SqlServerDataProvider>())
    {
        QueryBuilder = new SqlServerCommandBuilder();
    }

    protected override DbConnection CreateConnection()
    {
        // The stored connection string is parsed so that both the connect and command timeouts can
        // be overwritten with Timeout before the connection is created.
        SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder { ConnectionString = Connection.ConnectionString };
        builder.ConnectTimeout = Timeout;
        builder.CommandTimeout = Timeout;
        return new SqlConnection(builder.ToString());
    }
}
