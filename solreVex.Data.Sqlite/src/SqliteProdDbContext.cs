/*
 * Serves table data from an SQLite database through the ProductionDbContext contract, with
 * matching synchronous and asynchronous forms of each operation. Each data method opens its own
 * short-lived connection through CreateConnection, which reuses the inherited connection string,
 * and disposes it on leaving scope, so no connection state carries over between calls. SQL text
 * comes from the shared SqliteCommandBuilder, while execution and result shaping are left to
 * DbCommandUtils. The read methods return an empty result for an empty table name without touching
 * the database, and log their SQL at debug level.
 */
using solreVex.Data.Shared;
using solreVex.Shared.Models;
using Microsoft.Data.Sqlite;
using System.Data;
using System.Data.Common;

namespace solreVex.Data.Sqlite
{
    public class SqliteProdDbContext : ProductionDbContext
    {
        /// <summary>
        /// The logger comes from Serilog's static Log and is tagged with this type as its source
        /// context.
        /// </summary>
        public SqliteProdDbContext(DataSource dataSource)
            : base(dataSource, Serilog.Log.ForContext<SqliteProdDbContext>()) { }

        /// <summary>
        /// A single builder instance serves every call on this context; it only produces command
        /// text and objects, and each method supplies its own connection.
        /// </summary>
        private readonly SqliteCommandBuilder _cmdBuilder = new();

        /// <summary>
        /// Create configured SqliteConnection object to return.
        /// </summary>
        /// <param name="timeout">Set the connection timeout in seconds. (Default 10s)</param>
        /// <returns>Configured SqliteConnection Object</returns>
        private SqliteConnection CreateConnection(TimeSpan? timeout = null)
        {
            // A null timeout falls back to 10 seconds; the int cast truncates, so 2.5 seconds
            // becomes 2.
            var to = timeout ?? TimeSpan.FromSeconds(10);
            // ReadWrite mode opens an existing database for reading and writing without creating a
            // missing file.
            var builder = new SqliteConnectionStringBuilder()
            {
                ConnectionString = Connection.ConnectionString,
                DefaultTimeout = (int)to.TotalSeconds,
                Mode = SqliteOpenMode.ReadWrite,
                BrowsableConnectionString = false
            };

            return new SqliteConnection(builder.ConnectionString);
        }

        /// <summary>
        /// Get the primary key values of the table data. Supports multiple keys, but only returns a single one.
        /// </summary>
        /// <param name="access">Defines the access to the table.</param>
        /// <param name="sqlWhereStatement">Filter expression starting with 'WHERE' or else the statement will be empty.</param>
        /// <returns>Generic object with the key value.</returns>
        /// <exception cref="ArgumentException">Thrown when the schema has no primary key defined.</exception>
        public override IReadOnlyList<PrimaryKey> GetKeyValues(TableAccessDefinition access, string sqlWhereStatement = "")
        {
            // An empty table name short-circuits before any connection is opened.
            if (access.DataSource.TableName == "")
                return Array.Empty<PrimaryKey>();

            using var connection = CreateConnection();
            connection.Open();

            // The flag is true here and false in GetViewData; each returned row is read below as
            // column/value pairs.
            using var cmd = _cmdBuilder.BuildSelectCommand(connection, access, true, sqlWhereStatement);
            // Points the command at the connection that was just opened, before it is executed.
            cmd.Connection = connection;
            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);

            var vals = DbCommandUtils.FetchEntries(cmd);
            var keyList = new List<PrimaryKey>();
            foreach (var val in vals)
            {
                // Only the first key will be returned, all others are ignored.
                if (val.Count > 1)
                {
                    Logger.Warning("Found more than one primary key in table '{table}'. Multiple primary keys are not supported, only the first key is used, all others are ignored."
                        , access.DataSource.TableName);
                }

                // Only the first column/value pair of each row becomes a PrimaryKey, as the
                // warning above states.
                var entry = val.First();
                // Rows whose key value is null are logged and skipped, so the returned list can be
                // shorter than the number of rows fetched.
                if(entry.Value is null)
                {
                    Logger.Error("Null value in PrimaryKey data! Column name '{name}'", entry.Key);
                    continue;
                }

                keyList.Add(new PrimaryKey(entry.Key, entry.Value));
            }
            return keyList;
        }

        /// <summary>
        /// Async counterpart of GetKeyValues with the same filtering and skipping rules; the token
        /// is passed to the open and fetch calls.
        /// </summary>
        public override async Task<IReadOnlyList<PrimaryKey>> GetKeyValuesAsync(TableAccessDefinition access, CancellationToken ct, string sqlWhereStatement = "")
        {
            if (access.DataSource.TableName == "")
                return Array.Empty<PrimaryKey>();

            await using var connection = CreateConnection();
            await connection.OpenAsync(ct);

            await using var cmd = _cmdBuilder.BuildSelectCommand(connection, access, true, sqlWhereStatement);
            cmd.Connection = connection;
            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);

            var vals = await DbCommandUtils.FetchEntriesAsync(cmd, ct);
            var keyList = new List<PrimaryKey>();
            foreach (var val in vals)
            {
                // Only the first key will be returned, all others are ignored.
                if (val.Count > 1)
                {
                    Logger.Warning("Found more than one primary key in table '{table}'. Multiple primary keys are not supported, only the first key is used, all others are ignored."
                        , access.DataSource.TableName);
                }

                var entry = val.First();
                if (entry.Value is null)
                {
                    Logger.Error("Null value in PrimaryKey data! Column name '{name}'", entry.Key);
                    continue;
                }

                keyList.Add(new PrimaryKey(entry.Key, entry.Value));
            }
            return keyList;
        }

        public override int GetRowCount(TableAccessDefinition access)
        {
            if (access.DataSource.TableName == "")
                return 0;

            using var connection = CreateConnection();
            // The count command is built before the connection is opened; opening is deferred
            // until just before execution.
            using var cmd = _cmdBuilder.BuildCountCommand(connection, access);
            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);

            connection.Open();
            // Microsoft.Data.Sqlite returns integer results as Int64, so the boxed value must be
            // unboxed as long before it is narrowed to int.
            return (int)(long)(cmd.ExecuteScalar() ?? 0);
        }

        public override async Task<int> GetRowCountAsync(TableAccessDefinition access, CancellationToken ct)
        {
            if (access.DataSource.TableName == "")
                return 0;

            await using var connection = CreateConnection();
            await using var cmd = _cmdBuilder.BuildCountCommand(connection, access);
            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);

            await connection.OpenAsync(ct);
            // As in GetRowCount, the scalar is unboxed as long and then narrowed to int.
            var data = (long)(await cmd.ExecuteScalarAsync(ct) ?? 0);
            return (int)data;
        }

        /// <summary>
        /// Gets the data from the specified table & view
        /// </summary>
        public override DataTable GetViewData(TableAccessDefinition access)
        {
            // The empty DataTable created here is what an empty table name returns.
            var dataTable = new DataTable();
            var tableName = access.DataSource.TableName;
            if (tableName == "")
                return dataTable;

            try
            {
                using var connection = CreateConnection();
                using var selectCommand = _cmdBuilder.BuildSelectCommand(connection, access, false, "");
                Logger.Debug("Exec SQL Command: '{cmd}'", selectCommand.CommandText);

                // The hidden-column flag from the access definition and the inherited DataSource
                // are passed through, and the returned table replaces the empty one.
                dataTable = DbCommandUtils.GetDataTable(selectCommand, DataSource, access.IncludeHiddenColumns);
                var rows = dataTable.Rows.Count;
                Logger.Debug("{rows} rows refreshed in DataTable for table '{table}'.", rows, tableName);
            }
            catch (ArgumentException e)
            {
                // The doubled braces leave a literal {message} placeholder, which Serilog fills
                // with e.Message; the exception is then rethrown with its stack intact, and
                // exception types other than ArgumentException propagate without this log entry.
                Logger.Error(e, $"Exception while creating DataTable: {{message}}", e.Message);
                throw;
            }

            return dataTable;
        }

        public override async Task<DataTable> GetViewDataAsync(TableAccessDefinition access, CancellationToken ct)
        {
            var dataTable = new DataTable();
            var tableName = access.DataSource.TableName;
            if (tableName == "")
                return dataTable;

            try
            {
                await using var connection = CreateConnection();
                await using var selectCommand = _cmdBuilder.BuildSelectCommand(connection, access, false, "");
                Logger.Debug("Exec SQL Command: '{cmd}'", selectCommand.CommandText);

                // Same flow as GetViewData, with the token forwarded to the asynchronous fetch.
                dataTable = await DbCommandUtils.GetDataTableAsync(selectCommand, DataSource, ct, access.IncludeHiddenColumns);
                var rows = dataTable.Rows.Count;
                Logger.Debug("{rows} rows refreshed in DataTable for table '{table}'.", rows, tableName);
            }
            catch (ArgumentException e)
            {
                Logger.Error(e, $"Exception while creating DataTable: {{message}}", e.Message);
                throw;
            }

            return dataTable;
        }

        /// <summary>
        /// Writes <paramref name="changes"/> into the records in table <paramref name="changes"/>.TableName
        /// </summary>
        /// <returns>Number of affected rows</returns>
        public override int UpdateData(DataTable changes)
        {
            using var connection = CreateConnection();
            // The unopened connection is passed to DbCommandUtils together with a fresh
            // GenericQueryBuilder, and the affected-row total it returns is logged and passed
            // back.
            var affectedRows = DbCommandUtils.UpdateData(connection, changes, new GenericQueryBuilder());
            Logger.Information("Updated data in Database, {rows} rows affected.", affectedRows);
            return affectedRows;
        }

        public override async Task<int> UpdateDataAsync(DataTable changes, CancellationToken ct)
        {
            await using var connection = CreateConnection();
            // Asynchronous mirror of UpdateData, forwarding the token to DbCommandUtils.
            var affectedRows = await DbCommandUtils.UpdateDataAsync(connection, changes, new GenericQueryBuilder(), ct);
            Logger.Information("Updated data in Database, {rows} rows affected.", affectedRows);
            return affectedRows;
        }

        /// <summary>
        /// Nothing is released here, because each method creates and disposes its own connection
        /// and commands within its own scope.
        /// </summary>
        public override void Dispose()
        {
        }
    }
}
