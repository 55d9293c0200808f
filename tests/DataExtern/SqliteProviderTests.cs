/*
 * Each test gets a fresh temporary folder holding a SQLite file with five card holders, a view and
 * a CHECK constraint. The constructor creates it and Dispose deletes it, and xUnit builds a new
 * instance per test, so tests never share data. DataSourceAsync describes the table and fills its
 * columns from the provider definition. The tests then build providers through ProductionDataUtils
 * and check listing, counting, filtering, paging, text search, printing by key, transactional
 * updates and connection failures.
 */
using System.Data;
using Microsoft.Data.Sqlite;
using solreVex.Data.Extern;
using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Shared.Utils;
using Xunit;

namespace solreVex.Tests.DataExtern;

/// <summary>
/// The SQLite provider on a small card-holder file, through ProductionDataUtils as the services
/// and the GUI build it.
/// </summary>
public class SqliteProviderTests : IDisposable
{
    /// <summary>
    /// A GUID-named folder per instance keeps repeated or parallel runs from sharing a database
    /// file.
    /// </summary>
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "dx-" + Guid.NewGuid().ToString("N"));
    private readonly string _connectionString;

    public SqliteProviderTests()
    {
        Directory.CreateDirectory(_dir);
        _connectionString = "Data Source=" + Path.Combine(_dir, "holders.db");
        using var conn = new SqliteConnection(_connectionString);
        conn.Open();
        using var cmd = conn.CreateCommand();
        // IT holds ids 1, 3 and 4; the CHECK on dept lets a later test force an update to fail
        // with 'XX', and the view gives the schema a second object.
        cmd.CommandText = """
            CREATE TABLE cardholder (id INTEGER NOT NULL PRIMARY KEY, name TEXT NOT NULL, dept TEXT CHECK (dept <> 'XX'));
            CREATE VIEW it_staff AS SELECT id, name FROM cardholder WHERE dept = 'IT';
            INSERT INTO cardholder VALUES (1, 'Alice', 'IT'), (2, 'Bob', 'HR'), (3, 'Carol', 'IT'), (4, 'Dave', 'IT'), (5, 'Eve', 'HR');
            """;
        cmd.ExecuteNonQuery();
    }

    public void Dispose() => Directory.Delete(_dir, true);

    private async Task<DataSource> DataSourceAsync(string? connectionString = null)
    {
        var dataSource = new DataSource
        {
            Name = "Holders", TableName = "cardholder", TableSchema = "main",
            DataConnection = new DataConnection { Provider = DataProvider.SqLite, ConnectionString = connectionString ?? _connectionString },
        };
        // Columns come from the provider's own definition, so the data source matches what the
        // provider reports for the table.
        dataSource.Columns = await ProductionDataUtils.GetDataProviderDefinition(dataSource).GetColumnsAsync("cardholder", "main");
        // Each column's ColIndex is its position in the list, stored as a byte.
        for (var i = 0; i < dataSource.Columns.Count; i++) dataSource.Columns[i].ColIndex = (byte)i;
        return dataSource;
    }

    [Fact]
    public async Task DefinitionListsSchemasObjectsAndColumns()
    {
        var definition = ProductionDataUtils.GetDataProviderDefinition(await DataSourceAsync());

        Assert.Equal(["main"], await definition.GetSchemasAsync());
        // Sorted before comparing, so the order in which objects are listed does not matter.
        Assert.Equal(["cardholder", "it_staff"], (await definition.GetObjectsAsync("main")).OrderBy(n => n));
        var columns = await definition.GetColumnsAsync("cardholder", "main");
        // id INTEGER PRIMARY KEY maps to System.Int64 and is required; name is required through
        // NOT NULL; dept, with only a CHECK, is optional.
        Assert.Equal(["id:System.Int64:True:True", "name:System.String:False:True", "dept:System.String:False:False"],
            columns.Select(c => $"{c.ColumnName}:{c.ColumnTypeName}:{c.IsPrimaryKey}:{c.IsRequired}"));
    }

    [Fact]
    public async Task ProviderCountsFiltersPagesAndPrintsRows()
    {
        var dataSource = await DataSourceAsync();
        var provider = ProductionDataUtils.BuildDataProvider(dataSource);

        Assert.Equal(5, await provider.GetRowCountAsync(new TableAccessDefinition(dataSource, false), default));

        var it = new TableAccessDefinition(dataSource, false);
        it.AddFilterCondition(SimpleCondition.Equals("dept", "IT"));
        Assert.Equal(3, await provider.GetRowCountAsync(it, default));
        // The IT filter gives key values 1, 3 and 4, the ids of Alice, Carol and Dave.
        Assert.Equal([1L, 3L, 4L], (await provider.GetKeyValuesAsync(it, default)).Select(k => k.Value));

        var page = new TableAccessDefinition(dataSource, false) { Take = 2, Skip = 1 };
        page.OrderConditions["name"] = SortOrder.Descending;
        var rows = await provider.GetViewDataAsync(page, default);
        // Names descending are Eve, Dave, Carol, Bob, Alice; skipping 1 and taking 2 leaves Dave
        // and Carol.
        Assert.Equal(["Dave", "Carol"], rows.Rows.Cast<DataRow>().Select(r => r["name"]));
        Assert.Equal("id", Assert.Single(rows.PrimaryKey).ColumnName);

        var text = new TableAccessDefinition(dataSource, false) { Take = 10 };
        text.FilterByText("ve");
        // Of the five names only Dave and Eve contain 've'.
        Assert.Equal(["Dave", "Eve"], (await provider.GetViewDataAsync(text, default)).Rows.Cast<DataRow>().Select(r => r["name"]));

        var print = await provider.GetPrintDataAsync(new PrimaryKey("id", 2L), default);
        Assert.Equal([2L, "Bob", "HR"], Assert.Single(print.Rows.Cast<DataRow>()).ItemArray);
        // A key with no row gives an empty table, not an error.
        Assert.Empty((await provider.GetPrintDataAsync(new PrimaryKey("id", 99L), default)).Rows);

        // Skip without Take returns the rest; a query with its own WHERE is wrapped before filtering
        Assert.Equal(2, (await provider.GetViewDataAsync(new TableAccessDefinition(dataSource, false) { Take = 0, Skip = 3 }, default)).Rows.Count);
        dataSource.QueryText = "SELECT id, name, dept FROM cardholder WHERE dept = 'IT'";
        print = await ProductionDataUtils.BuildDataProvider(dataSource).GetPrintDataAsync(new PrimaryKey("id", 3L), default);
        Assert.Equal([3L, "Carol", "IT"], Assert.Single(print.Rows.Cast<DataRow>()).ItemArray);
    }

    [Fact]
    public async Task UpdateDataWritesInsertUpdateDeleteInOneTransaction()
    {
        var dataSource = await DataSourceAsync();
        var provider = ProductionDataUtils.BuildDataProvider(dataSource);
        var all = new TableAccessDefinition(dataSource, false) { Take = 100 };

        var table = await provider.GetViewDataAsync(all, default);
        // Find by id works because the returned table carries id as its primary key, as checked in
        // the previous test.
        table.Rows.Find(2L)!["dept"] = "IT";
        table.Rows.Find(5L)!.Delete();
        table.Rows.Add(6L, "Frank", "HR");
        // Three changed rows are written: one updated, one deleted and one added.
        Assert.Equal(3, await provider.UpdateDataAsync(table, default));

        var after = await provider.GetViewDataAsync(all, default);
        // Row 5 is gone, Bob is now IT and Frank is added.
        Assert.Equal(["1 Alice IT", "2 Bob IT", "3 Carol IT", "4 Dave IT", "6 Frank HR"],
            after.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));

        // The insert succeeds, the update breaks the CHECK: nothing of the batch stays.
        after.Rows.Add(7L, "Grace", "HR");
        after.Rows.Find(1L)!["dept"] = "XX";
        await Assert.ThrowsAsync<SqliteException>(() => provider.UpdateDataAsync(after, default));
        // The count stays 5, so the Grace insert was rolled back with the failed update.
        Assert.Equal(5, await provider.GetRowCountAsync(all, default));
    }

    [Fact]
    public async Task BadConnectionFails()
    {
        var missing = "Data Source=" + Path.Combine(_dir, "missing.db");
        var dataSource = await DataSourceAsync();
        dataSource.DataConnection!.ConnectionString = missing;

        await Assert.ThrowsAsync<SqliteException>(() => ProductionDataUtils.BuildDataProvider(dataSource).GetRowCountAsync(new TableAccessDefinition(dataSource, false), default));
        // Mode=ReadWrite stops Microsoft.Data.Sqlite from creating the missing file, so opening it
        // fails.
        await Assert.ThrowsAsync<SqliteException>(() => DataProviderBase.TestConnectionAsync(new SqliteConnection(missing + ";Mode=ReadWrite")));
        Assert.True(await DataProviderBase.TestConnectionAsync(new SqliteConnection(_connectionString)) >= 0);
    }
}
