/*
 * Reads and writes a SQL Server data source over a single SqlConnection held for the object's
 * lifetime. Read methods open that connection when it isn't already open, build the command with
 * MsSqlCommandBuilder and run it. For key and view reads, the connection is closed again in a
 * finally block even when the query throws. Each sync method has an async twin with the same
 * steps, and Dispose releases the shared connection.
 */
using System.Data;
using solreVex.Data.Shared;
using solreVex.Shared.Models;
using Microsoft.Data.SqlClient;
using Serilog;

namespace solreVex.Data.SqlServer;

public class MsSqlProdDbContext : ProductionDbContext
{
    private readonly MsSqlCommandBuilder _builder;
    /// <summary>
    /// One connection reused by every method; each call checks its State before opening, so a call
    /// that finds it open reuses it as is.
    /// </summary>
    private readonly SqlConnection _connection;

    /// <summary>
    /// The base class receives the data source and a logger tagged with this type; the connection
    /// string is read from the base's Connection.
    /// </summary>
    public MsSqlProdDbContext(DataSource dataSource) : base(dataSource, Log.ForContext<MsSqlProdDbContext>())
    {
        _connection = new SqlConnection(Connection.ConnectionString);
        _builder = new MsSqlCommandBuilder();
    }

    public override IReadOnlyList<PrimaryKey> GetKeyValues(TableAccessDefinition access, string sqlWhereStatement = "")
    {
        // A data source with no table name yields no keys without touching the database.
        if (access.DataSource.TableName == "") return Array.Empty<PrimaryKey>();

        try
        {
            if (_connection.State != ConnectionState.Open) _connection.Open();

            // The true flag asks the builder for a key-column-only select. When sqlWhereStatement
            // is given, it replaces the access filters.
            using var cmd = _builder.BuildSelectCommand(access, true, sqlWhereStatement);
            cmd.Connection = _connection;
            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);
            var entries = cmd.FetchEntries();

            List<PrimaryKey> primaryKeys = new();
            foreach (var rowEntry in entries)
            {
                // Logged per row, so a multi-column result repeats the warning once for each row
                // fetched.
                if (rowEntry.Count > 1)
                    Logger.Warning(
                        "Found more than one primary key in table '{table}'. Multiple primary keys are not supported, only the first key is used, all others are ignored.",
                        access.DataSource.TableName);

                // Only the first column of a row is kept. A null key is logged and the row
                // dropped, so the result can hold fewer keys than rows fetched.
                var colKeyPair = rowEntry.First();
                if (colKeyPair.Value is null)
                    Logger.Error("Null value in PrimaryKey data! Column name '{name}'", colKeyPair.Key);
                else
                    primaryKeys.Add(new PrimaryKey(colKeyPair.Key, colKeyPair.Value));
            }

            return primaryKeys;
        }
        finally
        {
            // Closing here returns the shared connection to its idle state even when the command
            // or the fetch throws.
            if (_connection.State != ConnectionState.Closed) _connection.Close();
        }
    }

    public override async Task<IReadOnlyList<PrimaryKey>> GetKeyValuesAsync(TableAccessDefinition access, CancellationToken ct, string sqlWhereStatement = "")
    {
        // Same steps as GetKeyValues, with the open, fetch and close awaited; the open and the
        // fetch can be cancelled through ct.
        if (access.DataSource.TableName == "") return Array.Empty<PrimaryKey>();

        try
        {
            if (_connection.State != ConnectionState.Open) await _connection.OpenAsync(ct);

            await using var cmd = _builder.BuildSelectCommand(access, true, sqlWhereStatement);
            cmd.Connection = _connection;
            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);
            var entries = await cmd.FetchEntriesAsync(ct);

            List<PrimaryKey> primaryKeys = new();
            foreach (var rowEntry in entries)
            {
                if (rowEntry.Count > 1)
                    Logger.Warning(
                        "Found more than one primary key in table '{table}'. Multiple primary keys are not supported, only the first key is used, all others are ignored.",
                        access.DataSource.TableName);

                var colKeyPair = rowEntry.First();
                if (colKeyPair.Value is null)
                    Logger.Error("Null value in PrimaryKey data! Column name '{name}'", colKeyPair.Key);
                else
                    primaryKeys.Add(new PrimaryKey(colKeyPair.Key, colKeyPair.Value));
            }

            return primaryKeys;
        }
        finally
        {
            if (_connection.State != ConnectionState.Closed) await _connection.CloseAsync();
        }
    }

    public override DataTable GetViewData(TableAccessDefinition access)
    {
        var data = new DataTable();
        var viewName = access.DataSource.TableName;
        // An empty table name returns an empty DataTable rather than null.
        if (viewName == "") return data;

        try
        {
            if (_connection.State != ConnectionState.Open) _connection.Open();

            // Full select with the access filters, ordering and row limits.
            using var cmd = _builder.BuildSelectCommand(access);
            cmd.Connection = _connection;
            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);
            data = cmd.GetDataTable(DataSource, access.IncludeHiddenColumns);
            var rows = data.Rows.Count;
            Logger.Debug("{rows} rows refreshed in DataTable for table '{table}'.", rows, viewName);
        }
        finally
        {
            if (_connection.State != ConnectionState.Closed) _connection.Close();
        }

        return data;
    }

    public override async Task<DataTable> GetViewDataAsync(TableAccessDefinition access, CancellationToken ct)
    {
        var data = new DataTable();
        var viewName = access.DataSource.TableName;
        if (viewName == "") return data;

        try
        {
            if (_connection.State != ConnectionState.Open) await _connection.OpenAsync(ct);

            await using var cmd = _builder.BuildSelectCommand(access);
            cmd.Connection = _connection;
            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);
            data = await cmd.GetDataTableAsync(DataSource, ct, access.IncludeHiddenColumns);
            var rows = data.Rows.Count;
            Logger.Debug("{rows} rows refreshed in DataTable for table '{table}'.", rows, viewName);
        }
        finally
        {
            if (_connection.State != ConnectionState.Closed) await _connection.CloseAsync();
        }

        return data;
    }

    public override int UpdateData(DataTable changes)
    {
        // Hands the change set and a new GenericQueryBuilder to the connection's UpdateData
        // extension, then logs and returns its affected-row count.
        var rows = _connection.UpdateData(changes, new GenericQueryBuilder());
        Logger.Information("Updated data in Database, {rows} rows affected.", rows);
        return rows;
    }

    public override async Task<int> UpdateDataAsync(DataTable changes, CancellationToken ct)
    {
        var rows = await _connection.UpdateDataAsync(changes, new GenericQueryBuilder(), ct);
        Logger.Information("Updated data in Database, {rows} rows affected.", rows);
        return rows;
    }

    public override int GetRowCount(TableAccessDefinition access)
    {
        if (access.DataSource.TableName == "") return 0;
        // A blank connection string returns 0 before any command is built or any connection
        // opened.
        if (_connection.ConnectionString.Length < 1) return 0;
        using var cmd = _connection.CreateCommand();
        _builder.BuildCountCommand(cmd, access);
        if (_connection.State != ConnectionState.Open) _connection.Open();
        Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);
        // COUNT(*) comes back as an int; a null scalar, as when no row is returned, maps to 0.
        return (int?)cmd.ExecuteScalar() ?? 0;
    }

    public override async Task<int> GetRowCountAsync(TableAccessDefinition access, CancellationToken ct)
    {
        if (access.DataSource.TableName == "") return 0;
        if (_connection.ConnectionString.Length < 1) return 0;
        await using var cmd = _connection.CreateCommand();
        _builder.BuildCountCommand(cmd, access);
        if (_connection.State != ConnectionState.Open) await _connection.OpenAsync(ct);
        Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);
        var val = await cmd.ExecuteScalarAsync(ct);
        return (int?)val ?? 0;
    }

    public override void Dispose()
    {
        // Releases the shared connection; GC.SuppressFinalize then skips finalization for this
        // object.
        _connection.Dispose();
        GC.SuppressFinalize(this);
    }
}
