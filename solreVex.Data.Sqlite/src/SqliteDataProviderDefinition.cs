using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;
using solreVex.Data.Shared;
using solreVex.Shared.Models;

namespace solreVex.Data.Sqlite;

/// <summary>
/// sqlite provider definition
/// </summary>
public class SqliteDataProviderDefinition : DataProviderDefinition
{
    /// <inheritdoc/>
    public override bool TestConnection(string connectionString)
    {
        try
        {
            var builder = new SqliteConnectionStringBuilder(connectionString);
            if (builder.Mode == SqliteOpenMode.ReadWriteCreate)
            {
                builder.Mode = SqliteOpenMode.ReadWrite;
            }
            using var connection = new SqliteConnection(builder.ToString());
            // Open throws on a bad path or string, and a missing file is not created; such a failure
            // is reported as false.
            connection.Open();
            return true;
        }
        catch (Exception ex) when (ex is SqliteException || ex is ArgumentException)
        {
            return false;
        }
    }
    /// <inheritdoc/>
    public override List<ColumnDefinition> GetColumns(string tableName, string? schemaName)
    {
        var columns = new List<ColumnDefinition>();
        var connectionString = Connection.ConnectionString;
        using var connection = new SqliteConnection(connectionString);
        using var cmd = _cmdBuilder.BuildGetColumnsCommand(connection, tableName);
        // open connection and get schema
        connection.Open();
        // execute the query
        var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            // get the associated value
            var columnName = reader.IsDBNull("name") ? null : reader.GetString("name");
            var typeName = reader.IsDBNull("type") ? null : reader.GetString("type");
            // SQLite reports notnull and pk as integers; notnull is compared with 1.
            var notnull = reader.GetInt32("notnull") == 1;
            // pk holds the column's place in the primary key, so any value above zero marks a key
            // column.
            var isPrimaryKey = reader.GetInt32("pk") > 0;
            if (string.IsNullOrEmpty(columnName))
            {
                throw new InvalidOperationException($"The sqlite database did not return a column name for the object '{tableName}'");
            }
            // Columns declared with no type come back empty and stop the whole read instead of
            // being skipped.
            if (string.IsNullOrEmpty(typeName))
            {
                throw new InvalidOperationException($"The sqlite database did not return a column type for the object '{tableName}'");
            }
            // add the column to the list
            var column = new ColumnDefinition
            {
                ColumnName = columnName,
                ColumnTypeName = GetLocalType(typeName).FullName,
                IsPrimaryKey = isPrimaryKey,
                IsRequired = notnull,
                EntityName = tableName
            };
            columns.Add(column);
        }
        return columns;

    }
    /// <inheritdoc/>
    public override List<string> GetObjects(string? schemaName)
    {
        var objects = new List<string>();
        var connectionString = Connection.ConnectionString;
        using var connection = new SqliteConnection(connectionString);
        using var cmd = _cmdBuilder.BuildGetObjectsCommand(connection);
        // open connection and get schema
        connection.Open();
        // execute the query
        var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            // get the associated value
            if (!reader.IsDBNull(0))
            {
                // Null names are skipped rather than added, so the list holds only real strings.
                objects.Add(reader.GetString(0));
            }
        }
        return objects;
    }
    /// <inheritdoc/>
    public override List<string> GetSchemas()
    {
        // SQLite exposes a single main schema here, so schemaName is ignored in the lookups above.
        return ["main"];
    }
    /// <summary>
    /// get local application type
    /// </summary>
    /// <param name="dbType"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    private static Type GetLocalType(string dbType)
    {
        // Matching ignores case; exact names are tried first, then SQLite's type affinity rules.
        var upper = dbType.ToUpperInvariant();
        return upper switch
        {
            "TEXT" => typeof(string),
            "INTEGER" => typeof(long),
            "REAL" => typeof(double),
            "BLOB" => typeof(byte[]),
            "BOOLEAN" => typeof(bool),
            "DATE" => typeof(DateTime),
            "TIME" => typeof(TimeSpan),
            "DATETIME" => typeof(DateTime),
            _ when upper.Contains("INT") => typeof(long),
            _ when upper.Contains("CHAR") || upper.Contains("CLOB") || upper.Contains("TEXT") => typeof(string),
            _ when upper.Contains("BLOB") => typeof(byte[]),
            _ when upper.Contains("REAL") || upper.Contains("FLOA") || upper.Contains("DOUB") => typeof(double),
            _ when upper.StartsWith("NUMERIC") || upper.StartsWith("DECIMAL") => typeof(decimal),
            _ => throw new ArgumentOutOfRangeException(nameof(dbType), dbType, null)
        };
    }
    /// <summary>
    /// command builder wrapper
    /// </summary>
    private readonly SqliteCommandBuilder _cmdBuilder = new();
    /// <summary>
    /// default constructor
    /// </summary>
    /// <param name="connection"></param>
    /// <exception cref="InvalidOperationException"></exception>
    public SqliteDataProviderDefinition(DataConnection connection) : base("sqlite", connection)
    {
        // This rejects a connection meant for another provider before any SQLite call is made.
        if (connection.Provider != DataProvider.Sqlite)
        {
            throw new InvalidOperationException("Invalid data provider.");
        }
        this.DefaultSchema = "main";
        // The schema is fixed to main because SQLite has no user-chosen schemas.
        this.LockedSchema = true;
        this.IsFileBased = true;
        this.SupportsCustomQueries = true;
    }
}
