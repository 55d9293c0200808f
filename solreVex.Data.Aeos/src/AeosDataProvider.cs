using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Serilog;
using Microsoft.Data.SqlClient;
using solreVex.Data.Shared;
using solreVex.Shared.Models;

namespace solreVex.Data.Aeos
{
    /// <summary>
    /// Data provider for the access-control database; forces required columns into use and caches
    /// the database version per data source name.
    /// </summary>
    public class AeosDataProvider : DataProviderBase
    {
        /// <summary>
        /// De kolommen die door de Aeos Provider worden gebruikt.
        /// </summary>
        internal static string[] RequiredColumns { get; } = ["objectid", "personnelnr", "ctype", "personnelnr", "identification", "licencenumber"];

        public AeosDataProvider(DataSource dataSource) : base(dataSource, Log.ForContext<AeosDataProvider>())
        {
            //Controleer hier even of alle benodigde kolommen zijn opgenomen en overschrijf eventneel en 'Ignore' propert van een benodigde Aeos kolom.
            foreach (var columnName in RequiredColumns)
            {
                //Remove the required column from the Ignore list
                var col = DataSource.Columns.FirstOrDefault(c => c.ColumnName == columnName);
                if (col == null)
                {
                    // Construction fails when a required column is missing from the configured
                    // data source.
                    throw new InvalidOperationException(
                        $"The mandatory column '{columnName}' was not found in the DataSource '{DataSource.Name}'.");
                }

                // Required columns are forced back into use because queries and the import row
                // depend on them.
                col.Ignore = false;
            }

            //Lees eerst even de databaseversie uit
            var databaseVersion = GetDatabaseVersion(dataSource);
            //Eerste de Query Builder initialiseren die alle benodigde SQL commando's kan genereren
            QueryBuilder = new AeosCommandBuilder(dataSource, databaseVersion);
        }

        private string GetDatabaseVersion(DataSource dataSource)
        {
            // The version is read once per data source name and reused for later providers.
            if (DataSourceVersion.TryGetValue(dataSource.Name, out var version)) return version;
            try
            {
                version = Utils.GetDbVersion(dataSource.DataConnection);
                DataSourceVersion[dataSource.Name] = version;
                return version;
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while reading the AEOS databse version value. Message: {msg}", ex.Message);
            }
            // Any failure reading the version is logged and reported as an invalid database.
            throw new InvalidDataException("The supplied database is not a valid AEOS database.");
        }

        /// <summary>
        /// Shared across all instances and threads without locking.
        /// </summary>
        private static readonly Dictionary<string, string> DataSourceVersion = new ();

        protected override DbConnection CreateConnection()
        {
            //We need to modify the connection string as some base changes are needed
            var sb = new SqlConnectionStringBuilder();
            sb.ConnectionString =
                base.Connection.ConnectionString;
            // Connect and command timeout both take the provider Timeout value.
            sb.ConnectTimeout = Timeout;
            sb.CommandTimeout = Timeout;
            return new SqlConnection(sb.ToString());
        }
    }
}
