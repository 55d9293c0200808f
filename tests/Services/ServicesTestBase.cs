/*
 * Gives every service test its own temp folder as working directory, holding a settings file, a
 * migrated SQLite system database and a separate holders.db with three card-holder rows. Tests
 * call SetUpPrintingAsync to add the data connection, the "Staff" data source, three hardware
 * definitions and the saved "Badge" layout. Small helpers run raw SQL on holders.db, build print
 * jobs and read a job's log. Dispose restores the previous working directory and removes the
 * folder.
 */
using System.Data;
using FastReport;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using solreVex.Data.System;
using solreVex.Services.Layouts;
using solreVex.Services.Print;
using solreVex.Services.Settings;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Shared.Settings;
using Xunit;

namespace solreVex.Tests.Services;

/// <summary>
/// A temp folder as working directory with appsettings.json, the SQLite system database created by
/// Migrate() and SQLite card-holder data: the setup the programs start from (behind the licence check).
/// </summary>
public abstract class ServicesTestBase : IDisposable
{
    /// <summary>
    /// A new GUID per instance keeps parallel or repeated runs from sharing files.
    /// </summary>
    protected readonly string Dir = Path.Combine(Path.GetTempPath(), "svc-" + Guid.NewGuid().ToString("N"));
    protected readonly CancellationToken Ct = CancellationToken.None;
    /// <summary>
    /// Captured before the constructor changes directory, so Dispose can put it back.
    /// </summary>
    private readonly string _cwd = Directory.GetCurrentDirectory();

    protected ServicesTestBase()
    {
        Directory.CreateDirectory(Dir);
        File.WriteAllText(Path.Combine(Dir, "appsettings.json"),
            "{\"LogLevel\":\"Info\",\"Connections\":{\"Default\":{\"Provider\":\"SqLite\",\"ConnectionString\":\"Data Source=system.db\"}}}");
        // The settings file names system.db as a relative path, and AppSettings.Init reads from
        // the working directory. The directory must therefore change before Init and before the
        // migration creates the database.
        Directory.SetCurrentDirectory(Dir);
        AppSettings.Init(false);
        using (var db = SystemDbContextFactory.Build())
            db.Database.Migrate();
        // Only name and dept are filled; printed, printer and error start null so the print tests
        // can see the write-back.
        Sql("CREATE TABLE cardholder (id INTEGER PRIMARY KEY, name TEXT, dept TEXT, printed TEXT, printer TEXT, error TEXT);"
            + "INSERT INTO cardholder (id, name, dept) VALUES (1, 'Alice', 'IT'), (2, 'Bob', 'HR'), (3, 'Carol', 'IT');");
    }

    public void Dispose()
    {
        // The working directory is restored first, so the process no longer sits inside the folder
        // being deleted.
        Directory.SetCurrentDirectory(_cwd);
        Directory.Delete(Dir, true);
    }

    /// <summary>Runs SQL on holders.db; values are bound as $0, $1, ….</summary>
    protected DataRow Sql(string sql, params object[] values)
    {
        using var conn = new SqliteConnection("Data Source=" + Path.Combine(Dir, "holders.db"));
        conn.Open();
        using var cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        for (var i = 0; i < values.Length; i++)
            cmd.Parameters.AddWithValue("$" + i, values[i]);
        var table = new DataTable();
        using (var reader = cmd.ExecuteReader())
            table.Load(reader);
        // Statements that return no result set leave an empty table, and a SELECT with no match
        // gives an empty table too. In both cases a new blank row is returned instead of null, so
        // Row(99) yields DBNull fields.
        return table.Rows.Count > 0 ? table.Rows[0] : table.NewRow();
    }

    protected DataRow Row(long id) => Sql("SELECT * FROM cardholder WHERE id = $0", id);

    protected static SystemDbContext Db() => SystemDbContextFactory.Build();

    private static ColumnDefinition Column(string name, ColumnFunction function = ColumnFunction.None) =>
        new() { EntityName = "cardholder", ColumnName = name, ColumnTypeName = "System.String", Function = function };

    /// <summary>Data source "Staff" on the card-holder table, export/printer/bitmap hardware and layout "Badge".</summary>
    protected async Task<(DataSource Source, int LayoutId)> SetUpPrintingAsync()
    {
        await SettingsService.InitSettingsAsync(Ct);
        using var db = Db();
        var connection = new DataConnection { Name = "Holders", Provider = DataProvider.SqLite, ConnectionString = "Data Source=" + Path.Combine(Dir, "holders.db") };
        db.Add(connection);
        // The connection is added first and then saved, giving it the Id that the data source
        // below refers to.
        await db.SaveDataConnectionAsync(connection, Ct);
        var source = new DataSource
        {
            Name = "Staff", TableName = "cardholder", TableSchema = "main", DataConnectionId = connection.Id,
            Columns = [new() { EntityName = "cardholder", ColumnName = "id", ColumnTypeName = "System.Int64", IsPrimaryKey = true },
                       Column("name"), Column("dept"), Column("printed", ColumnFunction.PrintTimestamp),
                       Column("printer", ColumnFunction.Printer), Column("error", ColumnFunction.ErrorMessage)],
        };
        // ColIndex follows list order, 0 through 5.
        for (var i = 0; i < source.Columns.Count; i++) source.Columns[i].ColIndex = (byte)i;
        db.Add(source);
        Assert.True((await db.SaveDataSourceAsync(source, Ct)).IsSuccess);

        // Export and Bitmap activate export and Printer activates printing. The Bitmap entry asks
        // for bmp, which the print pipeline refuses. The file pattern "%layout%-%key%" gives names
        // such as Badge-1.
        foreach (var (name, type, print) in new[] { ("Export", "pdf", false), ("Printer", "pdf", true), ("Bitmap", "bmp", false) })
        {
            var hardware = new HardwareDefinition { Name = name, Machine = "*" };
            hardware.HardwareConfiguration.Export = new() { Active = !print, ExportPath = Path.Combine(Dir, "export"), ExportFileName = "%layout%-%key%", ExportType = type };
            hardware.HardwareConfiguration.Printer = new() { Active = print, PrinterName = "Card Printer 1" };
            await db.AddAsync(hardware, Ct);
            Assert.True((await db.SaveHardwareDefinitionAsync(hardware, Ct)).IsSuccess);
        }

        return (source, await SaveLayoutAsync("Badge", source.Id, WriteFrx()));
    }

    /// <summary>A card layout in the report engine's file form, bound to a source named "Staff".</summary>
    protected string WriteFrx()
    {
        var band = new DataBand { Name = "Data1", Height = 200 };
        band.Objects.Add(new TextObject { Name = "Text1", Width = 300, Height = 40, Text = "[Staff.name] [Staff.dept]" });
        var page = new ReportPage { Name = "Page1" };
        page.Bands.Add(band);
        var report = new Report();
        report.Pages.Add(page);
        var table = new DataTable();
        table.Columns.Add("name");
        table.Columns.Add("dept");
        // Registering a table named "Staff" with name and dept columns lets the text expressions
        // bind. The file is overwritten on each call.
        report.RegisterData(table, "Staff");
        var path = Path.Combine(Dir, "card.frx");
        report.Save(path);
        return path;
    }

    protected async Task<int> SaveLayoutAsync(string name, int dataSourceId, string file)
    {
        using var db = Db();
        var service = new LayoutService(db);
        // Id 0 yields a new, unsaved layout. Name and data source are set before the import, and
        // the Id is assigned by the save.
        var layout = await service.LoadLayoutAsync(0, false, Ct);
        layout.Name = name;
        layout.DataSourceId = dataSourceId;
        Assert.True(service.LoadLayoutFromFile(layout, file));
        var result = await service.SavePrintLayoutAsync(layout, Ct);
        Assert.True(result.IsSuccess, result.Message);
        return layout.Id;
    }

    /// <summary>
    /// The key column is always "id". By default the job targets the "Badge" layout on "Export"
    /// hardware with an empty data source name.
    /// </summary>
    protected static PrintJob Job(long key, string layout = "Badge", string hardware = "Export", string dataSource = "") =>
        new(new PrimaryKey("id", key), JobIssuer.Manual) { LayoutName = layout, PrinterName = hardware, DataSourceName = dataSource };

    protected async Task<string> JobLogAsync(PrintJob job)
    {
        using var db = Db();
        // Messages are joined with newlines so that callers can search them with Contains.
        return string.Join("\n", (await db.GetJobLogsAsync(job.JobNo, Ct)).Select(e => e.Message));
    }
}
