/*
 * Runs a DbCommand and turns its result into one of several shapes: typed objects, a list of
 * first-column strings, name-to-value dictionaries or a DataTable. It can also write a changed
 * DataTable back through a transaction. Each reading method checks that the command has a
 * connection and opens it only when it is Closed. It closes the connection in a finally block only
 * if it opened it, so a caller's already open connection stays open. The update methods count row
 * states first, then let GenericQueryBuilder build an insert, update and delete command as needed
 * and run them in that order in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using solreVex.Shared.Utils;

namespace solreVex.Data.Shared.Utils
{
    public static class DbCommandUtils
    {
        /// <summary>
        /// Maps each row to a new T through one DbDataParser, so the schema and property lookups
        /// are done once per call rather than per row; an empty result set gives an empty list.
        /// </summary>
        public static List<T> ReadData<T>(this DbCommand cmd) where T : new()
        {
            ArgumentNullException.ThrowIfNull(cmd.Connection, nameof(cmd.Connection));

            // Records whether this call opened the connection, so the finally block closes only
            // what it opened and leaves a caller's open connection, and any transaction on it, in
            // place.
            bool mustCloseConnection = false;

            if (cmd.Connection.State == ConnectionState.Closed)
            {
                mustCloseConnection = true;
                cmd.Connection.Open();
            }

            List<T> result = [];

            try
            {
                using DbDataReader reader = cmd.ExecuteReader();
                DbDataParser<T> parser = new(reader);
                while (reader.Read())
                    result.Add(parser.Parse());
            }
            finally
            {
                if (mustCloseConnection)
                    cmd.Connection.Close();
            }

            return result;
        }

        /// <summary>
        /// Reads only the first column of each row, and a DBNull there becomes an empty string, so
        /// the list has one entry per row and never holds null.
        /// </summary>
        public static List<string> ReadStringData(this DbCommand cmd)
        {
            ArgumentNullException.ThrowIfNull(cmd.Connection, nameof(cmd.Connection));
            
            bool mustCloseConnection = false;

            if (cmd.Connection.State == ConnectionState.Closed)
            {
                mustCloseConnection = true;
                cmd.Connection.Open();
            }

            List<string> result = [];

            try
            {
                using DbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                    result.Add(reader.IsDBNull(0) ? "" : reader.GetString(0));
            }
            finally
            {
                if (mustCloseConnection)
                    cmd.Connection.Close();
            }

            return result;
        }

        /// <summary>
        /// Returns one dictionary per row keyed by column name, with DBNull values turned into null
        /// by ReadAllRows.
        /// </summary>
        public static List<Dictionary<string, object>> FetchEntries(this DbCommand cmd)
        {
            ArgumentNullException.ThrowIfNull(cmd.Connection, nameof(cmd.Connection));

            bool mustCloseConnection = false;
            
            if (cmd.Connection.State == ConnectionState.Closed)
            {
                mustCloseConnection = true;
                cmd.Connection.Open();
            }

            List<Dictionary<string, object>> result;

            try
            {
                using DbDataReader reader = cmd.ExecuteReader();
                // All rows are copied while the reader is still open, before it is disposed and
                // the connection closed, so the returned dictionaries hold plain values and no
                // live reader.
                result = reader.ReadAllRows();
            }
            finally
            {
                if (mustCloseConnection)
                    cmd.Connection.Close();
            }

            return result;
        }

        /// <summary>
        /// Async form of FetchEntries: the token is passed to opening, executing and reading, but
        /// the close in finally runs without it, so a cancelled call still closes a connection it
        /// opened.
        /// </summary>
        public static async Task<List<Dictionary<string, object>>> FetchEntriesAsync(this DbCommand cmd, CancellationToken ct)
        {
            ArgumentNullException.ThrowIfNull(cmd.Connection, nameof(cmd.Connection));

            bool connectionOpened = false;

            if (cmd.Connection.State == ConnectionState.Closed)
            {
                connectionOpened = true;
                await cmd.Connection.OpenAsync(ct);
            }

            List<Dictionary<string, object>> entries;

            try
            {
                // The reader is disposed asynchronously at the end of the try block, before the
                // finally block closes the connection.
                await using DbDataReader reader = await cmd.ExecuteReaderAsync(ct);
                entries = await reader.ReadAllRowsAsync(ct);
            }
            finally
            {
                if (connectionOpened)
                    await cmd.Connection.CloseAsync();
            }

            return entries;
        }

        /// <summary>
        /// Loads the whole result set into a new DataTable. When primaryKeys names columns, they
        /// are set as the table's key in the given order; a null or empty list leaves the table
        /// without a key.
        /// </summary>
        public static DataTable FetchDataTable(this DbCommand cmd, IList<string>? primaryKeys = null)
        {
            bool mustCloseConnection = false;

            ArgumentNullException.ThrowIfNull(cmd.Connection, nameof(cmd.Connection));

            DataTable dataTable = new();

            try
            {
                // BeginLoadData suspends notifications, index upkeep and constraint checks while
                // rows are loaded; EndLoadData below turns them back on.
                dataTable.BeginLoadData();

                if (cmd.Connection.State == ConnectionState.Closed)
                {
                    mustCloseConnection = true;
                    cmd.Connection.Open();
                }

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    dataTable.Load(reader);
                    
                    if (primaryKeys is not null && primaryKeys.Count > 0)
                    {
                        DataColumn[] primaryKeyCols = new DataColumn[primaryKeys.Count];
                        
                        for (int i = 0; i < primaryKeys.Count; i++)
                        {
                            // A name with no matching column stops the whole call with
                            // InvalidOperationException; the connection is still closed by finally
                            // and no table is returned.
                            if (dataTable.Columns[primaryKeys[i]] is { } col)
                                primaryKeyCols[i] = col;
                            else
                                throw new InvalidOperationException($"No PrimaryKey column with name '{primaryKeys[i]}' found.");
                        }
                        
                        // Key columns follow the order of primaryKeys, so ["OrderId", "LineNo"]
                        // gives a two-column key with OrderId first.
                        dataTable.PrimaryKey = primaryKeyCols;
                    }
                }
            }
            finally
            {
                if (mustCloseConnection)
                    cmd.Connection.Close();
            }
            
            // Reached only when loading and keying succeeded, since an exception skips past it.
            dataTable.EndLoadData();
            // AcceptChanges marks every loaded row Unchanged, so later edits show up as Added,
            // Modified or Deleted for UpdateData to pick up.
            dataTable.AcceptChanges();

            return dataTable;
        }

        /// <summary>
        /// Async form of FetchDataTable: opening and executing are awaited with the token, while
        /// DataTable.Load still reads the rows synchronously.
        /// </summary>
        public static async Task<DataTable> FetchDataTableAsync(this DbCommand cmd, CancellationToken ct, IList<string>? primaryKeys = null)
        {
            bool connectionOpened = false;

            ArgumentNullException.ThrowIfNull(cmd.Connection, nameof(cmd.Connection));

            DataTable dataTable = new();

            try
            {
                dataTable.BeginLoadData();

                if (cmd.Connection.State == ConnectionState.Closed)
                {
                    connectionOpened = true;
                    await cmd.Connection.OpenAsync(ct);
                }

                await using (DbDataReader reader = await cmd.ExecuteReaderAsync(ct))
                {
                    dataTable.Load(reader);
                    
                    // A null list makes the comparison false, giving the same null-or-empty check
                    // as the synchronous version.
                    if (primaryKeys?.Count > 0)
                    {
                        DataColumn[] primaryKeyCols = new DataColumn[primaryKeys.Count];
                        
                        for (int i = 0; i < primaryKeys.Count; i++)
                        {
                            if (dataTable.Columns[primaryKeys[i]] is { } col)
                                primaryKeyCols[i] = col;
                            else
                                throw new InvalidOperationException($"No PrimaryKey column with name '{primaryKeys[i]}' found.");
                        }
                        
                        dataTable.PrimaryKey = primaryKeyCols;
                    }
                }
            }
            finally
            {
                if (connectionOpened)
                    await cmd.Connection.CloseAsync();
            }
            
            dataTable.EndLoadData();
            dataTable.AcceptChanges();

            return dataTable;
        }

        /// <summary>
        /// Writes the pending changes of a DataTable and returns the sum of the row counts the
        /// executed commands report. A table with no rows returns 0 without touching the
        /// connection.
        /// </summary>
        public static int UpdateData(this DbConnection connection, DataTable changes, GenericQueryBuilder builder)
        {
            if (changes.Rows.Count == 0)
                return 0;

            int inserts = 0;
            int updates = 0;
            int deletes = 0;

            int rowsAffected = 0;

            // Counts rows by state so a command is prepared and run only for kinds of change that
            // exist. For example, two Added rows, one Modified and none Deleted give one insert
            // and one update command and no delete. Unchanged and Detached rows match no case and
            // are not counted.
            foreach (DataRow row in changes.Rows)
            {
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        inserts++;
                        break;
                    case DataRowState.Modified:
                        updates++;
                        break;
                    case DataRowState.Deleted:
                        deletes++;
                        break;
                }
            }

            try
            {
                // Opens the connection when it is in any state other than Open, and the connection
                // stays open when the method returns.
                if (connection.State != ConnectionState.Open)
                    connection.Open();
                
                using DbTransaction transaction = connection.BeginTransaction();

                if (inserts > 0)
                {
                    // Each command is built from the whole changes table and enlisted in the
                    // transaction before it runs; inserts run first, then updates, then deletes.
                    using var cmd = builder.PrepareInsertCommand(changes, connection);
                    cmd.Transaction = transaction;

                    int r = cmd.ExecuteNonQuery();
                    rowsAffected += r;
                }

                if (updates > 0)
                {
                    using var cmd = builder.PrepareUpdateCommand(changes, connection);
                    cmd.Transaction = transaction;

                    int r = cmd.ExecuteNonQuery();
                    rowsAffected += r;
                }

                if (deletes > 0)
                {
                    using DbCommand cmd = builder.PrepareDeleteCommand(changes, connection);
                    cmd.Transaction = transaction;

                    int r = cmd.ExecuteNonQuery();
                    rowsAffected += r;
                }
                
                // Reached only after every needed command succeeded; if one throws, the using
                // disposes the transaction without committing it.
                transaction.Commit();
            }
            catch (ArgumentException)
            {
                // Any ArgumentException raised while opening, building or running the commands is
                // rethrown as this InvalidOperationException with the duplicate-key message, and
                // the original is not attached as the inner exception.
                throw new InvalidOperationException("The values of the PrimaryKey column are not unique.");
            }

            return rowsAffected;
        }

        /// <summary>
        /// Async form of UpdateData with the same counting, order and single transaction; the token
        /// reaches opening, beginning the transaction, each command and the commit.
        /// </summary>
        public static async Task<int> UpdateDataAsync(this DbConnection connection, DataTable changes, GenericQueryBuilder builder, CancellationToken ct)
        {
            if (changes.Rows.Count == 0)
                return 0;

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
                    case DataRowState.Modified:
                        updates++;
                        break;
                    case DataRowState.Deleted:
                        deletes++;
                        break;
                }
            }

            try
            {
                if (connection.State != ConnectionState.Open)
                    await connection.OpenAsync(ct);
                
                await using DbTransaction transaction = await connection.BeginTransactionAsync(ct);
                
                if (inserts > 0)
                {
                    await using var cmd = builder.PrepareInsertCommand(changes, connection);
                    cmd.Transaction = transaction;

                    int r = await cmd.ExecuteNonQueryAsync(ct);
                    rowsAffected += r;
                }

                if (updates > 0)
                {
                    await using var cmd = builder.PrepareUpdateCommand(changes, connection);
                    cmd.Transaction = transaction;

                    int r = await cmd.ExecuteNonQueryAsync(ct);
                    rowsAffected += r;
                }

                if (deletes > 0)
                {
                    await using DbCommand cmd = builder.PrepareDeleteCommand(changes, connection);
                    cmd.Transaction = transaction;

                    int r = await cmd.ExecuteNonQueryAsync(ct);
                    rowsAffected += r;
                }

                // If a cancellation or a command failure skips this commit, the transaction is
                // disposed uncommitted when control leaves the try block.
                await transaction.CommitAsync(ct);
            }
            catch (ArgumentException)
            {
                // Same translation as the synchronous version: any ArgumentException becomes this
                // message without an inner exception.
                throw new InvalidOperationException("The values of the PrimaryKey column are not unique.");
            }

            return rowsAffected;
        }
    }
}
