/*
 * Runs a DbCommand and gathers its result set as typed objects, strings, per-row dictionaries or a
 * DataTable shaped by a DataSource, and writes a DataTable's pending changes back inside one
 * transaction. Each reader method opens the command's connection only when it finds it Closed, and
 * closes it in a finally block only in that case, so a connection the caller opened stays open
 * afterwards. ReadData hands every row to DbDataParser, which matches columns to public properties
 * by name. The update methods count the added, modified and deleted rows, then ask
 * GenericQueryBuilder for an insert, an update and a delete command, each only when its count is
 * above zero, and run them in that order.
 */
using System.Data.Common;
using solreVex.Shared.Models;
using solreVex.Shared.Utils;

namespace solreVex.Data.Shared;

public static class DbCommandUtils
{
    /// <summary>
    /// This method maps the data to a DTO.    
    /// </summary>
    public static List<T> ReadData<T>(this DbCommand cmd) where T : new()
    {
        // A command without a connection throws ArgumentNullException before anything runs.
        ArgumentNullException.ThrowIfNull(cmd.Connection);
        // Open the connection if it is not already open.
        var connectionOpened = false;
        // The flag records that this call opened the connection, so the finally block closes only
        // a connection it opened itself.
        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            connectionOpened = true;
            cmd.Connection.Open();
        }

        var entries = new List<T>();
        try
        {
            using var reader = cmd.ExecuteReader();
            // One parser serves the whole reader, so it fetches the column schema and property
            // list on the first row and reuses them for every later row.
            var parser = new DbDataParser<T>(reader);
            while (reader.Read())
            {
                entries.Add(parser.Parse());
            }
        }
        finally
        {
            // The reader's using scope ends with the try block, so the reader is disposed before
            // the connection is closed, also when reading or parsing throws.
            if (connectionOpened) cmd.Connection.Close();
        }

        return entries;
    }
    
    public static List<string> ReadStringData(this DbCommand cmd)
    {
        ArgumentNullException.ThrowIfNull(cmd.Connection);
        bool connectionOpened = false;
        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            connectionOpened = true;
            cmd.Connection.Open();
        }

        var list = new List<string>();
        try
        {
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // Only column 0 is read and other columns are ignored; DBNull becomes an empty
                // string, so a NULL and an empty value give the same entry.
                list.Add(reader.IsDBNull(0) ? "" : reader.GetString(0));
            }
        }
        finally
        {
            if (connectionOpened) cmd.Connection.Close();
        }

        return list;
    }

    public static List<Dictionary<string, object?>> FetchEntries(this DbCommand cmd)
    {
        ArgumentNullException.ThrowIfNull(cmd.Connection);
        bool connectionOpened = false;
        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            connectionOpened = true;
            cmd.Connection.Open();
        }

        var entries = new List<Dictionary<string, object?>>();
        try
        {
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // a dictionary to hold column names and values for the current row
                var row = new Dictionary<string, object?>();
                // Keys are the reader's column names, so two columns with the same name, such as
                // Id from both sides of a join, leave only the later column's value in the row.
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    var columnName = reader.GetName(i);
                    // DBNull is stored as null, so callers test for null rather than DBNull.Value.
                    row[columnName] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                }
                entries.Add(row);
            }
        }
        finally
        {
            if (connectionOpened) cmd.Connection.Close();
        }

        return entries;
    }
    
    public static async Task<List<Dictionary<string, object?>>> FetchEntriesAsync(this DbCommand cmd, CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(cmd.Connection);
        var connectionOpened = false;
        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            connectionOpened = true;
            await cmd.Connection.OpenAsync(ct);
        }

        var entries = new List<Dictionary<string, object?>>();
        try
        {
            // The discard with await using disposes the reader asynchronously when the try block
            // ends, before the connection is closed.
            var reader = await cmd.ExecuteReaderAsync(ct);
            await using var _ = reader;
            
            while (await reader.ReadAsync(ct))
            {
                var row = new Dictionary<string, object?>();
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    var name = reader.GetName(i);
                    row[name] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                }
                entries.Add(row);
            }
        }
        finally
        {
            if (connectionOpened)
                await cmd.Connection.CloseAsync();
        }

        return entries;
    }

    public static System.Data.DataTable GetDataTable(this DbCommand cmd, DataSource dataSource, bool includeHiddenColumns = false)
    {
        var connectionOpened = false;
        ArgumentNullException.ThrowIfNull(cmd.Connection);
        // The table's columns come from the DataSource and not from the reader;
        // includeHiddenColumns decides which DataSource columns it gets.
        var dataTable = dataSource.CreateEmptyDataTable(includeHiddenColumns);
        try
        {
            // BeginLoadData turns off notifications, index upkeep and constraint checks while rows
            // are added; EndLoadData turns them back on.
            dataTable.BeginLoadData();

            // Open the connection if it is not already open.
            if (cmd.Connection.State == System.Data.ConnectionState.Closed)
            {
                connectionOpened = true;
                cmd.Connection.Open();
            }

            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                var row = dataTable.NewRow();
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    var colName = reader.GetName(i);
                    // Every reader column, on every row, must match a DataSource column name by
                    // exact, case-sensitive comparison; any other column stops the read with an
                    // InvalidOperationException.
                    if (dataSource.Columns.All(p => p.ColumnName != colName))
                        throw new InvalidOperationException($"Unexpected column '{colName}' while reading data from DataSource '{dataSource.Name}'.");

                    // GetValue returns DBNull for a NULL field, and the DataRow stores that as its
                    // null value.
                    row[colName] = reader.GetValue(i);
                }

                dataTable.Rows.Add(row);
            }
        }
        finally
        {
            if (connectionOpened) cmd.Connection.Close();
        }

        dataTable.EndLoadData();
        // AcceptChanges marks every loaded row Unchanged, so later edits show up as Added,
        // Modified or Deleted when the table is passed to UpdateData.
        dataTable.AcceptChanges();

        return dataTable;
    }
    
    public static async Task<System.Data.DataTable> GetDataTableAsync(this DbCommand cmd, DataSource dataSource, CancellationToken ct, bool includeHiddenColumns = false)
    {
        var connectionOpened = false;
        ArgumentNullException.ThrowIfNull(cmd.Connection);
        var dataTable = dataSource.CreateEmptyDataTable(includeHiddenColumns);
        try
        {
            dataTable.BeginLoadData();

            // Open the connection if it is not already open.
            if (cmd.Connection.State == System.Data.ConnectionState.Closed)
            {
                connectionOpened = true;
                await cmd.Connection.OpenAsync(ct);
            }

            var reader = await cmd.ExecuteReaderAsync(ct);
            await using var _ = reader;
            
            while (await reader.ReadAsync(ct))
            {
                var row = dataTable.NewRow();
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    var colName = reader.GetName(i);
                    if (dataSource.Columns.All(p => p.ColumnName != colName))
                        throw new InvalidOperationException($"Unexpected column '{colName}' while reading data from DataSource '{dataSource.Name}'.");

                    row[colName] = reader.GetValue(i);
                }

                dataTable.Rows.Add(row);
            }
        }
        finally
        {
            if (connectionOpened) await cmd.Connection.CloseAsync();
        }

        dataTable.EndLoadData();
        dataTable.AcceptChanges();

        return dataTable;
    }

    /// <summary>
    /// Executes updates to the database based on the changes in the provided DataTable.
    /// </summary>
    /// <returns>The number of changes.</returns>
    public static int UpdateData(this DbConnection connection, System.Data.DataTable changes, GenericQueryBuilder builder)
    {
        // An empty table returns 0 without touching the connection.
        if (changes.Rows.Count == 0)
            return 0; // no changes to apply

        var insert = 0;
        var update = 0;
        var delete = 0;
        var rowsAffected = 0;

        // The counts only decide which commands get built; Unchanged and Detached rows match no
        // case. With 2 Added rows and 1 Deleted row, an insert and a delete command are built, but
        // no update.
        foreach (System.Data.DataRow row in changes.Rows)
        {
            switch (row.RowState)
            {
                case System.Data.DataRowState.Added:
                    insert++;
                    break;
                case System.Data.DataRowState.Deleted:
                    delete++;
                    break; 
                case System.Data.DataRowState.Modified: 
                    update++;
                    break;
            }
        }

        try
        {
            // Any state other than Open, Broken included, leads to Open here, and the connection
            // is left open after the call.
            if (connection.State != System.Data.ConnectionState.Open)
                connection.Open();

            // All built commands share this transaction; if one of them throws, the transaction is
            // disposed without Commit and its work is rolled back.
            using var transaction = connection.BeginTransaction();
            
            if (insert > 0)
            {
                using var command = builder.BuildInsertQuery(changes, connection);
                command.Transaction = transaction;
                // The total adds up what each command reports, so 3 inserted rows and 2 updated
                // rows return 5.
                var count = command.ExecuteNonQuery();
                rowsAffected += count;
            }

            if (update > 0)
            {
                using var command = builder.BuildUpdateQuery(changes, connection);
                command.Transaction = transaction;
                var count = command.ExecuteNonQuery();
                rowsAffected += count;
            }

            if (delete > 0)
            {
                using var command = builder.BuildDeleteQuery(changes, connection);
                command.Transaction = transaction;
                var count = command.ExecuteNonQuery();
                rowsAffected += count;
            }
            
            transaction.Commit();
        }
        catch (ArgumentException)
        {
            // Any ArgumentException from building or running the commands is reported as a primary
            // key error, and the original exception is not attached.
            throw new InvalidOperationException("The values of the PrimaryKey column are not unique.");
        }
        
        return rowsAffected;
    }
    
    public static async Task<int> UpdateDataAsync(this DbConnection connection, System.Data.DataTable changes,
        GenericQueryBuilder builder, CancellationToken ct)
    {
        // As in UpdateData, an empty table returns 0 without opening the connection.
        if (changes.Rows.Count == 0) return 0;

        var inserts = 0;
        var updates = 0;
        var deletes = 0;
        var rowsAffected = 0;

        // The same counting as in UpdateData picks which of the three commands are built.
        foreach (System.Data.DataRow row in changes.Rows)
        {
            switch (row.RowState)
            {
                case System.Data.DataRowState.Added:
                    inserts++;
                    break;
                case System.Data.DataRowState.Deleted:
                    deletes++;
                    break; 
                case System.Data.DataRowState.Modified: 
                    updates++;
                    break;
            }
        }

        try
        {
            if (connection.State != System.Data.ConnectionState.Open)
                await connection.OpenAsync(ct);

            var transaction = await connection.BeginTransactionAsync(ct);
            // The discard disposes the transaction asynchronously, so an exception before
            // CommitAsync rolls back everything the commands have written so far.
            await using var _ = transaction;
            
            if (inserts > 0)
            {
                var cmd = builder.BuildInsertQuery(changes, connection);
                // Each command is disposed asynchronously when its block ends, before the next
                // command is built.
                await using var _1 = cmd;
                cmd.Transaction = transaction;
                var n = await cmd.ExecuteNonQueryAsync(ct);
                rowsAffected += n;
            }

            if (updates > 0)
            {
                var cmd = builder.BuildUpdateQuery(changes, connection);
                await using var _1 = cmd;
                cmd.Transaction = transaction;
                var n = await cmd.ExecuteNonQueryAsync(ct);
                rowsAffected += n;
            }

            if (deletes > 0)
            {
                var cmd = builder.BuildDeleteQuery(changes, connection);
                await using var _1 = cmd;
                cmd.Transaction = transaction;
                var n = await cmd.ExecuteNonQueryAsync(ct);
                rowsAffected += n;
            }

            // The token is passed to CommitAsync as well, so a cancellation up to this point
            // throws and leaves the transaction uncommitted.
            await transaction.CommitAsync(ct);
        }
        catch (ArgumentException)
        {
            throw new InvalidOperationException("The values of the PrimaryKey column are not unique.");
        }

        return rowsAffected;
    }
}
