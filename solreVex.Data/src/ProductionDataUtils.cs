/*
 * Maps a data source's configured provider to its SQL Server, Aeos or SQLite implementation,
 * returning either a working data provider or its definition. Both methods switch on the same
 * connection setting, and both throw when that connection is missing or the provider value is not
 * handled.
 */
using System.ComponentModel;
using solreVex.Data.Shared;
using solreVex.Data.SqlServer;
using solreVex.Data.Aeos;
using solreVex.Data.Sqlite;
using solreVex.Shared.Models;

namespace solreVex.Data
{
    public static class ProductionDataUtils
    {
        /// <summary>
        /// The whole data source goes to the provider constructor, whereas the definition lookup
        /// below hands over only its connection.
        /// </summary>
        public static DataProviderBase BuildDataProvider(DataSource dataSource)
        {
            // A missing connection throws ArgumentNullException here, before the switch reads its
            // Provider value.
            ArgumentNullException.ThrowIfNull(dataSource.DataConnection);
            var dbConnection = dataSource.DataConnection;

            DataProviderBase dataProvider = dbConnection.Provider switch
            {
                DataProvider.SqlServerClient => new SqlServerDataProvider(dataSource),
                DataProvider.AeosClient => new AeosDataProvider(dataSource),
                DataProvider.SqliteData => new SqliteDataProvider(dataSource),
                _ => throw new InvalidEnumArgumentException($"The DbProvider '{dbConnection.Provider}' is not implemented in {nameof(BuildDataProvider)}")
            };

            return dataProvider;
        }

        /// <summary>
        /// Chooses by the same three provider values as BuildDataProvider, and any other value
        /// throws InvalidEnumArgumentException.
        /// </summary>
        public static DataProviderDefinition GetDataProviderDefinition(DataSource dataSource)
        {
            ArgumentNullException.ThrowIfNull(dataSource.DataConnection);
            var dbConnection = dataSource.DataConnection;

            DataProviderDefinition dataProvider = dbConnection.Provider switch
            {
                DataProvider.SqlServerClient => new SqlServerDataProviderDefinition(dbConnection),
                DataProvider.AeosClient => new AeosDataProviderDefinition(dbConnection),
                DataProvider.SqliteData => new SqliteDataProviderDefinition(dbConnection),
                _ => throw new InvalidEnumArgumentException($"The DbProvider '{dbConnection.Provider}' is not implemented in {nameof(BuildDataProvider)}")
            };

            return dataProvider;
        }
    }
}
