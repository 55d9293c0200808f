/*
 * Reads and updates carrier records through a SQL Server connection. The constructor requires
 * every mandatory column to be present in the data source and forces it to be used. Each public
 * data method first makes sure a version-specific AeosCommandBuilder is in place, then hands off
 * to the base provider. The database version is taken from a bracketed tag in the data source name
 * or else queried, and it is cached per name for the whole process.
 */
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using solreVex.Shared.Models;
using Microsoft.Data.SqlClient;
using solreVex.Shared.Entities;

namespace solreVex.Data.Extern.AeosSqlServer;

internal partial class AeosDataProvider : DataProviderBase
{
    /// <summary>
    /// The constructor checks these, the column selector always keeps them, and the provider
    /// definition marks them read-only.
    /// </summary>
    internal static string[] RequiredColumns { get; } =
        ["objectid", "personnelnr", "ctype", "personnelnr", "identification", "licencenumber"];

    /// <summary>
    /// Static, so all instances share it, keyed by data source name. Two concurrent misses may both
    /// look up the version, and the last write wins.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> DatabaseVersionCache = new();

    public AeosDataProvider(DataSource dataSource) : base(dataSource)
    {
        foreach (var columnName in RequiredColumns)
        {
            var column = DataSource.Columns.FirstOrDefault(c => c.ColumnName == columnName);
            if (column == null)
            {
                throw new InvalidOperationException($"The mandatory column '{columnName}' was not found in the DataSource '{DataSource.Name}'.");
            }

            // Clears Ignore so these columns are always selected, even if they were configured as
            // ignored.
            column.Ignore = false;
        }
    }

    private static async Task<string> GetDatabaseVersionAsync(DataSource dataSource, CancellationToken ct)
    {
        if (DatabaseVersionCache.TryGetValue(dataSource.Name, out var cachedVersion))
        {
            return cachedVersion!;
        }
        var regex = CustomAeosVersionRegex();
        string version;
        // A name containing text followed by four digits, a dot and one digit in square brackets
        // supplies the version from the name, with no database query.
        var match = regex.Match(dataSource.Name);
        if (match.Success)
        {
            version = match.Groups[1].Value;
        }
        else
        {
            version = await AeosUtils.GetDbVersionAsync(dataSource.DataConnection, ct);
        }
        DatabaseVersionCache[dataSource.Name] = version;
        return version;
    }

    private async Task BuildQueryBuilderAsync(CancellationToken ct)
    {
        // The builder is created once per instance, on the first data call.
        if (QueryBuilder is AeosCommandBuilder)
            return;
        
        var databaseVersion = await GetDatabaseVersionAsync(DataSource, ct);
        QueryBuilder = new AeosCommandBuilder(DataSource, databaseVersion);
    }

    protected override DbConnection CreateConnection()
    {
        // The same Timeout is used for both the connect timeout and the command timeout.
        var csb = new SqlConnectionStringBuilder
        {
            ConnectionString = Connection.ConnectionString,
            ConnectTimeout = Timeout,
            CommandTimeout = Timeout
        };
        return new SqlConnection(csb.ToString());
    }

    public override async Task<long> GetRowCountAsync(TableAccessDefinition access, CancellationToken ct)
    {
        await BuildQueryBuilderAsync(ct);
        return await base.GetRowCountAsync(access, ct);
    }

    public override async Task<IReadOnlyList<PrimaryKey>> GetKeyValuesAsync(TableAccessDefinition access, CancellationToken ct)
    {
        await BuildQueryBuilderAsync(ct);
        return await base.GetKeyValuesAsync(access, ct);
    }

    public override async Task<DataTable> GetPrintDataAsync(PrimaryKey primaryKey, CancellationToken ct)
    {
        await BuildQueryBuilderAsync(ct);
        return await base.GetPrintDataAsync(primaryKey, ct);
    }

    public override async Task<DataTable> GetViewDataAsync(TableAccessDefinition access, CancellationToken ct)
    {
        await BuildQueryBuilderAsync(ct);
        return await base.GetViewDataAsync(access, ct);
    }

    public override async Task<int> UpdateDataAsync(DataTable changes, CancellationToken ct)
    {
        await BuildQueryBuilderAsync(ct);
        return await base.UpdateDataAsync(changes, ct);
    }

    private static System.Text.RegularExpressions.Regex CustomAeosVersionRegex() => new(@".+\[(\d{4}\.\d)\]");
}
