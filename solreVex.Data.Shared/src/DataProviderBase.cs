/*
 * Base class for table data providers: each read opens its own connection from the subclass's
 * CreateConnection, has QueryBuilder build the SQL from a TableAccessDefinition, logs the command
 * text and disposes both when the method ends. Listing keys, counting rows and fetching view data
 * each come as a synchronous and an asynchronous method that follow the same steps. Print data is
 * a view fetch narrowed to one row by a primary-key filter. Writes pass an unopened connection,
 * the changeset and the QueryBuilder to DbCommandUtils.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using solreVex.Data.Shared.Utils;
using solreVex.Shared.Conditions;
using solreVex.Shared.Models;
using solreVex.Shared.Utils;
using Serilog;
using DbConnection = System.Data.Common.DbConnection;
using DbCommand = System.Data.Common.DbCommand;

namespace solreVex.Data.Shared;

/// <summary>
/// Subclasses supply only CreateConnection, and every data method here builds on it.
/// </summary>
public abstract class DataProviderBase
{
    /// <summary>
    ///     The database connection to use.
    /// </summary>
    protected readonly DataSource DataSource;

    /// <summary>
    ///     A logger to log events.
    /// </summary>
    protected readonly ILogger Logger;

    /// <summary>
    ///     The database connection to use.
    /// </summary>
    protected DataConnection Connection => DataSource.DataConnection;

    /// <summary>
    ///     The command timeout for creating database commands.
    /// </summary>
    public int Timeout { get; set; } = 15;

    /// <summary>
    ///     The query builder to use when creating queries.
    /// </summary>
    public GenericQueryBuilder QueryBuilder { get; set; } = new();

    /// <summary>
    /// Rejects a null connection and a null or empty table name up front, so later table-name
    /// checks only meet sources that passed here; the logger is stored without a check.
    /// </summary>
    protected DataProviderBase(DataSource dataSource, ILogger logger)
    {
        ArgumentNullException.ThrowIfNull(dataSource.DataConnection);
        ArgumentException.ThrowIfNullOrEmpty(dataSource.TableName);

        // store values
        DataSource = dataSource;
        Logger = logger;
    }

    /// <summary>
    ///     Obtains the list of all primary key values currently listed in the database, considering filters etc.
    /// </summary>
    public virtual IReadOnlyList<PrimaryKey> GetKeyValues(TableAccessDefinition access)
    {
        // early terminate if empty
        if (access.DataSource.TableName == "") return [];

        // open connection
        using var db = CreateConnection();
        // The connection is opened before the command is built because FetchEntries executes on
        // it; the using declaration closes it on return or on an exception.
        db.Open();

        // setup command
        using var cmd = QueryBuilder.PrepareSelectCommand(access, db,true);
        // The builder creates the command through db.CreateCommand, so this keeps it bound to the
        // same open connection.
        cmd.Connection = db;

        Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);

        // fetch data & close connection
        var result = DbCommandUtils.FetchEntries(cmd);

        // Only the first column of each row becomes a key, and rows whose first value is null are
        // logged and dropped, so the list can be shorter than the result; for example, rows Id=1,
        // Id=null and Id=3 yield keys 1 and 3.
        var keys = new List<PrimaryKey>();
        foreach (var row in result)
        {
            if (row.Count > 1) Logger.Warning("Found more than one primary key in table '{table}'. Multiple primary keys are not supported, only the first key is used, all others are ignored.", access.DataSource.TableName);

            var key = row.First();
            if (key.Value == null) Logger.Error("Null value in PrimaryKey data! Column name '{name}'", key.Key);
            else keys.Add(new PrimaryKey(key.Key, key.Value));
        }
        return keys;
    }

    /// <summary>
    /// Mirrors GetKeyValues; the token is passed to both the open and the fetch, so cancellation
    /// can stop either one.
    /// </summary>
    public virtual async Task<IReadOnlyList<PrimaryKey>> GetKeyValuesAsync(TableAccessDefinition access, CancellationToken ct)
    {
        // early terminate if empty
        if (access.DataSource.TableName == "") return [];

        // open connection
        await using var db = CreateConnection();
        await db.OpenAsync(ct);

        // setup command
        await using var cmd = QueryBuilder.PrepareSelectCommand(access, db,true);

        cmd.Connection = db;

        Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);

        // fetch data & close connection
        var result = await DbCommandUtils.FetchEntriesAsync(cmd, ct);

        var keys = new List<PrimaryKey>();
        foreach (var row in result)
        {
            if (row.Count > 1)  Logger.Warning("Found more than one primary key in table '{table}'. Multiple primary keys are not supported, only the first key is used, all others are ignored.", access.DataSource.TableName);

            var key = row.First();
            if (key.Value == null) Logger.Error("Null value in PrimaryKey data! Column name '{name}'", key.Key);
            else keys.Add(new PrimaryKey(key.Key, key.Value));
        }
        return keys;
    }

    /// <summary>
    ///     Get the number of rows contained in the given {TableAccessDefinition} using this data provider.
    /// </summary>
    /// <returns>The number of rows in the table.</returns>
    public long GetRowCount(TableAccessDefinition access)
    {
        // early terminate if empty
        if (access.DataSource.TableName == "") return 0;

        // Only ArgumentException is logged before it is rethrown, such as the builder's "Malformed
        // SQL query" for query text without select or from; other exceptions pass through without
        // being logged.
        try
        {
            // open connection
            using var db = CreateConnection();
            db.Open();

            // setup command
            using var cmd = QueryBuilder.PrepareCountCommand(access, db);

            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);

            var val = cmd.ExecuteScalar();
            // The COUNT(*) scalar arrives as int or long depending on the provider, and both widen
            // to long; null maps to 0. Any other type, such as decimal, throws
            // InvalidCastException, which the ArgumentException handler does not catch.
            return val switch
            {
                null => 0L,
                int i => i,
                long l => l,
                _ => throw new InvalidCastException($"Cannot convert object of type {val.GetType()} to long.")
            };
        }
        catch (ArgumentException e)
        {
            Logger.Error(e, "Exception while counting rows: {message}", e.Message);
            throw;
        }
    }

    /// <summary>
    /// Asynchronous twin of GetRowCount with the same result mapping and logging.
    /// </summary>
    public async Task<long> GetRowCountAsync(TableAccessDefinition access, CancellationToken ct)
    {
        // early terminate if empty
        if (access.DataSource.TableName == "") return 0L;

        try
        {
            // open connection
            await using var db = CreateConnection();
            await db.OpenAsync(ct);

            // setup command
            await using var cmd = QueryBuilder.PrepareCountCommand(access, db);

            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);
            var val = await cmd.ExecuteScalarAsync(ct);
            return val switch
            {
                null => 0L,
                int i => i,
                long l => l,
                _ => throw new InvalidCastException($"Cannot convert object of type {val.GetType()} to long.")
            };
        }
        catch (ArgumentException e)
        {
            Logger.Error(e, "Exception while counting rows: {message}", e.Message);
            throw;
        }
    }

    /// <summary>
    /// For an empty table name this returns a new DataTable with no columns and no rows rather than
    /// null.
    /// </summary>
    public virtual DataTable GetViewData(TableAccessDefinition access)
    {
        var dataTable = new DataTable();

        // early terminate if empty
        if (access.DataSource.TableName == "")
            return dataTable;

        try
        {
            // open connection
            using var db = CreateConnection();
            db.Open();

            // setup command
            using var cmd = QueryBuilder.PrepareSelectCommand(access, db, false);

            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);

            // fetch data & close connection
            var ignorePkConstraint = DataSourceUtils.IgnorePrimaryKeyConstraint(DataSource);
            // The key column names come from this provider's own DataSource, not from
            // access.DataSource. When IgnorePrimaryKeyConstraint is true, null is passed so the
            // fetched table gets no key constraint.
            dataTable = DbCommandUtils.FetchDataTable(cmd,
                ignorePkConstraint
                    ? null
                    : DataSourceUtils.GetPrimaryKeyColumnNames(DataSource));

            var tmp = dataTable.Rows.Count;
            Logger.Debug("{rows} rows fetched from table '{table}'.", tmp, dataTable.TableName);
        }
        catch (ArgumentException e)
        {
            Logger.Error(e, "Exception while fetching rows: {message}", e.Message);
            throw;
        }

        return dataTable;
    }

    public virtual async Task<DataTable> GetViewDataAsync(TableAccessDefinition access, CancellationToken ct)
    {
        var dataTable = new DataTable();

        // early terminate if empty
        if (access.DataSource.TableName == "")
            return dataTable;

        try
        {
            // open connection
            await using var db = CreateConnection();
            await db.OpenAsync(ct);

            // setup command
            await using var cmd = QueryBuilder.PrepareSelectCommand(access, db, false);

            Logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);

            // fetch data & close connection
            var ignorePkConstraint = DataSourceUtils.IgnorePrimaryKeyConstraint(DataSource);
            dataTable = await DbCommandUtils.FetchDataTableAsync(cmd, ct,
                ignorePkConstraint
                    ? null
                    : DataSourceUtils.GetPrimaryKeyColumnNames(DataSource));

            var tmp = dataTable.Rows.Count;
            Logger.Debug("{rows} rows fetched from table '{table}'.", tmp, dataTable.TableName);
        }
        catch (ArgumentException e)
        {
            Logger.Error(e, "Exception while fetching rows: {message}", e.Message);
            throw;
        }

        // Only this asynchronous path sets the table name from the access definition. The
        // builder's insert, update and delete commands take their target table from
        // DataTable.TableName, so this matters when the table is later passed to UpdateData.
        dataTable.TableName = access.DataSource.TableName;
        return dataTable;
    }

    public virtual DataTable GetPrintData(PrimaryKey primaryKey)
    {
        var access = new TableAccessDefinition(DataSource, true)
        {
            Take = 1,
            Skip = 0
        };
        // A null key value would turn into IS NULL through GetOperator. Keys from GetKeyValues
        // never carry null, because those rows are skipped there.
        access.AddFilterCondition(SimpleCondition.Equals(primaryKey.Name, primaryKey.Value));
        return GetViewData(access);
    }

    /// <summary>
    /// Returns the view task directly instead of awaiting it, so exceptions surface to whoever
    /// awaits the result.
    /// </summary>
    public virtual Task<DataTable> GetPrintDataAsync(PrimaryKey primaryKey, CancellationToken ct)
    {
        var access = new TableAccessDefinition(DataSource, true)
        {
            Take = 1,
            Skip = 0
        };
        access.AddFilterCondition(SimpleCondition.Equals(primaryKey.Name, primaryKey.Value));
        return GetViewDataAsync(access, ct);
    }

    /// <summary>
    ///     Create updates and changes in the database from the given changeset.
    /// </summary>
    /// <param name="changes">A {System.Data.DataTable} containing the changes to send to the db.</param>
    /// <returns>The number of affected rows.</returns>
    public virtual int UpdateData(DataTable changes)
    {
        // The connection is created but not opened here. It is handed to DbCommandUtils.UpdateData
        // as it is and disposed when this method returns.
        using var db = CreateConnection();
        var rows = DbCommandUtils.UpdateData(db, changes, QueryBuilder);
        Logger.Information("Updated data in Database, {rows} rows affected.", rows);
        return rows;
    }

    public virtual async Task<int> UpdateDataAsync(DataTable changes, CancellationToken ct)
    {
        await using var db = CreateConnection();
        var rows = await DbCommandUtils.UpdateDataAsync(db, changes, QueryBuilder, ct);
        Logger.Information("Updated data in Database, {rows} rows affected.", rows);
        return rows;
    }

    /// <summary>
    /// Every caller disposes the returned connection through using, so each call has to return a
    /// fresh instance; a shared connection would be disposed after its first use.
    /// </summary>
    protected abstract DbConnection CreateConnection();
}
