/*
 * Opens the settings dialogs on STA threads, edits them through their controls, and then checks
 * what was stored in the database or in the object passed in. Drive gives each thread its own
 * synchronization context, which posts to a hidden control, so awaits in the script and in the
 * forms resume on that thread. Clicks that open a modal dialog are posted, so the script keeps
 * running while the dialog's nested loop runs. Open then finds that dialog by its type name. Until
 * polls with Task.Delay, and its continuations come back through the same context.
 */
using System.Windows.Forms;
using solreVex.Data.System;
using solreVex.Gui.WinForms.Controls;
using solreVex.Gui.WinForms.Forms;
using solreVex.Gui.WinForms.Forms.Edit;
using solreVex.Gui.WinForms.Forms.Settings;
using solreVex.Gui.WinForms.Utils;
using solreVex.Services.Settings;
using solreVex.Services.Users;
using solreVex.Shared.Entities;
using solreVex.Shared.ViewModels;
using solreVex.Tests.Services;
using solreVex.Tests.Shared;
using Xunit;

namespace solreVex.Tests.GuiSettings;

/// <summary>
/// The settings dialogs under Xvfb (DISPLAY set), behind the licence check, driven through their controls.
/// </summary>
[Collection(WorkingDirectoryCollection.Name)]
public class SettingsFormsTests : ServicesTestBase
{
    /// <summary>
    /// Mono's WinForms context posts to a control of the first thread that used WinForms: each UI
    /// thread here gets one posting to a control of its own (and controls don't replace it).
    /// </summary>
    private sealed class ThreadContext(Control control) : SynchronizationContext
    {
        /// <summary>
        /// Post queues the callback without waiting, and Send blocks until the control's thread has
        /// run it.
        /// </summary>
        public override void Post(SendOrPostCallback d, object? state) => control.BeginInvoke(d, state);
        public override void Send(SendOrPostCallback d, object? state) => control.Invoke(d, state);
        /// <summary>
        /// A copy posts to the same control, so code that copies the context still resumes on this
        /// thread.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;
    }

    /// <summary>Shows the form on an STA thread with a message loop and runs the script once it is shown (60 s at most).</summary>
    private static void Drive(Func<Form> create, Func<Form, Task> script)
    {
        Exception? error = null;
        var thread = new Thread(() =>
        {
            WindowsFormsSynchronizationContext.AutoInstall = false;
            // Reading Handle creates the window handle, which BeginInvoke and Invoke need before
            // the form exists.
            var pump = new Control();
            _ = pump.Handle;
            // The context is set before the form is created, so awaits in the form's own code
            // capture it too.
            SynchronizationContext.SetSynchronizationContext(new ThreadContext(pump));
            var form = create();
            form.Shown += async (_, _) =>
            {
                try { await script(form); }
                catch (Exception ex) { error = ex; }
                finally
                {
                    // Forms are closed newest first, so message boxes and dialogs close before
                    // their owners. Because this runs in finally, a failed script still ends
                    // Application.Run.
                    foreach (var open in Application.OpenForms.Cast<Form>().Reverse().ToList())
                        open.Close();
                }
            };
            // AutoInstall is restored even if Application.Run throws.
            try { Application.Run(form); }
            finally { WindowsFormsSynchronizationContext.AutoInstall = true; }
            pump.Dispose();
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "UI thread did not finish");
        if (error != null) throw new Exception("UI script failed", error);
    }

    /// <summary>
    /// The search goes through nested controls. Single throws on no match or on several matches,
    /// and the cast fails on the wrong control type.
    /// </summary>
    private static T Find<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true).Single();

    private static async Task Until(Func<bool> condition)
    {
        // Up to 200 checks, 100 ms apart, allow about 20 seconds. The failed Assert is thrown into
        // the script and recorded as its error.
        for (var i = 0; !condition(); i++)
        {
            Assert.True(i < 200, "timed out");
            await Task.Delay(100);
        }
    }

    private static async Task<Form> Open(string typeName)
    {
        Form? form = null;
        // A visible form is matched by its type name, which also finds MessageBoxForm without
        // naming its type.
        await Until(() => (form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == typeName)) != null);
        // A fixed pause after the dialog appears, before the script touches its controls.
        await Task.Delay(300);
        return form!;
    }

    /// <summary>Clicks later, from the message loop, as a click that opens a modal dialog must be.</summary>
    private static void Post(Control control, Action click) => control.BeginInvoke(click);

    [Fact]
    public void HardwareDialogWritesTheEditedConfigurationBack()
    {
        var hardware = new HardwareDefinition();
        Drive(() => new HardwareForm(hardware, false), async form =>
        {
            Find<TextBox>(form, "tb_Name").Text = "Station 1";
            Find<ComboBox>(form, "cb_PrinterName").Text = "Card Printer 1";
            // Unchecking DisablePrint is what makes Printer.Active true in the result.
            Find<CheckBox>(form, "cb_DisablePrint").Checked = false;
            Find<NumericUpDown>(form, "numAfterPrintDelay").Value = 250;
            Find<ComboBox>(form, "cb_ReaderModels").SelectedItem = "Serial RFID Reader";
            Find<TabControl>(form, "tabControl2").SelectedIndex = 1;
            await Task.Delay(300);
            Find<CheckBox>(form, "cb_UseExport").Checked = true;
            Find<ComboBox>(form, "cb_ExportType").Text = "Png";
            // what leaving the edited controls does
            form.ValidateChildren();
            Find<Button>(form, "bt_Save").PerformClick();
        });

        var c = hardware.HardwareConfiguration;
        // Comparing one tuple shows every field of a failed check at once.
        Assert.Equal(("Station 1", true, "Card Printer 1", 250, "Serial RFID Reader", true, "Png"),
            (hardware.Name, c.Printer.Active, c.Printer.PrinterName, c.Printer.DelayAfterPrint, c.Encoder.EncoderName, c.Export.Active, c.Export.ExportType));
    }

    [Fact]
    public async Task DataSourceEditSavesTheSourceWithItsFilter()
    {
        await SetUpPrintingAsync();
        // Three columns in the new table give the three grid rows and data-source columns expected
        // below.
        Sql("CREATE TABLE visitor (id INTEGER PRIMARY KEY, name TEXT, dept TEXT)");
        Drive(() => new Form(), async host =>
        {
            Task<solreVex.Shared.Result<DataSource>>? editing = null;
            // The posted call blocks while its modal dialog is open, so editing is assigned only
            // after OK, and the script waits for that.
            Post(host, () => editing = FormUtils.EditDataSourceAsync("", "Holders", Ct));
            var form = await Open(nameof(DataSourceForm));
            Find<TextBox>(form, "tb_EntityName").Text = "IT staff";
            Find<ComboBox>(form, "tb_Schema").Text = "main";
            Find<ComboBox>(form, "tb_TableName").Text = "visitor";
            // Refresh reads the chosen table's columns into the grid, one row per column.
            Find<ToolStrip>(form, "toolStrip1").Items["btRefresh"].PerformClick();
            await Until(() => Find<DataGridView>(form, "dataGrid").Rows.Count == 3);
            Find<ComboBox>(form, "cbPrimaryKey").Text = "id";
            Find<TabControl>(form, "tabControl1").SelectedIndex = 1;
            await Task.Delay(300);
            Find<Button>(form, "bt_AddCondition").PerformClick();
            Find<ComboBox>(form, "comboBoxColumn").SelectedItem = "dept";
            Find<TextBox>(form, "textBoxValue").Text = "IT";
            Find<Button>(form, "btOk").PerformClick();
            await Until(() => editing != null);
            var saved = await editing!;
            Assert.True(saved.IsSuccess, saved.Message);
        });

        using var db = Db();
        var source = (await db.GetDataSourceAsync("IT staff", Ct)).Value;
        // The saved source carries the condition as text, all three columns, and id as its only
        // key column.
        Assert.Equal(("([dept] = 'IT')", 3, "id"), (source.FilterConditionText, source.Columns.Count, source.Columns.Single(p => p.IsPrimaryKey).ColumnName));
    }

    [Fact]
    public async Task LayoutSavedFromTheDialogShowsInTheLayoutTree()
    {
        await SetUpPrintingAsync();
        string[] tree = [];
        // The LayoutTreeView loads on its own, and the script finds its inner TreeView and toolbar
        // by name.
        Drive(() => new Form { Controls = { new LayoutTreeView { Name = "layouts", Dock = DockStyle.Fill } } }, async host =>
        {
            var view = Find<TreeView>(host, "treeView");
            // The single seeded layout has no category, so it is the one root node.
            await Until(() => view.Nodes.Count == 1);
            // saved by OK, then by answering Yes when the dialog is closed
            foreach (var name in new[] { "Visitor", "Guest" })
            {
                Post(host, Find<ToolStrip>(host, "toolStrip_Layouts").Items["button_New"].PerformClick);
                var form = await Open(nameof(LayoutForm));
                Find<TextBox>(form, "tbName").Text = name;
                Find<ComboBox>(form, "cb_Category").Text = "Visitors";
                var entity = Find<ComboBox>(form, "cbEntity");
                // the drop-down lists the data sources
                typeof(ComboBox).GetMethod("OnDropDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.Invoke(entity, [EventArgs.Empty]);
                await Until(() => entity.Items.Count > 0);
                entity.SelectedItem = "Staff";
                // OK becomes enabled only once name, category and data source are set.
                await Until(() => Find<Button>(form, "btnOk").Enabled);
                form.ValidateChildren();
                if (name == "Visitor")
                    Find<Button>(form, "btnOk").PerformClick();
                else
                {
                    // Closing is posted because the yes/no question it raises is modal.
                    Post(form, form.Close);
                    var question = await Open("MessageBoxForm");
                    question.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "Yes").PerformClick();
                }
                // The "Visitors" category becomes the second root node, holding one layout after
                // Visitor and two after Guest.
                await Until(() => view.Nodes.Count == 2 && view.Nodes[1].Nodes.Count == (name == "Visitor" ? 1 : 2));
            }
            // an existing layout with only its name changed
            view.SelectedNode = view.Nodes[0];
            Post(host, Find<ToolStrip>(host, "toolStrip_Layouts").Items["button_Edit"].PerformClick);
            var edit = await Open(nameof(LayoutForm));
            Find<TextBox>(edit, "tbName").Text = "Badge 2";
            await Until(() => Find<Button>(edit, "btnOk").Enabled);
            edit.ValidateChildren();
            Find<Button>(edit, "btnOk").PerformClick();
            await Until(() => view.Nodes[0].Text == "Badge 2");
            tree = view.Nodes.Cast<TreeNode>().Select(n => n.Text + ":" + string.Join(",", n.Nodes.Cast<TreeNode>().Select(c => c.Text))).ToArray();
        });

        // Visitor was saved first, yet Guest is listed before it under the category.
        Assert.Equal(["Badge 2:", "Visitors:Guest,Visitor"], tree);
    }

    [Fact]
    public async Task ExternalFunctionCreatedWithItsLayoutKeepsItOnEdit()
    {
        var (source, _) = await SetUpPrintingAsync();
        // A second layout is saved, so the layout combo lists two entries.
        var visitor = await SaveLayoutAsync("Visitor", source.Id, WriteFrx());

        Drive(() => new Form(), async host =>
        {
            // new, as the tree's button calls it: the layout chosen last
            Task<solreVex.Shared.Result<ExternalFunction>>? editing = null;
            // An empty name opens the dialog for a new function.
            Post(host, () => editing = FormUtils.EditExternalFunctionAsync("", Ct));
            var form = await Open(nameof(ExternalFunctionForm));
            var layouts = Find<ComboBox>(form, "cb_PrintLayout");
            await Until(() => layouts.Items.Count == 2);
            Find<TextBox>(form, "tb_Name").Text = "Stamp";
            Find<TextBox>(form, "tb_Assembly").Text = "stamp.dll";
            // The layout is chosen by id, so the test does not depend on the combo's order.
            layouts.SelectedIndex = layouts.Items.Cast<EntityViewModel>().ToList().FindIndex(l => l.Id == visitor);
            form.ValidateChildren();
            Assert.True(Find<Button>(form, "btn_Ok").Enabled);
            Find<Button>(form, "btn_Ok").PerformClick();
            await Until(() => editing != null);
            var created = await editing!;
            Assert.True(created.IsSuccess, created.Message);

            // edited, but not the combo
            editing = null;
            Post(host, () => editing = FormUtils.EditExternalFunctionAsync("Stamp", Ct));
            form = await Open(nameof(ExternalFunctionForm));
            // The script waits until the combo has been refilled, so the stored layout is selected
            // before only the name is changed.
            await Until(() => Find<ComboBox>(form, "cb_PrintLayout").Items.Count == 2);
            Find<TextBox>(form, "tb_Name").Text = "Stamp 2";
            form.ValidateChildren();
            Find<Button>(form, "btn_Ok").PerformClick();
            await Until(() => editing != null);
            var saved = await editing!;
            Assert.True(saved.IsSuccess, saved.Message);
        });

        using var check = Db();
        // The renamed function still points at the Visitor layout.
        Assert.Equal(visitor, (await check.GetExternalFunctionAsync("Stamp 2", Ct)).Value.PrintLayoutId);
    }

    [Fact]
    public async Task UserManagementCreatesAndDeletesAUser()
    {
        await SettingsService.InitSettingsAsync(Ct);
        await RoleManager.SeedRoles(Ct);
        string created = "";
        Drive(() => new UserManagementForm(), async form =>
        {
            var grid = Find<DataGridView>(form, "dgv_Users");
            var roles = Find<ComboBox>(form, "cb_Roles");
            // Two roles come from SeedRoles, and Admin is picked from them by name.
            await Until(() => roles.Items.Count == 2);
            Find<TextBox>(form, "tb_UserName").Text = "anna";
            Find<TextBox>(form, "tb_Password").Text = "secret";
            roles.SelectedIndex = roles.Items.Cast<EntityViewModel>().ToList().FindIndex(r => r.Name == "Admin");
            Find<Button>(form, "btn_Create").PerformClick();
            // No user exists before this one, so the grid's only row is the new user.
            await Until(() => grid.Rows.Count == 1);
            var user = (UserViewModel)grid.Rows[0].DataBoundItem;
            created = user.UserName + "/" + user.RoleName;

            grid.CurrentCell = grid.Rows[0].Cells[0];
            // Deleting asks for confirmation in a modal message box, so the click is posted.
            Post(form, Find<Button>(form, "btn_Delete").PerformClick);
            var question = await Open("MessageBoxForm");
            question.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "Yes").PerformClick();
            await Until(() => grid.Rows.Count == 0);
        });

        Assert.Equal("anna/Admin", created);
        using var db = Db();
        // Besides the grid being empty, the user table must be empty too.
        Assert.False(await db.AnyUserAsync(Ct));
    }
}
