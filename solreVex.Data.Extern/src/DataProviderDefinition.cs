using solreVex.Shared.Entities;

namespace solreVex.Data.Extern;

/// <summary>
/// Contract for available Data Providers metadata, including default schema or name of the primary
/// key column.
/// </summary>
public abstract class DataProviderDefinition(string? name, string connectionString)
{
    /// <summary>Connection String used in the class constructor</summary>
    protected readonly string ConnectionString = connectionString;

    /// <summary>
    /// Whether the schema name is configured as default at build time. If it is locked, a textbox
    /// will be shown with the schema name to indicate it is not editable.
    /// </summary>
    public bool LockedSchema { get; protected set; }
    /// <summary>
    /// These lock flags work like LockedSchema for the table and primary key, and go with
    /// DefaultTable and DefaultPrimaryKey.
    /// </summary>
    public bool LockedTable { get; protected set; }
    public bool LockedPrimaryKey { get; protected set; }
    /// <summary>
    /// Indicates this data provider is read only.
    /// </summary>
    public bool IsReadOnlySource { get; protected set; }

    /// <summary>
    /// Indicates whether the data provider is file-based, e.g. SQLite. This is used to determine which
    /// fields to query for and enable "create" functionality if needed.
    /// </summary>
    public bool IsFileBased { get; protected set; }

    /// <summary>
    /// Set by concrete providers to show whether a query text may be used as the data source.
    /// </summary>
    public bool SupportsCustomQueries { get; protected set; }

    /// <summary>Default database schema name, e.g. "public" or "dbo"</summary>
    public string DefaultSchema { get; protected set; } = "";
    /// <summary>
    /// Table name to use by default. This is used if <see cref="LockedTable"/> is true.
    /// </summary>
    public string DefaultTable { get; protected set; } = "";
    /// <summary>
    /// Default primary key column name. Used if <see cref="LockedPrimaryKey"/> is true.
    /// </summary>
    public string DefaultPrimaryKey { get; protected set; } = "";
    /// <summary>
    /// Column names that are readonly, e.g. <c>timestamp</c> column or primary key that must not be editable.
    /// </summary>
    public string[] ReadOnlyColumns { get; protected set; } = Array.Empty<string>();

    /// <summary>
    /// Can be null, because the constructor takes a nullable name.
    /// </summary>
    public string? Name { get; } = name;

    /// <summary>
    /// Retrieves the column definitions for the specified table and schema from the database.
    /// </summary>
    /// <param name="tableName">The name of the table for which to retrieve column information. Cannot be null.</param>
    /// <param name="schemaName">The name of the schema containing the table. If null, a default schema may be used.</param>
    /// <param name="ct">A cancellation token that can be used to cancel the asynchronous operation.</param>
    /// <returns>A list of column definitions representing the structure of the specified table. The list is empty if the
    /// table has no columns.</returns>
    public abstract Task<List<ColumnDefinition>> GetColumnsAsync(
        string tableName,
        string schemaName,
        CancellationToken ct = default);

    /// <summary>
    /// Retrieves an asynchronous list of object names available in the specified schema.
    /// </summary>
    /// <param name="schemaName">The name of the schema for which to retrieve object names. Cannot be null.</param>
    /// <param name="ct">A cancellation token that can be used to cancel the asynchronous operation.</param>
    /// <returns>A list of object names found in the specified schema. The list will be empty if the schema contains no
    /// objects.</returns>
    public abstract Task<List<string>> GetObjectsAsync(
        string schemaName,
        CancellationToken ct = default);

    /// <summary>
    /// Retrieves an asynchronous list of database schema names.
    /// </summary>
    /// <param name="ct">A cancellation token that can be used to cancel the asynchronous operation.</param>
    /// <returns>A list containing the names of all schemas found in the database.</returns>
    public abstract Task<List<string>> GetSchemasAsync(CancellationToken ct = default);
}
