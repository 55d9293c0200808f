using solreVex.Shared.Conditions;
using solreVex.Shared.Models;
using Serilog;

namespace solreVex.Data.Shared;

/// <summary>
/// Context base class to access and update data inside an Microsoft SQL Server database.
/// </summary>
public abstract class ProductionDbContext : IDisposable
{
    /// <summary>
    /// Subclasses read table, column and connection details through this definition.
    /// </summary>
    protected readonly DataSource DataSource;
    protected DataConnection Connection => DataSource.DataConnection;

    protected readonly ILogger Logger;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="dataSource">The DataSource definition.</param>
    /// <param name="logger">The logger instance.</param>
    protected ProductionDbContext(DataSource dataSource, ILogger logger)
    {
        // Fails at construction so Connection never yields null later.
        ArgumentNullException.ThrowIfNull(dataSource.DataConnection);
        DataSource = dataSource;
        Logger = logger;
    }

    /// <summary>
    /// Reads and returns all primary key values that match the WHERE clause (access definition).
    /// </summary>
    /// <param name="access">Access definition</param>
    /// <param name="sqlWhereStatement">raw sql condition statement</param>
    /// <returns>key value</returns>
    public abstract IReadOnlyList<PrimaryKey> GetKeyValues(TableAccessDefinition access, string sqlWhereStatement = "");

    /// <summary>
    /// Reads and returns all primary key values that match the WHERE clause (access definition).
    /// </summary>
    /// <param name="access">Access definition</param>
    /// <param name="ct">The cancellation token.</param>
    /// <param name="sqlWhereStatement">raw sql condition statement</param>
    /// <returns>key value</returns>
    public abstract Task<IReadOnlyList<PrimaryKey>> GetKeyValuesAsync(TableAccessDefinition access, CancellationToken ct, string sqlWhereStatement = "");

    /// <summary>
    /// Reads and returns the row count.
    /// </summary>
    /// <param name="access">Access definition</param>
    /// <returns>row count</returns>
    public abstract int GetRowCount(TableAccessDefinition access);

    /// <summary>
    /// Reads and returns the row count.
    /// </summary>
    /// <param name="access">Access definition</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns>row count</returns>
    public abstract Task<int> GetRowCountAsync(TableAccessDefinition access, CancellationToken ct);

    /// <summary>
    /// Returns the data row that contains the specified primary key entry, or an empty DataTable, if
    /// no entry matches the primary key.
    /// </summary>
    /// <param name="primaryKey">The primary key.</param>
    /// <returns>The data table.</returns>
    public virtual System.Data.DataTable GetPrintData(PrimaryKey primaryKey)
    {
        // The key lookup needs a table name; without one it throws before any query.
        ArgumentException.ThrowIfNullOrEmpty(DataSource.TableName);

        // Read the requested DataSource row.
        var access = new TableAccessDefinition(DataSource, true)
        {
             Take = 1, Skip = 0, FilterCondition = SimpleCondition.Equals(primaryKey.Name, primaryKey.Value)
        };
        // Take = 1 returns at most one row, and with no ORDER BY SetLimits sorts by the first
        // column.
        return GetViewData(access);
    }

    /// <summary>
    /// Returns the data row that contains the specified primary key entry, or an empty DataTable, if
    /// no entry matches the primary key.
    /// </summary>
    /// <param name="primaryKey">The primary key.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns>The data table.</returns>
    public virtual Task<System.Data.DataTable> GetPrintDataAsync(PrimaryKey primaryKey, CancellationToken ct)
    {
        ArgumentException.ThrowIfNullOrEmpty(DataSource.TableName);

        // Read the requested DataSource row.
        var access = new TableAccessDefinition(DataSource, true)
        {
             Take = 1, Skip = 0, FilterCondition = SimpleCondition.Equals(primaryKey.Name, primaryKey.Value)
        };    
        // Same single-row key lookup as GetPrintData, with cancellation.
        return GetViewDataAsync(access, ct);
    }

    /// <summary>
    /// Reads and returns the data from the database (Helper method).
    /// </summary>
    /// <param name="access">The table access definition.</param>
    /// <returns>The DataTable filled with the queried data.</returns>
    public abstract System.Data.DataTable GetViewData(TableAccessDefinition access);

    /// <summary>
    /// Reads and returns the data from the database (Helper method).
    /// </summary>
    /// <param name="access">The table access definition.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns>The DataTable filled with the queried data.</returns>
    public abstract Task<System.Data.DataTable> GetViewDataAsync(TableAccessDefinition access, CancellationToken ct);

    /// <summary>
    /// Updates the database according to the changes in the DataTable.
    /// </summary>
    /// <param name="changes">The DataTable.</param>
    /// <exception cref="InvalidOperationException">Unable to update.</exception>
    public abstract int UpdateData(System.Data.DataTable changes);

    /// <summary>
    /// Updates the database according to the changes in the DataTable.
    /// </summary>
    /// <param name="changes">The DataTable.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <exception cref="InvalidOperationException">Unable to update.</exception>
    public abstract Task<int> UpdateDataAsync(System.Data.DataTable changes, CancellationToken ct);

    public abstract void Dispose();
}
