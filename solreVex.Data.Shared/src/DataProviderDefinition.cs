using System.Collections.Generic;
using solreVex.Shared.Models;

namespace solreVex.Data.Shared;

/// <summary>
/// Describes what one database provider supports and which settings the user may change.
/// </summary>
public abstract class DataProviderDefinition
{
    // instance fields
    protected readonly DataConnection Connection;

    public abstract bool TestConnection(string connectionString);

    public abstract List<ColumnDefinition> GetColumns(string tableName, string schemaName);

    public abstract List<string> GetObjects(string schemaName);

    public abstract List<string> GetSchemas();

    /// <summary>
    /// Empty strings mean the provider proposes no default.
    /// </summary>
    public string DefaultSchema { get; protected set; } = "";
    public string DefaultTable { get; protected set; } = "";
    public string DefaultPrimaryKey { get; protected set; } = "";
    public string[] ReadOnlyColumns { get; protected set; } = [];

    /// <summary>
    /// The connection is stored as given, without a null check.
    /// </summary>
    protected DataProviderDefinition(string name, DataConnection connection)
    {
        Connection = connection;
        Name = name;
    }

    /// <summary>
    ///     Returns whether table schema is locked and cannot be changed by the user.
    /// </summary>
    public bool LockedSchema { get; protected set; }

    /// <summary>
    ///     Returns whether table name is locked and cannot be changed by the user.
    /// </summary>
    public bool LockedTable { get; protected set; }

    /// <summary>
    ///     Returns whether primary key is locked and cannot be changed by the user.
    /// </summary>
    public bool LockedPrimaryKey { get; protected set; }

    /// <summary>
    ///     Returns whether this database provider is file-based, which essentially means there are no servers to choose.
    /// </summary>
    public bool IsFileBased { get; protected set; }

    /// <summary>
    ///     Returns whether this database provider supports custom queries.
    /// </summary>
    public bool SupportsCustomQueries { get; protected set; }

    /// <summary>
    ///     Returns the name of this data provider.
    /// </summary>
    public string Name { get; }
}
