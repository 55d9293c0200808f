/*
 * Creates the system database context by picking a concrete implementation from the configured
 * provider setting and passing it the shared connection string.
 */
using System.ComponentModel;
using solreVex.Shared.Entities;
using solreVex.Shared.Settings;

namespace solreVex.Data.System
{
    public static class SystemDbContextFactory
    {
        /// <summary>
        /// Each call builds a new context instance from the current settings; for example, a SqLite
        /// provider yields a SqlLiteSystemDb with AppSettings.ConnectionString.
        /// </summary>
        public static SystemDbContext Build()
        {
            // Recognised but unsupported providers throw NotSupportedException. Unknown enum
            // values throw InvalidEnumArgumentException, so the two cases can be told apart.
            return AppSettings.SystemDataProvider switch
            {
                DataProvider.SqLite => new SqlLiteSystemDb(AppSettings.ConnectionString),
                DataProvider.MsSql => new SqlServerSystemDb(AppSettings.ConnectionString),
                DataProvider.PostgresSQL =>  throw new NotSupportedException($"The DbProvider '{AppSettings.SystemDataProvider}' is not supported in {nameof(SystemDbContextFactory)}"),
                _ => throw new InvalidEnumArgumentException($"The DbProvider '{AppSettings.SystemDataProvider}' is not implemented in {nameof(SystemDbContextFactory)}")
            };
        }
    }
}
