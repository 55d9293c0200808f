/*
 * Picks the provider implementation, or the provider definition, for a data source by switching on
 * the provider kind of its data connection. Both methods need a non-null connection and throw
 * InvalidEnumArgumentException for any provider value that the switch does not map.
 */
using solreVex.Data.Extern.AeosSqlServer;
using solreVex.Data.Extern.Sqlite;
using solreVex.Data.Extern.SqlServer;
using solreVex.Shared.Entities;
using System;
using System.ComponentModel;

namespace solreVex.Data.Extern;

public static class ProductionDataUtils
{
    public static DataProviderBase BuildDataProvider(DataSource dataSource)
    {
        // Checked up front so that a missing connection fails with ArgumentNullException instead
        // of failing inside the switch.
        ArgumentNullException.ThrowIfNull(dataSource.DataConnection);

        var dc = dataSource.DataConnection;

        return dc.Provider switch
        {
            DataProvider.MsSql => new SqlServerDataProvider(dataSource),
            DataProvider.AeosMsSql => new AeosDataProvider(dataSource),
            DataProvider.SqLite => new SqliteDataProvider(dataSource),
            _ => throw new InvalidEnumArgumentException($"The DbProvider '{dc.Provider}' is not implemented in {nameof(BuildDataProvider)}"),
        };
    }

    /// <summary>
    /// Unlike BuildDataProvider, this hands only the connection string to the definition, not the
    /// whole data source.
    /// </summary>
    public static DataProviderDefinition GetDataProviderDefinition(DataSource dataSource)
    {
        ArgumentNullException.ThrowIfNull(dataSource.DataConnection);

        var dc = dataSource.DataConnection;

        return dc.Provider switch
        {
            DataProvider.MsSql => new SqlServerDataProviderDefinition(dc.ConnectionString),
            DataProvider.AeosMsSql => new AeosDataProviderDefinition(dc.ConnectionString),
            DataProvider.SqLite => new SqliteDataProviderDefinition(dc.ConnectionString),
            _ => throw new InvalidEnumArgumentException($"The DbProvider '{dc.Provider}' is not implemented in {nameof(BuildDataProvider)}"),
        };
    }
}
