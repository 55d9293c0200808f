/*
 * Runs WinForms code on an STA thread through RunSta. The first test starts the program in a new
 * folder: aborting the migration dialog leaves no migration applied. Applying it seeds the Admin
 * and User roles and a seed setting, and shows only the licence dialog besides the splash. The
 * other tests check that MainForm fills its layout tree and that the splash login refuses a wrong
 * password without logging anyone in.
 */
using Microsoft.EntityFrameworkCore;
using System.Windows.Forms;
using solreVex.Data.System;
using solreVex.Gui.WinForms;
using solreVex.Gui.WinForms.Forms;
using solreVex.Services.Settings;
using solreVex.Services.Users;
using solreVex.Tests.Services;
using solreVex.Tests.Shared;
using Xunit;

namespace solreVex.Tests.Gui;

/// <summary>
/// The GUI under Xvfb (DISPLAY set): the start on a temp folder, and the forms behind the licence check.
/// </summary>
[Collection(WorkingDirectoryCollection.Name)]
public class GuiTests : ServicesTestBase
{
    /// <summary>Runs the UI part on its own STA thread with a message loop, at most 60 s.</summary>
    private static void RunSta(Action action)
    {
        // An exception on another thread would not reach the test, so it is captured and thrown
        // again on the test thread as an inner exception.
        Exception? error = null;
        var thread = new Thread(() =>
        {
            try { action(); }
            catch (Exception ex) { error = ex; }
        });
        // WinForms needs a single-threaded apartment, which must be set before Start.
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "UI thread did not finish");
        if (error != null) throw new Exception("UI thread failed", error);
    }

    [Fact]
    public async Task StartAsksToMigrateThenSeedsAndOpensOnlyTheLicenceDialog()
    {
        // A folder of its own that the start has to migrate (the base class's database stays unused).
        string dir = Path.Combine(Dir, "start");
        Directory.CreateDirectory(dir);
        // The copied appsettings.json is the configuration the start finds in the new folder.
        // SetCurrentDirectory changes the working directory for the whole process.
        File.Copy(Path.Combine(Dir, "appsettings.json"), Path.Combine(dir, "appsettings.json"));
        Directory.SetCurrentDirectory(dir);

        // Starts the program, answers the migration dialog with the button and closes the licence
        // dialog; gives the forms shown besides the splash.
        List<string> Start(string button)
        {
            var opened = new List<string>();
            // Runs each time the message loop goes idle. It records newly visible forms in
            // first-seen order, clicks the named button on the migration dialog and closes the
            // licence dialog.
            EventHandler idle = (_, _) =>
            {
                opened.AddRange(Application.OpenForms.Cast<Form>().Where(f => f.Visible).Select(f => f.GetType().Name).Except(opened).ToList());
                if (Application.OpenForms.OfType<ApplyDatabaseMigrationForm>().FirstOrDefault() is { Visible: true } migration)
                    ((Button)migration.Controls.Find(button, true).Single()).PerformClick();
                else if (Application.OpenForms.OfType<LicenseForm>().FirstOrDefault() is { Visible: true } licence)
                    licence.Close();
            };
            RunSta(() =>
            {
                Application.Idle += idle;
                // The program runs its own message loop. The handler is removed in finally so the
                // next Start does not answer twice.
                try { new ApplicationBase(dir).Run(["--portable"]); }
                finally { Application.Idle -= idle; }
            });
            return opened.Where(f => f != nameof(SplashForm)).ToList();
        }

        // Aborting shows only the migration dialog and applies nothing.
        Assert.Equal([nameof(ApplyDatabaseMigrationForm)], Start("btn_Abort"));
        using (var db = SystemDbContextFactory.Build())
            Assert.Empty(db.Database.GetAppliedMigrations());

        var opened = Start("btn_Apply");

        // After the migration is applied, the licence dialog follows.
        Assert.Equal([nameof(ApplyDatabaseMigrationForm), nameof(LicenseForm)], opened);
        using var migrated = SystemDbContextFactory.Build();
        Assert.Empty(migrated.Database.GetPendingMigrations());
        Assert.Equal(["Admin", "User"], (await migrated.GetUserRolesAsync(Ct)).OrderBy(r => r));
        Assert.NotEmpty(await SettingsService.GetSeedAsync(Ct));
    }

    [Fact]
    public async Task MainFormShowsTheLayoutsInItsTree()
    {
        await SettingsService.InitSettingsAsync(Ct);
        await RoleManager.SeedRoles(Ct);
        // SetUpPrintingAsync supplies the Badge layout that the tree is expected to show.
        await SetUpPrintingAsync();

        string[] layouts = [];
        RunSta(() =>
        {
            var form = new MainForm();
            var tree = (TreeView)form.Controls.Find("tv_Layouts", true).Single();
            // Polls every 200 ms and gives up waiting after 30 s. Closing the form ends
            // Application.Run and with it the STA thread.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            var started = DateTime.Now;
            timer.Tick += (_, _) =>
            {
                // The splash (no users) closes itself, then the tree is filled.
                if (tree.Nodes.Count == 0 && DateTime.Now - started < TimeSpan.FromSeconds(30))
                    return;
                timer.Stop();
                layouts = tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                form.Close();
            };
            timer.Start();
            Application.Run(form);
        });

        Assert.Equal(["Badge"], layouts);
    }

    [Fact]
    public async Task LoginRefusesAWrongPassword()
    {
        await SettingsService.InitSettingsAsync(Ct);
        await RoleManager.SeedRoles(Ct);
        Assert.Equal(CreateUserResult.Success, await new UserManager().CreateUserAsync("anna", "secret", "Admin", Ct));

        bool accepted = true;
        DialogResult result = DialogResult.None;
        RunSta(() =>
        {
            using var splash = new SplashForm();
            // The login runs in Shown, so the splash's message loop is already running when the
            // async handler awaits.
            splash.Shown += async (_, _) =>
            {
                accepted = await splash.LoginAsync("anna", "wrong", Ct);
                result = splash.DialogResult;
                splash.Close();
            };
            Application.Run(splash);
        });

        Assert.False(accepted);
        Assert.NotEqual(DialogResult.OK, result);
        // After the refusal no user is logged in.
        Assert.Null(UserManager.LoggedInAs);
    }
}
