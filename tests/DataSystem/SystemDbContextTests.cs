/*
 * Tests SystemDbContext against a SQLite file in a temporary folder that belongs to one test
 * instance. The constructor migrates the database and writes one settings entry, so every test
 * starts on a migrated schema. Each later step opens a fresh context through Db(), which records
 * it so Dispose can release it before deleting the folder. SaveDataSourceAsync is shared setup: it
 * stores a connection, then a data source with two columns and a filter, and several tests build
 * on it. The tests cover migration against the model, connection-string encryption, layout links,
 * host lookup for hardware, triggers, settings, log paging, duplicate names and unknown ids.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using solreVex.Data.System;
using solreVex.Shared;
using solreVex.Shared.Conditions;
using solreVex.Shared.Entities;
using Xunit;

namespace solreVex.Tests.DataSystem;

/// <summary>
/// The system database on a SQLite file, created by Migrate() as the GUI start does and used
/// through SystemDbContext.
/// </summary>
public class SystemDbContextTests : IDisposable
{
    /// <summary>
    /// The "N" format writes the GUID as 32 hex digits without hyphens. xUnit builds a new instance
    /// for each test, so every test gets its own folder and database file.
    /// </summary>
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "ds-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Every context handed out by Db() is kept here so Dispose can release all of them before the
    /// folder is removed.
    /// </summary>
    private readonly List<SystemDbContext> _contexts = [];
    private readonly CancellationToken _ct = CancellationToken.None;

    public SystemDbContextTests()
    {
        Directory.CreateDirectory(_dir);
        // Migration runs once per test instance, on the same file that every later Db() call
        // opens.
        using var db = new SqlLiteSystemDb(ConnectionString("system.db"));
        db.Database.Migrate();
        // The constructor cannot await, so it blocks on the ValueTask through AsTask().Wait()
        // until the global.seed entry is written.
        db.WriteSettingsStringAsync("global.seed", "8d0f6a1c2b3e4f5a6b7c8d9e0f1a2b3c", _ct).AsTask().Wait();
    }

    public void Dispose()
    {
        // The contexts are disposed first, then the folder is deleted recursively together with
        // every database file created in it.
        _contexts.ForEach(c => c.Dispose());
        Directory.Delete(_dir, true);
    }

    /// <summary>
    /// Every database file lives inside the test folder; for example, "system.db" becomes "Data
    /// Source=" followed by the folder path and "system.db".
    /// </summary>
    private string ConnectionString(string file) => "Data Source=" + Path.Combine(_dir, file);

    // A fresh context per step, as every caller builds its own.
    private SystemDbContext Db()
    {
        // The context is not wrapped in using, so the caller can keep using it; Dispose releases
        // it at the end of the test.
        var db = new SqlLiteSystemDb(ConnectionString("system.db"));
        _contexts.Add(db);
        return db;
    }

    /// <summary>
    /// Returns one "type name: sql" string per schema object, sorted by name. It skips EF's
    /// migration history, SQLite's sqlite_sequence table and objects without SQL text, such as
    /// automatic indexes. Two databases therefore compare equal only when their tables, indexes and
    /// other DDL read the same.
    /// </summary>
    private static List<string> Schema(string connectionString)
    {
        using var conn = new SqliteConnection(connectionString);
        conn.Open();
        using var cmd = conn.CreateCommand();
        cmd.CommandText = "SELECT type || ' ' || name || ': ' || sql FROM sqlite_master WHERE sql IS NOT NULL AND name NOT IN ('__EFMigrationsHistory', 'sqlite_sequence') ORDER BY name";
        using var reader = cmd.ExecuteReader();
        var rows = new List<string>();
        while (reader.Read()) rows.Add(reader.GetString(0));
        return rows;
    }

    /// <summary>
    /// The connection is added and saved first because the data source takes its generated Id
    /// through DataConnectionId.
    /// </summary>
    private async Task<DataSource> SaveDataSourceAsync()
    {
        var db = Db();
        var connection = new DataConnection { Name = "Holders", Provider = DataProvider.SqLite, ConnectionString = "Data Source=holders.db" };
        db.Add(connection);
        Assert.True((await db.SaveDataConnectionAsync(connection, _ct)).IsSuccess);

        // The first column keeps the default ColIndex and the second has 2, so ordering by
        // ColIndex yields id, then name.
        var source = new DataSource
        {
            Name = "Staff", TableName = "cardholder", TableSchema = "main", DataConnectionId = connection.Id,
            FilterCondition = new SimpleCondition("dept", SimpleConditionOperator.Equals, "IT"),
            Columns = [new() { EntityName = "cardholder", ColumnName = "id", ColumnTypeName = "System.Int64", IsPrimaryKey = true },
                       new() { EntityName = "cardholder", ColumnName = "name", ColumnTypeName = "System.String", ColIndex = 2 }],
        };
        // Each Save method here gets an entity that was added to the same context beforehand.
        db.Add(source);
        Assert.True((await db.SaveDataSourceAsync(source, _ct)).IsSuccess);
        return source;
    }

    [Fact]
    public void MigrateCreatesTheCurrentModelAndRunsOnce()
    {
        var created = ConnectionString("created.db");
        using (var db = new SqlLiteSystemDb(created))
            db.Database.EnsureCreated();

        var migrated = Schema(ConnectionString("system.db"));
        // Only rows starting with "table " are counted, so indexes do not affect the count of 16.
        Assert.Equal(16, migrated.Count(s => s.StartsWith("table ")));
        Assert.Equal(Schema(created), migrated);

        var again = Db();
        again.Database.Migrate();
        // The history holds exactly one migration, and running Migrate again has not added to it.
        Assert.Single(again.Database.GetAppliedMigrations());
        Assert.Empty(again.Database.GetPendingMigrations());
    }

    [Fact]
    public async Task DataConnectionIsStoredEncryptedAndReadBackDecrypted()
    {
        var source = await SaveDataSourceAsync();
        // GetEntityValueAsync reads the column as stored, so this value differs from the plain
        // connection string given on save.
        var stored = await Db().GetEntityValueAsync<DataConnection, string>(source.DataConnectionId, p => p.ConnectionString, _ct);
        Assert.NotEqual("Data Source=holders.db", stored.Value);
        Assert.Equal("Data Source=holders.db", (await Db().GetDataConnectionAsync("Holders", _ct)).Value!.ConnectionString);

        // A data source loaded and saved again through one context leaves its connection encrypted.
        var db = Db();
        // The load and the save use the same context, db.
        var loaded = (await db.GetDataSourceAsync(source.Id, _ct)).Value!;
        loaded.Name = "Staff 2";
        Assert.True((await db.SaveDataSourceAsync(loaded, _ct)).IsSuccess);
        // After the second save the raw column equals the value from before it. So the connection
        // was neither encrypted again nor written as plain text.
        Assert.Equal(stored.Value, (await Db().GetEntityValueAsync<DataConnection, string>(source.DataConnectionId, p => p.ConnectionString, _ct)).Value);

        // A plain text written by hand is read as it is and stored encrypted from then on.
        await Db().SetEntityValueAsync<DataConnection, string>(source.DataConnectionId, p => p.ConnectionString, "Data Source=other.db", _ct);
        // A value that was not encrypted comes back unchanged through the id lookup.
        Assert.Equal("Data Source=other.db", (await Db().GetDataConnectionAsync(source.DataConnectionId, _ct)).Value!.ConnectionString);
        // Since the hand-written value, only the read on the line above has touched this row, and
        // the raw column is no longer plain text afterwards.
        Assert.NotEqual("Data Source=other.db", (await Db().GetEntityValueAsync<DataConnection, string>(source.DataConnectionId, p => p.ConnectionString, _ct)).Value);
        // The name lookup decrypts the newly stored value to the same text.
        Assert.Equal("Data Source=other.db", (await Db().GetDataConnectionAsync("Holders", _ct)).Value!.ConnectionString);
    }

    [Fact]
    public async Task DataSourceKeepsColumnsAndFilterCondition()
    {
        var saved = await SaveDataSourceAsync();

        var result = await Db().GetDataSourceAsync(saved.Id, _ct);

        Assert.True(result.IsSuccess, result.Message);
        // Ordering by ColIndex (0, then 2) gives id, name.
        Assert.Equal(["id", "name"], result.Value!.Columns.OrderBy(c => c.ColIndex).Select(c => c.ColumnName));
        // PrimaryKeyColumnName comes from the column saved with IsPrimaryKey set.
        Assert.Equal("id", result.Value.PrimaryKeyColumnName);
        // The filter is compared by value with a newly built condition, so it must round-trip with
        // the same column, operator and value.
        Assert.Equal(new SimpleCondition("dept", SimpleConditionOperator.Equals, "IT"), result.Value.FilterCondition);
        // The data source is loaded together with its connection, and the connection string is
        // already decrypted.
        Assert.Equal("Data Source=holders.db", result.Value.DataConnection!.ConnectionString);
    }

    [Fact]
    public async Task LayoutWithEncodeDefinitionIsListedWithEncodings()
    {
        var db = Db();
        var definition = new EncodeDefinition { Name = "Mifare", Definition = "<coding/>" };
        // The definition is saved first so it has an Id when the layout links to it.
        Assert.True((await db.SaveEntityAsync(definition, _ct)).IsSuccess);
        var layout = new PrintLayout { Name = "Badge", Category = "Staff", EncodeDefinitions = [definition] };
        db.Add(layout);
        // Passing true with bytes stores them as the layout data, which GetPrintLayoutDataAsync
        // returns further down.
        Assert.True((await db.SavePrintLayoutAsync(layout, true, [1, 2, 3], _ct)).IsSuccess);
        // Visitor is added with data but without encode definitions, and bypasses
        // SavePrintLayoutAsync.
        db.Add(new PrintLayout { Name = "Visitor", Data = [4] });
        await db.SaveChangesAsync(_ct);

        // HasEncodings is true only for the layout with a linked definition. The expected order
        // puts Visitor, which has no category, ahead of Badge in category Staff.
        Assert.Equal([("Visitor", false), ("Badge", true)], (await Db().GetPrintLayoutListAsync(_ct)).Select(p => (p.Name, p.HasEncodings)));
        var loaded = (await Db().GetPrintLayoutAsync(layout.Id, _ct)).Value!;
        Assert.Equal(["Mifare"], loaded.EncodeDefinitions!.Select(d => d.Name));
        Assert.Equal([1, 2, 3], (await Db().GetPrintLayoutDataAsync(layout.Id, _ct)).Value!);

        // Removing the definition from the layout removes the link on the next save.
        var edit = Db();
        // The layout is loaded by name and attached to the edit context, so clearing its
        // collection is tracked as the removal of the link.
        var tracked = (await edit.GetPrintLayoutAsync("Badge", _ct)).Value!;
        edit.Attach(tracked);
        tracked.EncodeDefinitions!.Clear();
        // This save passes false and no bytes.
        await edit.SavePrintLayoutAsync(tracked, false, null, _ct);
        // The filter "Bad" matches Badge alone, and Single checks that exactly one row comes back.
        Assert.False((await Db().GetPrintLayoutListAsync("Bad", _ct)).Single().HasEncodings);
        Assert.Empty(await Db().GetEncodeDefinitionIdsAsync(layout.Id, _ct));
    }

    [Fact]
    public async Task HardwareIsFoundForHostPattern()
    {
        var db = Db();
        // A Machine of "*" matches every host.
        var any = new HardwareDefinition { Name = "Evolis", Machine = "*", IsDefault = true };
        var local = new HardwareDefinition { Name = "Zebra", Machine = "desk-1" };
        // The nested printer name is set so the test can check that the configuration round-trips.
        any.HardwareConfiguration.Printer.PrinterName = "Primacy";
        foreach (var hardware in new[] { any, local })
        {
            await db.AddAsync(hardware, _ct);
            Assert.True((await db.SaveHardwareDefinitionAsync(hardware, _ct)).IsSuccess);
        }

        // On desk-1 both match, and the host-specific Zebra comes ahead of the wildcard Evolis;
        // desk-2 matches only the wildcard.
        Assert.Equal(["Zebra", "Evolis"], (await Db().GetHardwareListForHostAsync("desk-1", _ct)).Value!);
        Assert.Equal(["Evolis"], (await Db().GetHardwareListForHostAsync("desk-2", _ct)).Value!);
        var found = await Db().GetHardwareDefinitionForHostAsync("Evolis", "desk-2", _ct);
        Assert.Equal("Primacy", found.Value!.HardwareConfiguration.Printer.PrinterName);
        // With a null filter every definition is listed, here in name order.
        Assert.Equal(["Evolis", "Zebra"], (await Db().GetHardwareDefinitionListAsync(null, _ct)).Select(h => h.Name));

        // A disabled definition no longer appears in the host list.
        await Db().SetHardwareDefinitionEnabledStateAsync(local.Id, false, _ct);
        Assert.Equal(["Evolis"], (await Db().GetHardwareListForHostAsync("desk-1", _ct)).Value!);
        // The delete reports one affected row, after which the lookup fails.
        Assert.Equal(1, (await Db().DeleteEntityAsync<HardwareDefinition>(any.Id, _ct)).Value);
        Assert.False((await Db().GetHardwareDefinitionForHostAsync("Evolis", "desk-2", _ct)).IsSuccess);
    }

    [Fact]
    public async Task TriggerIsSavedEditedAndReadWithItsCondition()
    {
        var source = await SaveDataSourceAsync();
        var db = Db();
        // The condition text "[printed] = 0" is turned into FilterCondition, which is checked
        // further down against printed Equals 0.
        var trigger = new PrintTrigger { Name = "Nightly", DataSourceId = source.Id, TriggerCondition = "[printed] = 0", ServiceWorker = "svc" };
        db.Add(trigger);
        Assert.True((await db.SaveEntityAsync(trigger, _ct)).IsSuccess);
        // The second save of the same tracked entity is an update, so the interval of 30 is read
        // back.
        trigger.PollingIntervall = 30;
        Assert.True((await db.SaveEntityAsync(trigger, _ct)).IsSuccess);

        var loaded = (await Db().GetPrintTriggerAsync("Nightly", _ct)).Value!;
        Assert.Equal(30, loaded.PollingIntervall);
        // The conditions are compared through ToString.
        Assert.Equal(new SimpleCondition("printed", SimpleConditionOperator.Equals, 0).ToString(), loaded.FilterCondition!.ToString());
        // ListPrintTriggersAsync filters by ServiceWorker, so "other" finds none.
        Assert.Equal(["Nightly"], (await Db().ListPrintTriggersAsync("svc", _ct)).Select(t => t.Name));
        Assert.Empty(await Db().ListPrintTriggersAsync("other", _ct));
    }

    [Fact]
    public async Task SettingsStringsAndObjects()
    {
        await Db().WriteSettingsStringAsync("ui.theme", "dark", _ct);
        // Writing the same key again replaces "dark", and "light" is read back.
        await Db().WriteSettingsStringAsync("ui.theme", "light", _ct);
        // The object is stored under its own key and read back as WindowSettings with the same
        // field values.
        await Db().WriteSettingsObjectAsync("ui.window", new WindowSettings { UserName = "anna", RoleId = 3 }, _ct);

        Assert.Equal("light", await Db().ReadSettingsStringAsync("ui.theme", _ct));
        var window = await Db().ReadSettingsObjectAsync<WindowSettings>("ui.window", _ct);
        Assert.Equal(("anna", 3), (window!.UserName, window.RoleId));
        // The delete returns the number of removed entries, 1 here.
        Assert.Equal(1, await Db().DeleteSettingsKeyAsync("ui.theme", _ct));
        Assert.False(await Db().SettingsKeyExistsAsync("ui.theme", _ct));
        // A missing key reads as an empty string for strings and as null for objects.
        Assert.Equal("", await Db().ReadSettingsStringAsync("ui.theme", _ct));
        Assert.Null(await Db().ReadSettingsObjectAsync<WindowSettings>("ui.none", _ct));
    }

    /// <summary>
    /// Plain settable properties are used for the object round trip of the settings test.
    /// </summary>
    public class WindowSettings
    {
        public string UserName { get; set; } = "";
        public int RoleId { get; set; }
    }

    [Fact]
    public async Task PrintLogPageIsFilteredByLevel()
    {
        var db = Db();
        // Five entries one minute apart from ten minutes ago. Even i gives Error, so m0, m2 and m4
        // are errors and m1, m3 are information.
        var start = DateTime.UtcNow.AddMinutes(-10);
        for (var i = 0; i < 5; i++)
            db.Add(new PrintLogEntry { TimeStamp = start.AddMinutes(i), JobNo = 7, Level = i % 2 == 0 ? "Error" : "Information", Message = "m" + i });
        await db.SaveChangesAsync(_ct);

        // Page 0 of size 2 with level Error: rows is the total of 3 matching entries, and data
        // holds the newest two, m4 then m2.
        var (data, rows) = await Db().GetPrintLogsAsync(DateTime.UtcNow, 0, 2, "Error", _ct);
        Assert.Equal(3, rows);
        Assert.Equal(["m4", "m2"], data.Select(e => e.Message));
        // Page 1 holds the rest of the errors, only m0.
        Assert.Equal(["m0"], (await Db().GetPrintLogsAsync(DateTime.UtcNow, 1, 2, "Error", _ct)).data.Select(e => e.Message));
        // An empty level does not filter, so all 5 entries count.
        Assert.Equal(5, (await Db().GetPrintLogsAsync(DateTime.UtcNow, 0, 10, "", _ct)).rows);
        // All five entries carry JobNo 7.
        Assert.Equal(5, (await Db().GetJobLogsAsync(7, _ct)).Count);
    }

    [Fact]
    public async Task DuplicateNamesAreRefused()
    {
        var source = await SaveDataSourceAsync();

        var db = Db();
        var connection = new DataConnection { Name = "Holders", ConnectionString = "Data Source=x.db" };
        db.Add(connection);
        // A duplicate connection name throws InvalidOperationException instead of returning an
        // error result.
        await Assert.ThrowsAsync<InvalidOperationException>(() => db.SaveDataConnectionAsync(connection, _ct));
        Assert.True((await Db().SaveEntityAsync(new PrintTrigger { Name = "T", DataSourceId = source.Id }, _ct)).IsSuccess);
        // The first trigger named T is saved and the second with the same name comes back at Error
        // level.
        Assert.Equal(ResultLevel.Error, (await Db().SaveEntityAsync(new PrintTrigger { Name = "T", DataSourceId = source.Id }, _ct)).Level);
        // The copy reuses the name Staff with a different table and is still refused.
        var copy = new DataSource { Name = "Staff", TableName = "other", TableSchema = "main", DataConnectionId = source.DataConnectionId, Columns = [new() { ColumnName = "id", IsPrimaryKey = true }] };
        Assert.Equal(ResultLevel.Error, (await Db().SaveDataSourceAsync(copy, _ct)).Level);
        var layout = new PrintLayout { Name = "Badge" };
        db = Db();
        db.Add(layout);
        await db.SavePrintLayoutAsync(layout, true, [1], _ct);
        // A second layout named Badge is refused, even when saved through another context.
        Assert.Equal(ResultLevel.Error, (await Db().SavePrintLayoutAsync(new PrintLayout { Name = "Badge" }, true, [2], _ct)).Level);
    }

    [Fact]
    public async Task UnknownIdsAreReported()
    {
        // Lookups of missing records return Error, deletes of missing records return Warning, and
        // GetDataConnectionAsync returns a result without a value.
        Assert.Equal(ResultLevel.Error, (await Db().GetDataSourceAsync(404, _ct)).Level);
        Assert.Equal(ResultLevel.Error, (await Db().GetDataSourceAsync("none", _ct)).Level);
        Assert.Equal(ResultLevel.Error, (await Db().GetPrintLayoutAsync(404, _ct)).Level);
        Assert.Equal(ResultLevel.Error, (await Db().GetHardwareDefinitionAsync(404, _ct)).Level);
        Assert.Equal(ResultLevel.Error, (await Db().GetEntityViewModelAsync<EncodeDefinition>(404, _ct)).Level);
        Assert.Equal(ResultLevel.Error, (await Db().GetEncodeDefinitionTextAsync(404, _ct)).Level);
        Assert.Equal(ResultLevel.Warning, (await Db().DeleteEntityAsync<HardwareDefinition>(404, _ct)).Level);
        Assert.Equal(ResultLevel.Warning, (await Db().DeletePrintLayoutAsync("none", _ct)).Level);
        Assert.False((await Db().GetDataConnectionAsync(404, _ct)).HasValue);
    }
}
