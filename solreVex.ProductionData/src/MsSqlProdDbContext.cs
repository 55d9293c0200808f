/*
 * Reads SQL Server metadata (schemas, tables and views, columns, identity flags) and moves table
 * data between the database and DataTables for the ProductionDbContext base. Most methods share
 * one SqlConnection: they open it if needed and close it again in a finally block, so no call
 * leaves it open. SelectQuery creates a single SqlDataAdapter on its first call and, unless the
 * source is read-only, attaches insert, update and delete commands built from that first table.
 * UpdateQuery later pushes DataTable changes through that same adapter. The builder produces the
 * select, count and write commands, and key rows are read through the base FetchEntries helper.
 */
using System.Data;
using solreVex.ProductionData.Utils;
using solreVex.Shared.Models;
using Microsoft.Data.SqlClient;
using Serilog;

namespace solreVex.ProductionData;

public class MsSqlProdDbContext : ProductionDbContext, IDisposable
{
    private readonly MsSqlCommandBuilder _builder;
    /// <summary>
    /// Lives as long as the context and is disposed in Dispose; commands in most methods are bound
    /// to it rather than to connections of their own.
    /// </summary>
    private readonly SqlConnection _connection;

    private readonly ILogger _logger;
    /// <summary>
    /// Null until the first SelectQuery or UpdateQuery, then reused; only its select command is
    /// replaced on later calls, while its write commands stay as first built.
    /// </summary>
    private SqlDataAdapter? _adapter;

    public MsSqlProdDbContext(DataSource dataSource) : base(dataSource.DataConnection)
    {
        _logger = Log.ForContext<MsSqlProdDbContext>();
        // Only the connection string is taken here; the connection is opened later, per call.
        _connection = new SqlConnection(Connection.ConnectionString);
        _builder = new MsSqlCommandBuilder();
    }

    /// <summary>
    /// Column metadata comes from INFORMATION_SCHEMA.COLUMNS, and SQL type names are mapped to .NET
    /// types by SqlTypeToSystemType, which throws ArgumentOutOfRangeException for any type it does
    /// not list. IsPrimaryKey is not set on these definitions.
    /// </summary>
    public override List<ColumnDefinition> GetColumns(string tableName, string schemaName)
    {
        var cols = new List<ColumnDefinition>();
        using var cmd =
            new SqlCommand(
                "SELECT \r\n    INFO.COLUMN_NAME as ColumnName, \r\n    INFO.CHARACTER_MAXIMUM_LENGTH as MaxLength, \r\n    INFO.IS_NULLABLE as IsNullable, \r\n    INFO.DATA_TYPE as ColumnTypeName\r\nFROM INFORMATION_SCHEMA.COLUMNS AS INFO\r\nWHERE INFO.TABLE_NAME = @tableName AND INFO.TABLE_SCHEMA = @schemaName",
                _connection);
        cmd.Parameters.AddWithValue("@tableName", tableName);
        cmd.Parameters.AddWithValue("@schemaName", schemaName);

        foreach (var colDef in cmd.ReadData<ColDefDto>())
        {
            var type = SqlTypeToSystemType(colDef.ColumnTypeName);
            // IsRequired is true for any IS_NULLABLE value other than exactly "YES". MaxLength
            // follows CHARACTER_MAXIMUM_LENGTH, which is NULL for non-character types and -1 for
            // (max) types.
            var columnDefinition = new ColumnDefinition
            {
                EntityName = tableName,
                ColumnName = colDef.ColumnName,
                MaxLength = colDef.MaxLength,
                IsRequired = colDef.IsNullable != "YES",
                ColumnTypeName = type.FullName
            };
            cols.Add(columnDefinition);
        }

        return cols;
    }

    /// <summary>
    /// Derives the column list from the DataTable schema of a one-row select (Skip 0, Take 1), so
    /// the result reflects what the builder's select returns rather than the catalog.
    /// </summary>
    public List<ColumnDefinition> GetColumns(DataSource dataSource)
    {
        var cols = new List<ColumnDefinition>();
        var access = new TableAccessDefinition(dataSource, true)
        {
            Skip = 0,
            Take = 1
        };
        // A separate connection keeps the shared _connection's open or closed state untouched.
        using (var returnedColumns = new SqlConnection(Connection.ConnectionString))
        using (var cmd = _builder.BuildSelectCommand(access, false))
        {
            cmd.Connection = returnedColumns;
            var columns = new DataTable();
            try
            {
                returnedColumns.Open();
                using var columnReader = cmd.ExecuteReader();
                columns.Load(columnReader);

                #region Get Properties

                foreach (DataColumn col in columns.Columns)
                {
                    cols.Add(new ColumnDefinition
                    {
                        ColumnName = col.ColumnName,
                        ColumnTypeName = col.DataType.FullName,
                        IsRequired = !col.AllowDBNull,
                        IsPrimaryKey = columns.PrimaryKey.Contains(col),
                        MaxLength = col.MaxLength
                    });
                }

                return cols;

                #endregion
            }
            finally
            {
                returnedColumns.Close();
            }
        }
    }

    /// <summary>
    /// Type 'U' selects user tables and 'V' views. schema_id returns NULL for an unknown schema
    /// name, so the list is then empty.
    /// </summary>
    public override List<string> GetObjects(string schemaName)
    {
        const string sql = """
                           SELECT name FROM sys.objects
                           WHERE type in ('U', 'V') AND schema_id = schema_id(@schemaName) 
                           ORDER BY name;
                           """;
        var cmd = new SqlCommand(sql, _connection);
        cmd.Parameters.AddWithValue("@schemaName", schemaName);
        return cmd.ReadStringData();
    }

    public override List<string> GetSchemas()
    {
        const string sql = """
                           SELECT INFO.SCHEMA_NAME
                           FROM INFORMATION_SCHEMA.SCHEMATA AS INFO
                           ORDER BY INFO.SCHEMA_NAME ASC
                           """;
        using var cmd = new SqlCommand(sql, _connection);
        return cmd.ReadStringData();
    }

    /// <summary>
    /// Returns one PrimaryKey per returned row, taken from that row's first column. An empty table
    /// name gives an empty list without touching the database.
    /// </summary>
    public override IReadOnlyList<PrimaryKey> SelectKeys(TableAccessDefinition access, string sqlWhereStatement = "")
    {
        if (access.DataSource.TableName == "") return [];
        try
        {
            if (_connection.State != ConnectionState.Open) _connection.Open();

            using var cmd = _builder.BuildSelectCommand(access, true, sqlWhereStatement);
            cmd.Connection = _connection;
            _logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);
            // FetchEntries disposes its reader before returning, so the connection can be closed
            // in the finally block below.
            var keys = FetchEntries(cmd);
            //Uses first column as column name
            var canReturn = new List<PrimaryKey>();
            foreach (var dictionary in keys)
            {
                // The warning is logged once for each row that has more than one column, not once
                // per table.
                if (dictionary.Count > 1)
                {
                    _logger.Warning(
                        "Found more than one primary key in table '{table}'. Multiple primary keys are not supported, only the first key is used, all others are ignored.",
                        access.DataSource.TableName
                    );
                }

                // The first entry, in the order FetchEntries added the columns, becomes the key.
                var k = dictionary.First();
                // Rows with a NULL key are logged and left out, so the result can be shorter than
                // the row count.
                if (k.Value == null)
                {
                    _logger.Error("Null value in PrimaryKey data! Column name '{name}'", k.Key);
                    continue;
                }

                canReturn.Add(new PrimaryKey(k.Key, k.Value)); // Only one primary key allowed
            }

            return canReturn;
        }
        finally
        {
            if (_connection.State != ConnectionState.Closed) _connection.Close();
        }
    }

    /// <summary>
    /// Its property names match the column aliases of the INFORMATION_SCHEMA query in GetColumns.
    /// </summary>
    private class ColDefDto
    {
        public string ColumnName { get; set; } = "";

        /// <summary>
        /// The "YES" default makes a column count as not required unless the query supplies another
        /// value.
        /// </summary>
        public string IsNullable { get; set; } = "YES";

        public string ColumnTypeName { get; set; } = "";

        public int? MaxLength { get; set; }
    }

    /// <summary>
    /// Loads the table through the shared adapter. Schema setup, the key and the identity seed
    /// happen on every call. Write commands are built only on the first call while the adapter is
    /// new.
    /// </summary>
    public override DataTable SelectQuery(TableAccessDefinition access)
    {
        var table = new DataTable();
        if (access.DataSource.TableName == "") return table;

        var tableName = access.DataSource.TableName;
        
        try
        {
            if (_connection.State != ConnectionState.Open) _connection.Open();

            // Captured before the ??= below, because after it the adapter is never null and the
            // write commands would otherwise be rebuilt on every call.
            var isNew = _adapter == null;

            _adapter ??= new SqlDataAdapter();

            // Replaced on each call, so the adapter reads whichever table the given access names.
            _adapter.SelectCommand = _builder.BuildSelectCommand(access);
            _adapter.SelectCommand.Connection = _connection;
            _logger.Debug("Exec SQL Command: '{cmd}'", _adapter.SelectCommand.CommandText);
            var rows = _adapter.Fill(table);
            _logger.Debug("{rows} rows refreshed in DataTable for table '{table}'.", rows, tableName);

            foreach (DataColumn col in table.Columns)
            {
                // Columns without a matching definition keep their default caption, which is the
                // column name.
                var colDef = access.DataSource.Columns.FirstOrDefault(p => p.ColumnName == col.ColumnName);
                if (colDef is not null) col.Caption = colDef.AliasName;
            }

            #region Get DataTable Schema stuff

            {
                table.Namespace = access.DataSource.TableSchema;
                table.TableName = tableName;

                //Set Primary key for uniqueness constraint
                var primaryKey = table.Columns[access.DataSource.PrimaryKeyColumnName];
                // The DataColumnCollection indexer returns null for a name it does not contain.
                if (primaryKey is null)
                    throw new InvalidOperationException("No PrimaryKey column found in DataTable for Table '" +
                                                        tableName + "'");

                try
                {
                    // Setting the key adds a uniqueness constraint, which throws ArgumentException
                    // when loaded values repeat.
                    table.PrimaryKey = new[] { primaryKey };
                }
                catch (ArgumentException)
                {
                    _logger.Error("The DataSource with the name '{name}' has a PrimaryKey column '{pCol}' which is not unique.", access.DataSource.Name,primaryKey.ColumnName);
                    throw new InvalidOperationException("The values of the PrimaryKey column are not unique.");
                }

                //Check if primary key is a auto incrementing column in the database
                //Set value in the datatable
                var qualifiedName = string.IsNullOrEmpty(access.DataSource.TableSchema)
                    ? tableName
                    : QuoteName(access.DataSource.TableSchema) + "." + QuoteName(tableName);
                // For example, schema "dbo" and table "Or]ders" give "[dbo].[Or]]ders]"; without a
                // schema the table name is passed unquoted. IsColumnAutoIncrement closes the
                // shared connection when it finishes, and the steps after it do not use the
                // connection.
                primaryKey.AutoIncrement = IsColumnAutoIncrement(qualifiedName, primaryKey.ColumnName);
                if (primaryKey.AutoIncrement)
                {
                    //Set the current id (starting point for increase audit) 
                    var currentId = 1;
                    // The seed is one above the greatest id loaded, never below 2: ids 3, 7 and 5
                    // give seed 8, and an empty table gives 2.
                    foreach (DataRow row in table.Rows)
                    {
                        var idValue = (int)row[primaryKey.ColumnName];
                        //Keep the greatest id found so far
                        currentId = idValue > currentId ? idValue : currentId;
                    }

                    //Set new starting point
                    primaryKey.AutoIncrementSeed = ++currentId;
                }

                //Set write back command
                if (isNew && !access.DataSource.IsReadOnly)
                {
                    // The write commands are built from this table's columns and key.
                    _adapter.InsertCommand = _builder.BuildAdapterInsertCommand(table);
                    _adapter.UpdateCommand = _builder.BuildAdapterUpdateCommand(table);
                    _adapter.DeleteCommand = _builder.BuildAdapterDeleteCommand(table);

                    _adapter.InsertCommand.Connection = _connection;
                    _adapter.UpdateCommand.Connection = _connection;
                    _adapter.DeleteCommand.Connection = _connection;
                }
            }

            #endregion
        }
        finally
        {
            if (_connection.State != ConnectionState.Closed) _connection.Close();
        }

        return table;
    }

    /// <summary>
    /// If SelectQuery has not run yet, the new adapter gets only an update command, built from the
    /// changes table.
    /// </summary>
    public override int UpdateQuery(DataTable changes)
    {
        if (_adapter == null)
        {
            _adapter = new SqlDataAdapter();
            _adapter.UpdateCommand = _builder.BuildAdapterUpdateCommand(changes);
            _adapter.UpdateCommand.Connection = _connection;
        }

        try
        {
            if (_connection.State != ConnectionState.Open) _connection.Open();
            // count of added rows
            var countAdd = 0;
            var countUpdate = 0;
            var countDelete = 0;

            // The counts only decide which commands get logged; Unchanged and Detached rows are
            // not counted.
            foreach (var row in changes.Rows)
            {
                var dataRow = (DataRow)row;
                switch (dataRow.RowState)
                {
                    case DataRowState.Added:
                        ++countAdd;
                        break;
                    case DataRowState.Deleted:
                        ++countDelete;
                        break;
                    case DataRowState.Modified:
                        ++countUpdate;
                        break;
                }
            }

            if (countAdd > 0) _logger.Debug("Exec SQL Command: '{cmd}'", _adapter.InsertCommand.CommandText);
            if (countUpdate > 0) _logger.Debug("Exec SQL Command: '{cmd}'", _adapter.UpdateCommand.CommandText);
            if (countDelete > 0) _logger.Debug("Exec SQL Command: '{cmd}'", _adapter.DeleteCommand.CommandText);
            // DbDataAdapter.Update routes each changed row to the command matching its RowState
            // and returns the number of rows it updated.
            return _adapter.Update(changes);
        }
        finally
        {
            if (_connection.State != ConnectionState.Closed) _connection.Close();
        }
    }

    /// <summary>
    /// An empty table name gives 0 without touching the database; the builder fills in the command
    /// text and parameters.
    /// </summary>
    public override int CountRows(TableAccessDefinition access)
    {
        if (access.DataSource.TableName == "") return 0;
        try
        {
            if (_connection.State != ConnectionState.Open) _connection.Open();
            using var cmd = _connection.CreateCommand();
            _builder.BuildCountCommand(cmd, access);
            _logger.Debug("Exec SQL Command: '{cmd}'", cmd.CommandText);
            // The cast requires the scalar to be a boxed int, as COUNT(*) returns.
            return (int)cmd.ExecuteScalar();
        }
        finally
        {
            if (_connection.State != ConnectionState.Closed) _connection.Close();
        }
    }

    /// <summary>
    /// COLUMNPROPERTY returns 1 for an identity column, 0 for others and NULL when the table or
    /// column is not found, which is read here as false.
    /// </summary>
    private bool IsColumnAutoIncrement(string tableName, string columnName)
    {
        using var cmd = new SqlCommand(
            "SELECT columnproperty(object_id(@tableName), @columnName, 'IsIdentity')",
            _connection
        );
        cmd.Parameters.AddWithValue("@tableName", tableName);
        cmd.Parameters.AddWithValue("@columnName", columnName);
        try
        {
            // Opens only when closed and closes in the finally block, so a caller's open
            // connection is closed too when this method returns.
            if (_connection.State == ConnectionState.Closed) _connection.Open();
            var res = cmd.ExecuteScalar();
            var isIdentity = res is null or DBNull ? 0 : (int)res;
            return isIdentity == 1;
        }
        finally
        {
            if (_connection.State == ConnectionState.Open) _connection.Close();
        }
    }

    private static string QuoteName(string name)
    {
        // Doubles each closing bracket as T-SQL QUOTENAME does: "a]b" becomes "[a]]b]".
        return "[" + name.Replace("]", "]]") + "]";
    }

    /// <summary>
    /// Matching is case-sensitive. All date and time types, including time and datetimeoffset, map
    /// to DateTime, and unlisted types such as numeric or smallmoney throw.
    /// </summary>
    private static Type SqlTypeToSystemType(string type)
    {
        return type switch
        {
            //Numeric
            "bigint" => typeof(long),
            //Binary
            "binary" or "image" or "timestamp" or "varbinary" => typeof(byte[]),
            "bit" => typeof(bool),
            //String
            "nchar" or "ntext" or "xml" or "varchar" or "text" or "char" or "nvarchar" => typeof(string),
            "datetime2" or "time" or "date" or "datetime" or "smalldatetime" or "datetimeoffset" => typeof(DateTime),
            "money" or "decimal" => typeof(decimal),
            "real" => typeof(float),
            "float" => typeof(double),

            "uniqueidentifier" => typeof(Guid),
            "int" => typeof(int),
            "smallint" => typeof(short),
            "tinyint" => typeof(byte),
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
        };
    }

    public void Dispose()
    {
        // The adapter exists only after SelectQuery or UpdateQuery has run, hence the null check.
        _adapter?.Dispose();
        _connection.Dispose();
        GC.SuppressFinalize(this);
    }
}
