/*
 * Drives the main window, the grid loader and the log grid on a real WinForms message loop,
 * against the SQLite databases seeded through ServicesTestBase. Run creates each form on a fresh
 * STA thread and runs the test steps from its Shown event. Inside the steps, Until waits for
 * asynchronous loads and Get reaches private controls by reflection. Results are copied into
 * locals inside the steps and asserted only after Run returns, once the thread has ended. Tests in
 * the same xUnit collection do not run in parallel with each other.
 */
using System.Reflection;
using System.Windows.Forms;
using FastReport;
using solreVex.Gui.WinForms.Controls;
using solreVex.Gui.WinForms.Forms;
using solreVex.Gui.WinForms.Utils;
using solreVex.Services.Print;
using solreVex.Services.Settings;
using solreVex.Services.Users;
using solreVex.Shared.Entities;
using solreVex.Tests.Services;
using solreVex.Tests.Shared;
using Xunit;

namespace solreVex.Tests.GuiMain;

/// <summary>
/// The main window's jobs under Xvfb (DISPLAY set), behind the licence check, on the seeded SQLite
/// databases of <see cref="ServicesTestBase"/>.
/// </summary>
[Collection(WorkingDirectoryCollection.Name)]
public class MainWindowTests : ServicesTestBase
{
    /// <summary>Creates the form on its own STA thread and runs the steps in its message loop, then closes it.</summary>
    private static void Run<TForm>(Func<TForm> create, Func<TForm, Task> steps) where TForm : Form
    {
        // This is written on the UI thread and read only after Join, which makes the write visible
        // to the test thread.
        Exception? error = null;
        var thread = new Thread(() =>
        {
            try
            {
                var form = create();
                // The steps start on Shown, so the form's handle exists and the message loop is
                // already running when they touch controls.
                form.Shown += async (_, _) =>
                {
                    try { await steps(form); }
                    catch (Exception ex) { error = ex; }
                    // Closing the form after success or failure ends Application.Run and so the
                    // thread. Steps that never finish keep the form open until Join gives up.
                    form.Close();
                };
                Application.Run(form);
            }
            catch (Exception ex) { error = ex; }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        // Ninety seconds covers the form's own loading plus every Until, each of which can take up
        // to 30 seconds.
        Assert.True(thread.Join(TimeSpan.FromSeconds(90)), "UI thread did not finish");
        // The UI exception is kept as the inner exception, so its stack trace survives.
        if (error != null) throw new Exception("UI thread failed", error);
    }

    /// <summary>
    /// Polls on a WinForms timer, whose tick resumes the steps directly: Mono posts awaited
    /// continuations to a control of the first UI thread of the process, gone with an earlier test.
    /// </summary>
    private static Task Until(Func<bool> condition)
    {
        var done = new TaskCompletionSource<bool>();
        // The deadline is fixed when Until is called, not on the first tick.
        var end = DateTime.Now.AddSeconds(30);
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (_, _) =>
        {
            // The timer ticks every 50 ms on the UI thread, so the condition reads controls on
            // their own thread.
            if (!condition() && DateTime.Now < end)
                return;
            timer.Dispose();
            // The condition is checked once more after the deadline, so a condition that turns
            // true on the last tick still succeeds. The continuation of the awaiting steps runs
            // inline inside this Tick handler.
            if (condition()) done.SetResult(true);
            else done.SetException(new TimeoutException());
        };
        timer.Start();
        return done.Task;
    }

    /// <summary>
    /// Only private instance fields are found. A renamed field makes GetField return null, and the
    /// cast then fails here.
    /// </summary>
    private static T Get<T>(object owner, string field) =>
        (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(owner);

    /// <summary>
    /// The placeholder row of an editable grid is skipped, and Convert.ToString turns a null cell
    /// into an empty string.
    /// </summary>
    private static string[] Column(DataGridView grid, string name) =>
        grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[name].Value)).ToArray();

    /// <summary>
    /// Every main-window test calls this before Run, so the forms find the settings, the roles and
    /// the printing setup.
    /// </summary>
    private async Task SeedAsync()
    {
        await SettingsService.InitSettingsAsync(Ct);
        await RoleManager.SeedRoles(Ct);
        await SetUpPrintingAsync();
    }

    /// <summary>Waits for the tree, selects layout "Badge" and waits for its rows.</summary>
    private static async Task<DataGridView> SelectBadgeAsync(MainForm form)
    {
        var tree = Get<TreeView>(form, "tv_Layouts");
        var grid = Get<DataGridView>(form, "dgvMain");
        await Until(() => tree.Nodes.Count > 0);
        // Single throws if the tree has no node named "Badge" or has more than one.
        tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Badge");
        // The grid counts as loaded once the layout's "id" column exists.
        await Until(() => grid.Columns.Contains("id"));
        return grid;
    }

    [Fact]
    public async Task LoaderPagesFiltersAndSavesAnEditedRow()
    {
        await SeedAsync();
        // Range(4, 22) adds ids 4 to 25. With the three seeded people, that makes the 25 rows
        // asserted below.
        Sql("INSERT INTO cardholder (id, name, dept) VALUES "
            + string.Join(", ", Enumerable.Range(4, 22).Select(i => $"({i}, 'Person {i}', 'Sales')")) + ";");
        DataSource source;
        using (var db = Db())
            source = (await db.GetDataSourceAsync("Staff", Ct)).Value;

        var seen = new List<string>();
        Run(() => new Form(), async form =>
        {
            var grid = new DataGridView { Dock = DockStyle.Fill };
            form.Controls.Add(grid);
            // PageIndex counts from 1: with 25 rows and a page size of 10, page 3 holds ids 21 to
            // 25.
            using var loader = new DataGridViewLoader(grid, source) { ReadOnly = false, PageSize = 10, PageIndex = 3 };
            async Task LoadAsync()
            {
                // The load completes in the background, so the step waits for IsFinished before
                // reading the grid.
                loader.InvokeLoadData();
                await Until(() => loader.IsFinished);
                seen.Add($"{loader.TotalRecords}/{loader.TotalPages}: {string.Join(",", Column(grid, "id"))}");
            }

            await LoadAsync();
            // The page is reset to 1 before filtering, because the two filtered rows fit on a
            // single page.
            loader.PageIndex = 1;
            loader.FilterText = "IT";
            await LoadAsync();

            // Row 1 of the filtered grid is id 3, so only person 3 is renamed, and Bob (id 2)
            // stays as he was.
            grid.Rows[1].Cells["name"].Value = "Caroline";
            Assert.True(loader.HasPendingChanges);
            await loader.SaveDataAsync(Ct);
            await Until(() => loader.IsFinished);
            Assert.False(loader.HasPendingChanges);
        });

        Assert.Equal(["25/3: 21,22,23,24,25", "2/1: 1,3"], seen);
        Assert.Equal("Caroline", Row(3)["name"]);
        Assert.Equal("Bob", Row(2)["name"]);
    }

    [Fact]
    public async Task SelectingALayoutFillsTheGridAndClosingSavesTheWindowState()
    {
        await SeedAsync();

        string[] names = [];
        string label = "";
        ToolStripRenderer? renderer = null;
        Run(() => new MainForm(), async form =>
        {
            var grid = await SelectBadgeAsync(form);
            names = Column(grid, "name");
            label = Get<ToolStripStatusLabel>(form, "lbMainDataSourceLabel").Text;
            renderer = Get<ToolStrip>(form, "toolStrip_DataOverview").Renderer;
        });

        Assert.Equal(["Alice", "Bob", "Carol"], names);
        Assert.Equal("Layout: Badge, Datenquelle: Staff, 3 Datensätze", label);
        Assert.IsType<CustomToolStripSystemRenderer>(renderer);
        // The window state is read after Run has closed the form, so it was written while the form
        // was closing.
        Assert.Contains("\"MainForm\":", await SettingsService.ReadValueFromSqlAsync($"user.window.{Environment.UserName}", Ct));
    }

    /// <summary>"Drucken" in the toolbar prints on the combo's hardware; a hardware item under the context menu's "Drucken" on that hardware.</summary>
    [Theory]
    [InlineData("btn_Print", "Printer", "print/Card Printer 1.pdf")]
    [InlineData("menu_Print", "Export", "export/Badge-2.pdf")]
    public async Task PrintFromTheMainWindowGoesThroughTheQueue(string item, string hardware, string file)
    {
        await SeedAsync();
        // The environment variable points the print output at Dir/print, where the toolbar case
        // expects its file.
        Environment.SetEnvironmentVariable(Report.PrintFolderVariable, Path.Combine(Dir, "print"));
        var path = Path.Combine(Dir, file);

        Run(() => new MainForm(), async form =>
        {
            var grid = await SelectBadgeAsync(form);
            // The id cell holds a boxed long, and object.Equals of a boxed int 2 with it would be
            // false, hence 2L.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => Equals(r.Cells["id"].Value, 2L)).Cells["name"];

            var menuItem = Get<ToolStripMenuItem>(form, item);
            // The toolbar button prints on the hardware named in the combo, while the context menu
            // entry clicks the matching sub-item directly.
            if (item == "btn_Print")
            {
                Get<ToolStripComboBox>(form, "cb_HardwareName").Text = hardware;
                menuItem.PerformClick();
            }
            else
            {
                menuItem.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == hardware).PerformClick();
            }

            // Printing is finished once the output file exists and row 2 has a string in its
            // printer column.
            await Until(() => File.Exists(path) && Row(2)["printer"] is string);
        });

        // The output contains Bob's name and department, so it was rendered from the selected row
        // 2.
        Assert.Contains("(Bob HR)", File.ReadAllText(path));
        Assert.Equal("Success", Row(2)["error"]);
    }

    /// <summary>
    /// The close's queue stop while a finished job's event waits to be Invoked on the form's
    /// thread: the stop waits for the queue, which ends once the event has run.
    /// </summary>
    [Fact]
    public async Task StoppingTheQueueWhileAJobEventIsPendingEndsIt()
    {
        await SeedAsync();

        Run(() => new MainForm(), async form =>
        {
            await SelectBadgeAsync(form);
            await Until(() => PrintQueueWorker.IsRunning);
            // Waiting synchronously blocks the UI thread, so the finished job's event, which must
            // run on this thread, is still pending when the stop begins.
            PrintQueueWorker.Enqueue(Job(2)).Task.Wait();
            Thread.Sleep(500);
            // The private stop method is called through reflection with true, the way closing the
            // form calls it.
            typeof(MainForm).GetMethod("StopPrintQueueWorker", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(form, [true]);
        });

        Assert.False(PrintQueueWorker.IsRunning);
    }

    [Fact]
    public async Task LogListsTheEntriesOfJobsByLevel()
    {
        await SeedAsync();
        var good = Job(1);
        var bad = Job(2, "Nope");
        // Both jobs run directly through PrintService before the form opens, so the log already
        // has entries when RefreshLog reads it.
        await PrintService.RunAsync(good, Ct);
        await PrintService.RunAsync(bad, Ct);

        string[] all = [], errors = [];
        Run(() => new Form(), async form =>
        {
            var log = new LogDataGridView { Dock = DockStyle.Fill };
            form.Controls.Add(log);
            var grid = Get<DataGridView>(log, "dataGrid");
            log.RefreshLog();
            await Until(() => grid.Rows.Count > 0);
            all = grid.Rows.Cast<DataGridViewRow>().Select(r => ((PrintLogEntry)r.DataBoundItem).JobNo.ToString()).Distinct().ToArray();

            Get<ToolStripComboBox>(log, "cbLevel").SelectedItem = "Error";
            // All is true for an empty grid, so this wait can also end with no rows; the assertion
            // on the errors array then catches that case.
            await Until(() => grid.Rows.Cast<DataGridViewRow>().All(r => ((PrintLogEntry)r.DataBoundItem).Level == "Error"));
            errors = grid.Rows.Cast<DataGridViewRow>().Select(r => ((PrintLogEntry)r.DataBoundItem).JobNo.ToString()).Distinct().ToArray();
        });

        // Job numbers are compared as sorted strings, because the grid order is not pinned.
        Assert.Equal(new[] { good.JobNo, bad.JobNo }.Select(n => n.ToString()).OrderBy(n => n), all.OrderBy(n => n));
        Assert.Equal([bad.JobNo.ToString()], errors);
    }
}
