using System.Data;
using System.Data.Common;
using solreVex.Data.Extern.Utils;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Shared.Utils;
using Serilog;

namespace solreVex.Data.Extern;

/// <summary>
/// Contract for Data Access Layer to get and update existing data outside solreVex.
/// </summary>
public abstract class DataProviderBase
{
    /// <summary>The settings for the data source this data provider is connected to.</summary>
    protected readonly DataSource DataSource;

    /// <summary>Logger shared by all data providers.</summary>
    protected readonly ILogger Logger;

    /// <summary>
    /// The database connection, must never be null, can contain empty strings to indicate not
    /// configured.
    /// </summary>
    protected DataConnection Connection => DataSource.DataConnection;

    /// <summary> Seconds to wait for the query to execute before timing out.</summary>
    public int Timeout { get; set; } = 15;

    /// <summary>
    /// Derived providers can replace this with a dialect specific builder; the base builder
    /// produces bracket quoting and OFFSET/FETCH paging.
    /// </summary>
    protected GenericQueryBuilder QueryBuilder { get; set; } = new();

    /// <summary>
    /// Validates <paramref name="dataSource"/> and initializes shared DataProvider state, e.g.
    /// <see cref="ILogger" />.
    /// </summary>
    protected DataProviderBase(DataSource dataSource)
    {
        // DataConnection must not be null because the Connection property reads it through with no
        // further check.
        ArgumentNullException.ThrowIfNull(dataSource.DataConnection);
        ArgumentException.ThrowIfNullOrEmpty(dataSource.TableName);

        // This takes the global Serilog logger as it is when the provider is built, so logging has
        // to be set up before any provider is created.
        Logger = Log.Logger;
        DataSource = dataSource;
    }

    protected abstract DbConnection CreateConnection();

    /// <summary>
    /// Tests whether we can easily connect to the data source with the given connection string.
    /// </summary>
    /// <returns>Number of milliseconds elapsed while testing the connection.</returns>
    public static async Task<long> TestConnectionAsync(DbConnection connection, CancellationToken ct = default)
    {
        // Opening an already open connection would throw from OpenAsync anyway, so this check only
        // turns that into a clearer message before any timing starts.
        if (connection.State == ConnectionState.Open)
        {
            throw new InvalidOperationException("The connection is already open.");
        }

        // The stopwatch covers both the open and the round trip, so the measured time includes the
        // connection handshake as well as the query.
        var sw = System.Diagnostics.Stopwatch.StartNew();
        try
        {
            await connection.OpenAsync(ct);

            using var cmd = connection.CreateCommand();

            cmd.CommandText = "SELECT 1";

            var value = await cmd.ExecuteScalarAsync(ct);
            // Providers can return other numeric types for SELECT 1 (SQLite gives a long), so a
            // mismatch is only logged as a warning and never counts as a failed test.
            if (!(value is int ivalue) || ivalue != 1)
            {
                Log.Warning("While testing a SQL connection, the returned value was not 1 but {o}.", value);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Exception while testing SQL connection, Message: {msg}", ex.Message);

            // The error is rethrown after logging, so callers still see the failure and no elapsed
            // time is returned for a failed test.
            throw;
        }
        finally
        {
            // The stopwatch stops in finally, so it also stops when the open or the query throws.
            sw.Stop();
        }

        return sw.ElapsedMilliseconds;
    }

    /// <summary>
    /// Fetches all primary keys for a given access definition. This is used to obtain all available
    /// primary keys for a given datasource.
    /// </summary>
    /// <param name="access">
    /// The filters and conditions (see <see cref="TableAccessDefinition" />) to fetch the primary keys for.
    /// </param>
    /// <param name="ct">Cancellation token.</param>
    /// <returns>A list of all primary keys currently in the table.</returns>
    public virtual async Task<IReadOnlyList<PrimaryKey>> GetKeyValuesAsync(TableAccessDefinition access, CancellationToken ct)
    {
        // An empty table name means nothing is configured, so an empty list comes back without
        // opening any connection.
        if (access.DataSource.TableName == "")
        {
            return Array.Empty<PrimaryKey>();
        }

        using var conn = CreateConnection();

        await conn.OpenAsync(ct);

        // Passing true selects only the key column and skips paging, so every matching key is
        // returned, not just the current page.
        using var cmd = QueryBuilder.PrepareSelectCommand(access, conn, true);

        cmd.Connection = conn;

        Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);

        var dataTable = await DbCommandUtils.FetchEntriesAsync(cmd, ct);

        var keys = new List<PrimaryKey>();

        foreach (var row in dataTable)
        {
            // Only the first column of each row is read, so a compound key collapses to its first
            // column here.
            if (row.Count > 1)
            {
                Logger.Warning("Found more than one primary key in table '{table}'. Multiple primary keys are not supported, only the first key is used, all others are ignored.", access.DataSource.TableName);
            }

            var c = row.First();

            // Rows with a null key are logged and skipped, so the list can hold fewer keys than
            // the table has rows.
            if (c.Value == null!)
            {
                Logger.Error("Null value in PrimaryKey data! Column name '{name}'", c.Key);

                continue; // skip this record
            }

            keys.Add(new PrimaryKey(c.Key, c.Value));
        }

        return keys;
    }

    /// <summary>
    /// Retrieve the number of total rows in the given filtered table.
    /// </summary>
    public virtual async Task<long> GetRowCountAsync(TableAccessDefinition access, CancellationToken ct)
    {
        if (access.DataSource.TableName == "")
        {
            return 0;
        }

        // This query depends on the filters, so we need to construct the query dynamically
        try
        {
            using var conn = CreateConnection();

            await conn.OpenAsync(ct);

            using var cmd = QueryBuilder.PrepareCountCommand(access, conn);

            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);

            // ExecuteScalarAsync gives null for an empty result set, and the count type differs by
            // provider (int on SQL Server, long on SQLite), so all of these map to long below.
            var value = await cmd.ExecuteScalarAsync(ct);

            return value switch
            {
                int i => i,
                long l => l,
                null => 0,
                _ => throw new InvalidCastException($"Cannot convert object of type {value.GetType()} to long.")
            };
        }
        catch (ArgumentException ex)
        {
            Logger.Error(ex, "Exception while counting rows: {message}", ex.Message);

            throw;
        }
    }

    /// <summary>
    /// Fetches the currently viewed data, filtered and ordered according to the parameter <paramref name="access" />.
    /// </summary>
    /// <param name="access">
    /// Definition of which columns, how many rows etc. are in this data view (i.e. what is
    /// currently displayed in the grid).
    /// </param>
    /// <param name="ct">Cancelation token, linked to the operation view.</param>
    /// <returns>Grid view data</returns>
    public virtual async Task<DataTable> GetViewDataAsync(TableAccessDefinition access, CancellationToken ct)
    {
        var table = new DataTable();
        if (access.DataSource.TableName == "")
        {
            return table;
        }

        try
        {
            using var conn = CreateConnection();

            await conn.OpenAsync(ct);

            using var cmd = QueryBuilder.PrepareSelectCommand(access, conn, false);

            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);

            // When the primary key constraint is ignored, no key columns are passed on, so the
            // DataTable gets no primary key set.
            var ignorePrimaryKeyConstraint = DataSource.IgnorePrimaryKeyConstraint();

            table = await DbCommandUtils.FetchDataTableAsync(
                cmd,
                ct,
                ignorePrimaryKeyConstraint ? null : DataSource.GetPrimaryKeyColumnNames()
            );

            var rows = table.Rows.Count;

            // The table name is set after the fetch because later insert, update and delete
            // commands quote changes.TableName as the target table.
            table.TableName = access.DataSource.TableName;

            Logger.Debug("{rows} rows fetched from table '{table}'.", rows, table.TableName);
        }
        catch (ArgumentException ex)
        {
            Logger.Error(ex, "Exception while fetching rows: {message}", ex.Message);

            throw;
        }

        return table;
    }

    /// <summary>
    /// Fetches the row with id <paramref name="primaryKey" />.
    /// </summary>
    /// <remarks>
    /// No access definition is passed here, as the id is already known and it must be unique, i.e.
    /// only a single row, no need for paging, filtering or ordering.
    /// </remarks>
    /// <param name="primaryKey">Name and value of the (unique) primary key column.</param>
    /// <param name="ct">Cancelation token.</param>
    /// <returns>The entry if found.</returns>
    public virtual Task<DataTable> GetPrintDataAsync(PrimaryKey primaryKey, CancellationToken ct)
    {
        // We use an access definition here to filter for primary key and for pagination and sort orders.
        // Even if we could query for the row by id only, it would still need the same (nested) logic to deal
        // with query based data sources.

        var access = new TableAccessDefinition(DataSource, true)
        {
            Take = 1, // Print data is always just a single row. Row index is used in the filter condition
            Skip = 0, // -> We always want to start with the first row.
        };

        // The filter on the key column is the only condition here; with Take 1 and Skip 0, paging
        // still adds ORDER BY and OFFSET/FETCH for table based sources.
        access.AddFilterCondition(Shared.Conditions.SimpleCondition.Equals(primaryKey.Name, primaryKey.Value));

        return GetViewDataAsync(access, ct);
    }

    /// <summary>
    /// Inserts or updates the data that has been changed in the given <see cref="DataTable" />.
    /// </summary>
    /// <remarks>
    /// Changes include also new rows and deleted rows. Each row´s state indicates if it is changed,
    /// to be added or to be removed.
    /// </remarks>
    /// <param name="changes">All records with state "Changed".</param>
    /// <param name="ct">Cancellation token, linked to the operation cancel button.</param>
    /// <returns>Number of rows affected.</returns>
    public virtual async Task<int> UpdateDataAsync(DataTable changes, CancellationToken ct)
    {
        // The connection is created but not opened here, so DbCommandUtils.UpdateDataAsync has to
        // open it.
        using var connection = CreateConnection();

        var rows = await DbCommandUtils.UpdateDataAsync(connection, changes, QueryBuilder, ct);

        Logger.Information("Updated data in Database, {rows} rows affected.", rows);

        return rows;
    }
}
