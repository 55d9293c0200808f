/*
 * Extension helpers that run a DbCommand and turn its reader into typed objects, strings,
 * dictionaries or a DataTable. A writer pushes a DataTable's pending changes back through a query
 * builder inside one transaction. Every read helper opens the command's connection only if it is
 * Closed, and in finally closes it only if this call opened it, so a connection the caller already
 * opened stays open. Each read helper needs cmd.Connection to be set and throws
 * ArgumentNullException otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace solreVex.Data.Extern.Utils;

internal static class DbCommandUtils
{
    /// <summary>
    /// Builds a DbDataParser from the reader's column schema so that columns are matched to
    /// properties once; Parse then reads every row into a new T.
    /// </summary>
    public static List<T> ReadData<T>(this DbCommand cmd) where T : new()
    {
        ArgumentNullException.ThrowIfNull(cmd.Connection);
        bool connectionOpened = false;
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            connectionOpened = true;
            cmd.Connection.Open();
        }
        try
        {
            // The reader is disposed when the try block ends, before the finally block closes the
            // connection.
            using var res = cmd.ExecuteReader();
            var parser = new DbDataParser<T>(res.GetColumnSchema());
            return parser.Parse(res);
        }
        finally
        {
            if (connectionOpened)
            {
                cmd.Connection.Close();
            }
        }
    }

    /// <summary>
    /// The connection and the reader are obtained asynchronously, but Parse then advances the
    /// reader with synchronous Read calls.
    /// </summary>
    public static async Task<List<T>> ReadDataAsync<T>(this DbCommand cmd, CancellationToken ct = default) where T : new()
    {
        ArgumentNullException.ThrowIfNull(cmd.Connection);
        bool connectionOpened = false;
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            connectionOpened = true;
            await cmd.Connection.OpenAsync(ct);
        }
        try
        {
            using var res = await cmd.ExecuteReaderAsync(ct);
            var parser = new DbDataParser<T>(res.GetColumnSchema());
            return parser.Parse(res);
        }
        finally
        {
            if (connectionOpened)
            {
                await cmd.Connection.CloseAsync();
            }
        }
    }

    /// <summary>
    /// Returns the first column of every row as text, one entry per row; a database NULL becomes an
    /// empty string.
    /// </summary>
    public static List<string> ReadStringData(this DbCommand cmd)
    {
        ArgumentNullException.ThrowIfNull(cmd.Connection);
        bool connectionOpened = false;
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            connectionOpened = true;
            cmd.Connection.Open();
        }
        var result = new List<string>();
        try
        {
            using var res = cmd.ExecuteReader();
            while (res.Read())
            {
                var entry = res.IsDBNull(0) ? "" : res.GetString(0);
                result.Add(entry);
            }
            return result;
        }
        finally
        {
            if (connectionOpened)
            {
                cmd.Connection.Close();
            }
        }
    }

    /// <summary>
    /// Unlike ReadStringData, the list is returned after the finally block, once any connection
    /// opened here has been closed.
    /// </summary>
    public static async Task<List<string>> ReadStringDataAsync(this DbCommand cmd, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(cmd.Connection);
        bool connectionOpened = false;
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            connectionOpened = true;
            await cmd.Connection.OpenAsync(ct);
        }
        var result = new List<string>();
        try
        {
            using var reader = await cmd.ExecuteReaderAsync(ct);
            while (await reader.ReadAsync(ct))
            {
                var entry = reader.IsDBNull(0) ? "" : reader.GetString(0);
                result.Add(entry);
            }
        }
        finally
        {
            if (connectionOpened)
            {
                await cmd.Connection.CloseAsync();
            }
        }
        return result;
    }

    /// <summary>
    /// Each row becomes a dictionary keyed by column name, with NULLs stored as null, through
    /// ReadAllRows.
    /// </summary>
    public static List<Dictionary<string, object?>> FetchEntries(this DbCommand cmd)
    {
        ArgumentNullException.ThrowIfNull(cmd.Connection);
        bool connectionOpened = false;
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            connectionOpened = true;
            cmd.Connection.Open();
        }
        try
        {
            using var res = cmd.ExecuteReader();
            return res.ReadAllRows();
        }
        finally
        {
            if (connectionOpened)
            {
                cmd.Connection.Close();
            }
        }
    }

    /// <summary>
    /// Takes a required cancellation token, unlike the other async read helpers, and advances rows
    /// with ReadAsync.
    /// </summary>
    public static async Task<List<Dictionary<string, object?>>> FetchEntriesAsync(this DbCommand cmd, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(cmd.Connection);
        bool connectionOpened = false;
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            connectionOpened = true;
            await cmd.Connection.OpenAsync(ct);
        }

        try
        {
            using var reader = await cmd.ExecuteReaderAsync(ct);
            return await reader.ReadAllRowsAsync(ct);
        }
        finally
        {
            if (connectionOpened)
            {
                await cmd.Connection.CloseAsync();
            }
        }
    }

    /// <summary>
    /// Loads the whole result set into a new DataTable and then, if key names are given, sets its
    /// primary key from them.
    /// </summary>
    public static DataTable FetchDataTable(this DbCommand cmd, IList<string>? primaryKeys = null)
    {
        bool connectionOpened = false;

        ArgumentNullException.ThrowIfNull(cmd.Connection);
        var table = new DataTable();
        try
        {
            // Load-data mode starts before loading. EndLoadData and AcceptChanges run after the
            // finally block, and only if nothing threw.
            table.BeginLoadData();
            if (cmd.Connection.State == ConnectionState.Closed)
            {
                connectionOpened = true;
                cmd.Connection.Open();
            }
            using var reader = cmd.ExecuteReader();
            table.Load(reader);
            if (primaryKeys is not null && primaryKeys.Count > 0)
            {
                // Each key name must exist among the loaded columns, or InvalidOperationException
                // names the missing one; keys ["Id","Code"] need both columns in the result.
                DataColumn[] keys = new DataColumn[primaryKeys.Count];
                for (int i = 0; i < primaryKeys.Count; i++)
                {
                    var col = table.Columns[primaryKeys[i]];
                    keys[i] = col ?? throw new InvalidOperationException($"No PrimaryKey column with name '{primaryKeys[i]}' found.");
                }
                table.PrimaryKey = keys;
            }
        }
        finally
        {
            if (connectionOpened)
            {
                cmd.Connection.Close();
            }
        }
        table.EndLoadData();
        // Marks every loaded row Unchanged, so later edits show up as the Added, Modified or
        // Deleted states that UpdateData counts.
        table.AcceptChanges();

        return table;
    }

    /// <summary>
    /// Same steps as FetchDataTable with the open and execute calls awaited; Load still reads the
    /// reader synchronously.
    /// </summary>
    public static async Task<DataTable> FetchDataTableAsync(this DbCommand cmd, CancellationToken ct, IList<string>? primaryKeys = null)
    {
        bool connectionOpened = false;

        ArgumentNullException.ThrowIfNull(cmd.Connection);
        var table = new DataTable();

        try
        {
            table.BeginLoadData();
            if (cmd.Connection.State == ConnectionState.Closed)
            {
                connectionOpened = true;
                await cmd.Connection.OpenAsync(ct);
            }
            using var reader = await cmd.ExecuteReaderAsync(ct);
            table.Load(reader);
            if (primaryKeys is not null && primaryKeys.Count > 0)
            {
                DataColumn[] keys = new DataColumn[primaryKeys.Count];
                for (int i = 0; i < primaryKeys.Count; i++)
                {
                    var col = table.Columns[primaryKeys[i]];
                    keys[i] = col ?? throw new InvalidOperationException($"No PrimaryKey column with name '{primaryKeys[i]}' found.");
                }
                table.PrimaryKey = keys;
            }
        }

        finally
        {
            if (connectionOpened)
            {
                await cmd.Connection.CloseAsync();
            }
        }
        table.EndLoadData();
        table.AcceptChanges();

        return table;
    }

    /// <summary>
    /// Writes the table's changed rows through one transaction on the connection and returns the
    /// sum of the row counts that the insert, update and delete commands report. An empty table
    /// returns 0 without touching the connection.
    /// </summary>
    public static int UpdateData(this DbConnection connection, DataTable changes, GenericQueryBuilder builder)
    {
        if (changes.Rows.Count == 0)
        {
            return 0;
        }

        int inserts = 0;
        int updates = 0;
        int deletes = 0;
        int rowsAffected = 0;
        // The counts only decide which commands to build, and each builder call receives the whole
        // table. For example, 3 Added rows and 1 Deleted row build an insert command and a delete
        // command but no update. Rows in other states are not counted.
        foreach (DataRow row in changes.Rows)
        {
            switch (row.RowState)
            {
                case DataRowState.Added:
                    inserts++;
                    break;

                case DataRowState.Deleted:
                    deletes++;
                    break;

                case DataRowState.Modified:
                    updates++;
                    break;
            }
        }

        try
        {
            // The connection is opened here if needed but is not closed here, so it is still open
            // when the method returns.
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
            using var transaction = connection.BeginTransaction();

            // Inserts run first, then updates, then deletes, all on the same transaction; a null
            // command from the builder is skipped.
            if (inserts > 0)
            {
                var cmd = builder.PrepareInsertCommand(changes, connection);
                if (cmd is not null)
                {
                    using (cmd)
                    {
                        cmd.Transaction = transaction;
                        var affected = cmd.ExecuteNonQuery();
                        rowsAffected += affected;
                    }
                }
            }

            if (updates > 0)
            {
                var cmd = builder.PrepareUpdateCommand(changes, connection);
                if (cmd is not null)
                {
                    using (cmd)
                    {
                        cmd.Transaction = transaction;
                        var affected = cmd.ExecuteNonQuery();
                        rowsAffected += affected;
                    }
                }
            }

            if (deletes > 0)
            {
                var cmd = builder.PrepareDeleteCommand(changes, connection);
                if (cmd is not null)
                {
                    using (cmd)
                {
                    cmd.Transaction = transaction;
                    var affected = cmd.ExecuteNonQuery();
                    rowsAffected += affected;
                }
            }
        }

            // Commit is reached only if every step succeeds; otherwise the using declaration
            // disposes the transaction uncommitted.
            transaction.Commit();
        }
        catch (ArgumentException)
        {
            // Any ArgumentException raised in the try block, whether from the builder or from
            // execution, is replaced by this InvalidOperationException about primary key values
            // that are not unique.
            throw new InvalidOperationException("The values of the PrimaryKey column are not unique.");
        }

        return rowsAffected;
    }

    /// <summary>
    /// Same flow as UpdateData with awaited calls; the transaction is disposed with DisposeAsync in
    /// an explicit finally block instead of a using declaration.
    /// </summary>
    public static async Task<int> UpdateDataAsync(this DbConnection connection, DataTable changes, GenericQueryBuilder builder, CancellationToken ct)
    {
        if (changes.Rows.Count == 0)
        {
            return 0;
        }

        int inserts = 0;
        int updates = 0;
        int deletes = 0;
        int rowsAffected = 0;
        foreach (DataRow row in changes.Rows)
        {
            switch (row.RowState)
            {
                case DataRowState.Added:
                    inserts++;
                    break;

                case DataRowState.Deleted:
                    deletes++;
                    break;

                case DataRowState.Modified:
                    updates++;
                    break;
            }
        }

        try
        {
            if (connection.State != ConnectionState.Open)
            {
                await connection.OpenAsync(ct);
            }
            var transaction = await connection.BeginTransactionAsync(ct);
            try
            {
                if (inserts > 0)
                {
                    var cmd = builder.PrepareInsertCommand(changes, connection);
                    if (cmd is not null)
                    {
                        using (cmd)
                        {
                            cmd.Transaction = transaction;
                            var affected = await cmd.ExecuteNonQueryAsync(ct);
                            rowsAffected += affected;
                        }
                    }
                }

                if (updates > 0)
                {
                    var cmd = builder.PrepareUpdateCommand(changes, connection);
                    if (cmd is not null)
                    {
                        using (cmd)
                        {
                            cmd.Transaction = transaction;
                            var affected = await cmd.ExecuteNonQueryAsync(ct);
                            rowsAffected += affected;
                        }
                    }
                }

                if (deletes > 0)
                {
                    var cmd = builder.PrepareDeleteCommand(changes, connection);
                    if (cmd is not null)
                    {
                        using (cmd)
                        {
                            cmd.Transaction = transaction;
                            var affected = await cmd.ExecuteNonQueryAsync(ct);
                            rowsAffected += affected;
                        }
                    }
                }
                // Committed only after the last command runs; an exception or cancellation before
                // this point skips it, and the finally block disposes the transaction uncommitted.
                await transaction.CommitAsync(ct);
            }
            finally
            {
                if (transaction is not null)
                {
                    await transaction.DisposeAsync();
                }
            }
        }
        catch (ArgumentException)
        {
            throw new InvalidOperationException("The values of the PrimaryKey column are not unique.");
        }

        return rowsAffected;
    }
}
