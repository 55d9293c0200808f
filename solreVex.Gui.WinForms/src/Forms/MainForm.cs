/*
 * Main window that lists print layouts in a category tree, pages the selected layout's data source
 * into a grid, and sends print, preview and card-handling commands for the chosen printer.
 * MainForm_Load binds the commands and then loads saved form states and system data (layouts and
 * this host's hardware) before it restores the form state and starts the shared print queue
 * worker. Selecting a layout loads its data source into a fresh DataGridViewLoader, then its
 * encode definitions, then the table page. The view model, the loader and the cancellation source
 * are shared by every handler. Print jobs go to PrintQueueWorker, and its finished and failed
 * events are marshalled back onto the UI thread. Closing saves the form state and stops the
 * worker.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms.VisualStyles;
using solreVex.Data.System;
using solreVex.Gui.WinForms.Controls;
using solreVex.Gui.WinForms.Forms.Settings;
using solreVex.Gui.WinForms.Forms.Edit;
using solreVex.Gui.WinForms.Forms.Rfid;
using solreVex.Gui.WinForms.Models;
using solreVex.Gui.WinForms.Properties;
using solreVex.Gui.WinForms.Utils;
using solreVex.Gui.WinForms.Utils.Commands;
using solreVex.Services.Layouts;
using solreVex.Services.Print;
using solreVex.Services.Rfid;
using solreVex.Services.Settings;
using solreVex.Services.Users;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Shared.Settings;
using solreVex.Shared.ViewModels;
using Quanedex.PrinterSdk;
using Quanedex.PrinterSdk.Enums;
using Quanedex.PrinterSdk.Printer;
using Microsoft.EntityFrameworkCore;
using Serilog;

namespace solreVex.Gui.WinForms.Forms;

/// <summary>
/// Keeps its working state in a MainFormViewModel and at most one grid loader at a time, and it is
/// the only place here that subscribes to the print queue worker's job events.
/// </summary>
internal class MainForm : Form
{
    private readonly ILogger logger;
    /// <summary>
    /// Pages the selected data source into dgvMain. It is null until a layout with a data source is
    /// first selected. LoadDataSource disposes and replaces it, and several handlers rely on it
    /// being set whenever model.DataSource is set.
    /// </summary>
    private DataGridViewLoader? loader;
    /// <summary>
    /// Holds the selected layout, data source, page number, page size, hardware and encode
    /// definitions. Every command's CanExecute predicate reads from it.
    /// </summary>
    private readonly MainFormViewModel model = new();
    /// <summary>
    /// Its token is passed to every async load and to the print queue worker. The constructor
    /// cancels it once, when the form is disposed.
    /// </summary>
    private readonly CancellationTokenSource cts = new();
    
    /// <summary>
    /// Commands are kept as fields so NotifyCanExecuteChanged can be raised when state changes.
    /// They stay null until MainForm_Load creates them, which is why every call uses ?.
    /// </summary>
    private RelayCommand? printCardCommand;
    private AsyncRelayCommand? editHardwareCommand;
    private AsyncRelayCommand? previewCardCommand;
    private RelayCommand? ejectCardCommand;
    private RelayCommand? feedCardCommand;
    private RelayCommand? readMasterCommand;
    
    public MainForm()
    {
        logger = Log.ForContext<MainForm>();

        // Must run before the style calls below, because they need the controls it creates.
        InitializeComponent();
        
        TreeViewUtils.ApplyStyle(tv_Layouts);
        DataGridViewUtils.ApplyStyle(dgvMain);
        ToolStripUtils.ApplyStyle(toolStrip_DataOverview);
        ToolStripUtils.ApplyStyle(menu_Main);
        
        // Selecting index 0 before attaching the handler keeps the initial selection from
        // triggering a table reload.
        foreach (var pageSize in DataGridViewLoader.PageSizes)
            tscb_PageSize.Items.Add(pageSize);
        tscb_PageSize.SelectedIndex = 0;
        tscb_PageSize.SelectedIndexChanged += PageSize_SelectedIndexChanged;
        
        // Each change of dgvMain.DataSource calls UpdateMainDataComponents(false), which
        // re-enables the refresh, search and paging buttons that ReloadTableData disabled before
        // starting a load.
        dgvMain.DataSourceChanged += OnDataSourceChanged;
        
        // cancel all tasks if we are shutting down
        if (!DesignMode)
            Disposed += (_, _) => cts.Cancel();
    }
    
    /// <summary>
    /// Shared by the print and preview commands. It checks only for a layout and at least one
    /// selected cell. PrintRecord and ShowPreviewForm repeat the data-source check themselves.
    /// </summary>
    private bool CanPrint() => model.SelectedLayout != null && dgvMain.SelectedCells.Count > 0;
    
    private void MainForm_Close(object sender, FormClosingEventArgs e)
    {
        // The close is not cancelled or delayed here, so the async save runs alongside the form
        // closing; not with cts.Token, which the form's disposal cancels before the save runs.
        this.SafeInvokeAsync(FormCloseAsync, CancellationToken.None);
    }

    protected override CreateParams CreateParams
    {
        get
        {
            var cp = base.CreateParams;
            // WS_EX_COMPOSITED turns on double-buffered painting for the whole window, which
            // reduces flicker when the many strips and grids redraw.
            cp.ExStyle |= 0x02000000; // WS_EX_COMPOSITED
            return cp;
        }
    }

    /// <summary>
    /// Runs when the form first loads. The splash dialog blocks until it closes, then the status
    /// labels are filled, the commands are bound, and the async data load starts last.
    /// </summary>
    private void MainForm_Load(object sender, EventArgs e)
    {
        // Falls back to "?" when the assembly carries no version.
        var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "?";
        toolStripStatusLabel_Copyright.Text = $@"favor.ID {version} - © Example Systems GmbH";
        
        using var splash = new SplashForm();
        splash.ShowDialog();

        // Admin rights are decided once at load. Every settings command checks this cached flag.
        model.UserIsAdmin = UserManager.HasUserClaim("Settings");
        
        if (!string.IsNullOrEmpty(UserManager.LoggedInAs))
            toolStripStatusLabel_User.Text = $@"Benutzer: {UserManager.LoggedInAs}";
        else
            toolStripStatusLabel_User.Text = "Keine Benutzeranmeldung";

        // A null or empty database name shows as "System-DB: -".
        var databaseName = SettingsService.GetDatabaseName();
        toolStripStatusLabel_Database.Text = string.IsNullOrEmpty(databaseName) ? "System-DB: -" : $@"System-DB: {databaseName}";
        
        // menu control
        new RelayCommand(_ => ShowSettingsForm(0), _ => model.UserIsAdmin).Bind(menu_Devices);
        // Each settings menu entry opens the same SettingsForm on a different tab, from 0 for
        // devices up to 4 for functions. All of them are gated by the admin flag cached above.
        new RelayCommand(_ => ShowSettingsForm(1), _ => model.UserIsAdmin).Bind(menu_DataSources);
        new RelayCommand(_ => ShowSettingsForm(2), _ => model.UserIsAdmin).Bind(menu_Layouts);
        new RelayCommand(_ => ShowSettingsForm(3), _ => model.UserIsAdmin).Bind(menu_Triggers);
        new RelayCommand(_ => ShowSettingsForm(4), _ => model.UserIsAdmin).Bind(menu_Functions);
        new RelayCommand(_ => ShowLicenseForm(), _ => model.UserIsAdmin).Bind(menu_License);
        new RelayCommand(_ => ShowSysDatabaseForm(), _ => model.UserIsAdmin).Bind(menu_SysDatabase);
        new RelayCommand(_ => ShowUserForm(), _ => model.UserIsAdmin).Bind(menu_UserManagement);
        // Passes no CanExecute predicate, unlike the admin-only entries above.
        new RelayCommand(_ => ShowInfoForm(), null).Bind(menu_Info);

        // Feed and eject need only a printer name on model.Printer. Their enabled state is
        // re-evaluated after hardware configuration and encode definitions load.
        feedCardCommand = new RelayCommand(_ => ExecPrinterCommand(model.Printer, true),
            _ => !string.IsNullOrEmpty(model.Printer?.PrinterName));
        feedCardCommand.Bind(btn_FeedCard);
        
        ejectCardCommand = new RelayCommand(_ => ExecPrinterCommand(model.Printer, false),
            _ => !string.IsNullOrEmpty(model.Printer?.PrinterName));
        ejectCardCommand.Bind(btn_EjectCard);

        // The printer name is taken from the combo box text at execution time, not from the loaded
        // hardware definition.
        printCardCommand = new RelayCommand(_ => PrintRecord(cb_HardwareName.Text),
            _ => CanPrint());
        // The same command is bound to the print drop-down item and to the grid's context menu, so
        // both enable and disable together.
        printCardCommand.Bind(btn_Print);
        printCardCommand.Bind(menu_Print);
        
        previewCardCommand = new AsyncRelayCommand(_ => ShowPreviewForm(cts.Token),
            _ => CanPrint());
        previewCardCommand.Bind(btPreview); // also bind to tool icon
        previewCardCommand.Bind(menu_Preview);
        
        // Requires admin rights and a loaded hardware definition. LoadHardwareConfig re-evaluates
        // it each time a definition loads.
        editHardwareCommand = new AsyncRelayCommand(_ => EditHardwareConfigAsync(cts.Token),
            _ => model.UserIsAdmin && model.HardwareDefinition != null);
        editHardwareCommand.Bind(btn_HardwareConfig);
        editHardwareCommand.Bind(tbt_EditHardware);
        
        // Reading master tokens needs both encode definitions for the layout and an encoder, so
        // ReadMasterClicked can pass Encoder with the null-forgiving operator.
        readMasterCommand = new RelayCommand(_ => ReadMasterClicked(), 
            _ => model.EncodeDefinitions.Count > 0 && model.Encoder != null);
        readMasterCommand.Bind(btn_ReadMaster);

        // Starts only after every command exists, so the NotifyCanExecuteChanged calls made during
        // loading reach real commands.
        this.SafeInvokeAsync(LoadDataAsync, cts.Token);
    }

    /// <summary>
    /// The print worker starts only after the layout tree and hardware lists exist, so finished-job
    /// events always have a tree to check against.
    /// </summary>
    private async ValueTask LoadDataAsync(CancellationToken ct)
    {
        // Saved form states must load before RestoreFormState, and the system data must load
        // before it as well, so restored selections have nodes and items to match.
        await AppState.LoadFormStatesAsync(ct);
        
        await ReloadSystemDataAsync(ct);
        
        this.RestoreFormState();
        logDataGridView1.RefreshLog();
        
        // start print queue worker
        StartPrintQueueWorker();
    }

    /// <summary>
    /// Handlers are subscribed before StartQueue, so events from the first job processed are not
    /// missed.
    /// </summary>
    private void StartPrintQueueWorker()
    {
        // Guards against subscribing twice. A second subscription would run each job handler
        // twice.
        if(PrintQueueWorker.IsRunning)
            return;
        
        // subscribe for events
        PrintQueueWorker.JobFinished += HandleFinishedJob;
        PrintQueueWorker.JobFailed += HandleFailedJob;

        PrintQueueWorker.StartQueue(cts.Token);
    }

    /// <summary>
    /// Unsubscribes before aborting so that no job events reach a form that is shutting down.
    /// </summary>
    private void StopPrintQueueWorker(bool wait)
    {
        // Unsubscribe
        PrintQueueWorker.JobFinished -= HandleFinishedJob;
        PrintQueueWorker.JobFailed -= HandleFailedJob;
        
        PrintQueueWorker.AbortQueue();
        // Waits with this thread's messages handled: a job event raised just before the
        // unsubscribe Invokes onto this thread, and the queue ends only after it returns.
        if(wait)
            while (PrintQueueWorker.IsRunning)
                Application.DoEvents();
    }
    
    /// <summary>
    /// Only the layout name is compared. A job for another layout, or a category node being
    /// selected, leaves the grid untouched.
    /// </summary>
    private void HandleFinishedJob(object? sender, PrintJobEventArgs e)
    {
        // Job events can be raised off the UI thread, so handling is marshalled back with Invoke
        // before any control is touched.
        if (InvokeRequired)
        {
            Invoke(() => HandleFinishedJob(sender, e));
            return;
        }
        
        // only do anything if the finished job was with the same layout as the one that we are currently viewing
        if (tv_Layouts.SelectedNode is SelectLayoutTreeNode node && e.Job.LayoutName.Equals(node.Model.Name))
        {
            // ReloadTableData keeps the current page, page size and search text, so the updated
            // rows reappear where the user was looking.
            ReloadTableData();
        }
    }
    
    /// <summary>
    /// Invoke is synchronous, so the thread that raised the event waits until the user has answered
    /// the dialog.
    /// </summary>
    private void HandleFailedJob(object? sender, PrintJobEventArgs e)
    {
        if (InvokeRequired)
        {
            Invoke(() => HandleFailedJob(sender, e));
            return;
        }
        
        // The dialog result drives the queue: Abort drops every pending job, Retry puts this job
        // back, and any other result drops only this job.
        var result = JobFailedDialog.Show(e.Job, this);
        
        if (result == DialogResult.Abort)
        {
            // discard all other jobs in the queue and just return
            PrintQueueWorker.DiscardAllJobs();
            return;
        }
        
        if (result == DialogResult.Retry)
        {
            // put the job back into the queue
            PrintQueueWorker.Enqueue(e.Job);
        }
    }

    /// <summary>
    /// Form state is captured and saved before the queue is stopped. The wait blocks until the
    /// worker ends.
    /// </summary>
    private async ValueTask FormCloseAsync(CancellationToken ct)
    {
        this.SaveFormState();
        await AppState.SaveFormStates(ct);
        StopPrintQueueWorker(wait: true);
    }

    /// <summary>
    /// Encode definitions are looked up by layout id. Their count is one of the two conditions for
    /// the read-master command.
    /// </summary>
    private async ValueTask LoadEncodeDefinition(PrintLayoutViewModel? layout, CancellationToken ct)
    {
        if (layout == null)
        {
            // With no layout, the list is emptied and the commands are not re-evaluated here. The
            // read-master command then stays disabled only after its next CanExecute check.
            model.EncodeDefinitions = [];
            return;
        }
        
        // Feed and eject are re-evaluated together with read-master because all three buttons
        // share the print drop-down and depend on state that just changed.
        model.EncodeDefinitions = await EncodingService.LoadEncodeDefinitionsAsync(layout.Id, ct);
        feedCardCommand?.NotifyCanExecuteChanged();
        ejectCardCommand?.NotifyCanExecuteChanged();
        readMasterCommand?.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// When the lookup finds no data source, model.DataSource becomes null while the previous
    /// loader stays in place, so ReloadTableData then shows its message through that loader.
    /// </summary>
    private async ValueTask LoadDataSource(PrintLayoutViewModel? layout, CancellationToken ct)
    {
        // A null layout clears both the data source and the selection.
        if (layout == null)
        {
            model.DataSource = null;
            model.SelectedLayout = null;
            return;
        }

        // A layout without a data source clears the data source but keeps the selected layout, so
        // the grid shows its "no data source" message for that layout.
        if (!layout.DataSourceId.HasValue)
        {
            model.DataSource = null;
            return;
        }
        
        // A fresh database context is built for this single operation and disposed in finally,
        // whether the query succeeds or throws. The same pattern is used for every database call
        // in this form.
        var ctx = SystemDbContextFactory.Build();
        try
        {
            var result = await ctx.GetDataSourceAsync(layout.DataSourceId.Value, ct);
            model.DataSource = result.Value;

            if (model.DataSource != null)
            {
                // Before the loader is replaced, a changed column order is saved, but only once
                // the old loader has finished loading, and the old loader is then disposed.
                if (loader != null)
                {
                    if (loader.IsFinished && loader.ColumnOrderChanged)
                        await loader.SaveColumnOrderAsync(ct);
                    loader.Dispose();
                }
                
                loader = new DataGridViewLoader(dgvMain, model.DataSource);
                // Paging restarts at page 1 for the new source, because a page number from the
                // previous source may not exist in it.
                model.CurrentGridPage = 1;
                btMainRefresh.Enabled = true;
            }
        }
        finally
        {
            await ctx.DisposeAsync();
        } 
    }

    /// <summary>
    /// Rebuilds the layout tree and the hardware lists from the database. It runs at startup, after
    /// the settings dialog closes, and on every keystroke in the layout filter box.
    /// </summary>
    private async ValueTask ReloadSystemDataAsync(CancellationToken ct)
    {
        var ctx = SystemDbContextFactory.Build();
        try
        {
            model.PrintLayouts = await ctx.GetPrintLayoutListAsync(toolStripTextBox_FilterLayouts.Text, ct);
            
            tv_Layouts.Nodes.Clear();
            foreach (var layout in model.PrintLayouts)
            {
                // The image indices refer to imageList_LayoutView: 2 is the plain badge and 3 the
                // badge for layouts with encodings, while 0 and 1 are the closed and open folder
                // used for categories.
                var layoutNode = new SelectLayoutTreeNode(layout)
                {
                    ImageIndex = layout.HasEncodings ? 3 : 2,
                    SelectedImageIndex = layout.HasEncodings ? 3 : 2
                };
                
                // create hierarchy
                if (string.IsNullOrEmpty(layout.Category))
                {
                    tv_Layouts.Nodes.Add(layoutNode);
                    continue;
                }
                
                // check if there is already a category node for the category we need
                var added = false;
                // Category nodes are only ever added at the root, so only the top level is
                // searched for an existing category node.
                foreach (var node in tv_Layouts.Nodes)
                {
                    // Categories are matched with ordinal, case-sensitive string comparison, so
                    // "HR" and "hr" end up in two separate category nodes.
                    if(node is not ModelTreeNode mtn || mtn.ModelType != ModelTreeNodeType.LayoutCategory || mtn.ModelName != layout.Category) 
                        continue;

                    mtn.Nodes.Add(layoutNode);
                    added = true;
                    break;
                }
                
                if (added)
                    continue;
                
                // add new category node and add layout as childern
                var catNode = new ModelTreeNode(layout.Category, ModelTreeNodeType.LayoutCategory)
                {
                    ModelName = layout.Category,
                    ImageIndex = 0,
                    SelectedImageIndex = 1,
                };
                catNode.Nodes.Add(layoutNode);
                tv_Layouts.Nodes.Add(catNode);
            }
            // Every category is expanded after a rebuild, so all layouts stay visible.
            tv_Layouts.ExpandAll();

            // hardware 
            var hardware = await ctx.GetHardwareListForHostAsync(Environment.MachineName, ct);
            // An empty list replaces a null result so later Contains checks and loops never see
            // null.
            model.HardwareNames = hardware.Value ?? [];
            
            // Both hardware lists are cleared before they are refilled, so repeated reloads do not
            // duplicate entries.
            menu_Print.DropDownItems.Clear();
            cb_HardwareName.Items.Clear();
            
            foreach (var name in model.HardwareNames)
            {
                cb_HardwareName.Items.Add(name);

                var hardwareMenuItem = new ToolStripMenuItem
                {
                    Text = name,
                    Image = Resources.Print,
                    Size = new Size(180, 22)
                };
                // Each loop iteration captures its own name, so every menu item prints to the
                // hardware it is labelled with.
                hardwareMenuItem.Click += (_, _) => PrintRecord(name);
                menu_Print.DropDownItems.Add(hardwareMenuItem);
            }
        }
        finally
        {
            await ctx.DisposeAsync();
        }
    }

    private void btSearch_Click(object sender, EventArgs e)
    {
        btClearSearch.Enabled = true;
        // A new search restarts at page 1 so the page index cannot point past the end of the
        // smaller filtered result.
        model.CurrentGridPage = 1;
        ReloadTableData();
    }
    
    private void btClearSearch_Click(object sender, EventArgs e)
    {
        // Clearing the search keeps the current page number, unlike a new search.
        tbSearch.Text = "";
        ReloadTableData();
        btClearSearch.Enabled = false;
    }
    
    /// <summary>
    /// The clear button follows the text: it is enabled whenever the box holds any text.
    /// </summary>
    private void tbSearch_TextChanged(object sender, EventArgs e)
    {
        btClearSearch.Enabled = tbSearch.Text.Length > 0;
    }
    
    /// <summary>
    /// Enter behaves like the search button. Marking the key as handled stops the text box from
    /// processing it further.
    /// </summary>
    private void tbSearch_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            e.Handled = true;
            model.CurrentGridPage = 1;
            ReloadTableData();
        }
    }
    
    /// <summary>
    /// Central refresh for search, paging, page size, refresh, finished jobs and layout selection.
    /// It passes page, size and filter to the loader and starts an asynchronous load.
    /// </summary>
    private void ReloadTableData()
    {
        if (model.DataSource == null)
        {
            // With a loader present its own message display is reused. Without one, the grid is
            // rebuilt by hand as a read-only single-cell message.
            if (loader != null)
                loader.SetGridMessage("Keine Datenquelle ...", true);
            else
            {
                dgvMain.DataSource = null;
                dgvMain.Columns.Clear();
                dgvMain.Rows.Clear();
                dgvMain.Columns.Add("Text", null);
                dgvMain.Rows.Add("Keine Datenquelle ...");
                dgvMain.ReadOnly = true;
                dgvMain.AllowUserToAddRows = false;
                dgvMain.AllowUserToDeleteRows = false;
                dgvMain.AllowUserToOrderColumns = false;
                dgvMain.AllowUserToResizeColumns = false;
                dgvMain.AllowUserToResizeRows = false;
                dgvMain.ColumnHeadersVisible = false;
                dgvMain.RowHeadersVisible = false;
            }
            
            return;
        }

        // A non-null data source only ever comes from LoadDataSource, which creates the loader in
        // the same step, so the loader is set here.
        if (loader.IsFinished && loader.ColumnOrderChanged)
            loader.InvokeSaveColumnOrder();
    
        // The buttons are disabled with isLoading true. The grid's DataSourceChanged event later
        // calls the same method with false.
        UpdateMainDataComponents(true);
            
        loader.PageIndex = model.CurrentGridPage;
        loader.PageSize = model.PageSize;
        loader.FilterText = tbSearch.Text;
        // Runs after the page index, page size and filter are set, so the load request uses all
        // three current values.
        loader.InvokeLoadData();
    }

    private void OnDataSourceChanged(object? sender, EventArgs e)
    {
        UpdateMainDataComponents(false);
    }
    
    private void DgvMainOnDataError(object? sender, DataGridViewDataErrorEventArgs e)
    {
        // Only errors that would otherwise be thrown are logged. The exception is still left to
        // the grid's default handling.
        if (!e.ThrowException)
            return;
        
        logger.Error("{type} in MainForm at column {col}, row {row}. Message: '{msg}'", 
            e.Exception?.GetType().Name, e.ColumnIndex, e.RowIndex, e.Exception?.Message);
    }
    
    /// <summary>
    /// With isLoading false on page 1 of 3, First and Prev are disabled while Next and Last are
    /// enabled. On page 3 of 3 it is the other way round. With isLoading true, all six refresh,
    /// search and paging buttons are disabled.
    /// </summary>
    private void UpdateMainDataComponents(bool isLoading)
    {
        btMainRefresh.Enabled = !isLoading;
        btSearch.Enabled = !isLoading;
        
        btMainFirst.Enabled = !isLoading && model.CurrentGridPage > 1;
        btMainPrev.Enabled = !isLoading && model.CurrentGridPage > 1;
        // The null-forgiving operator assumes a loader exists whenever this runs. The
        // no-data-source path in ReloadTableData returns before reaching this method.
        btMainLast.Enabled = !isLoading && model.CurrentGridPage < loader!.TotalPages;
        btMainNext.Enabled = !isLoading && model.CurrentGridPage < loader!.TotalPages;
        
        UpdatePrintButtonState();
        
        // Shows the loader's own page index, for example "2 von 5", not model.CurrentGridPage.
        lbMainPage.Text = loader!.PageIndex + @" von " + loader.TotalPages;
        // "<keins>" is shown when no layout is selected.
        lbMainDataSourceLabel.Text = @"Layout: " + (model.SelectedLayout?.Name ?? "<keins>") + 
                                     @", Datenquelle: " + model.DataSourceName +
                                     @", " + loader.TotalRecords + @" Datensätze";
    }

    /// <summary>
    /// Print and preview depend on the cell selection and the selected layout, so both are
    /// re-evaluated together.
    /// </summary>
    private void UpdatePrintButtonState()
    {
        printCardCommand?.NotifyCanExecuteChanged();
        previewCardCommand?.NotifyCanExecuteChanged();
    }

    private void dgvMain_SelectionChanged(object sender, EventArgs e)
    {
        UpdatePrintButtonState();
    }

    /// <summary>
    /// ShowPreviewForm returns early when there is no layout or data source, so a double-click on a
    /// message row opens nothing.
    /// </summary>
    private void dgvMain_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        previewCardCommand?.Execute(null);
    }

    private void btMainRefresh_Click(object sender, EventArgs e)
    {
        ReloadTableData();
    }
    
    /// <summary>
    /// Reloads only when the grid is not already on page 1.
    /// </summary>
    private void btMainFirst_Click(object sender, EventArgs e)
    {
        if(model.CurrentGridPage > 1)
        {
            model.CurrentGridPage = 1;
            ReloadTableData();
        }
    }

    /// <summary>
    /// For example, going from page 3 back to page 2 reloads once. On page 1 nothing happens.
    /// </summary>
    private void btMainPrev_Click(object sender, EventArgs e)
    {
        if(model.CurrentGridPage > 1)
        {
            model.CurrentGridPage--;
            ReloadTableData();
        }
    }

    private void btMainNext_Click(object sender, EventArgs e)
    {
        // Advances only while the rows already paged past are fewer than the total, e.g. page 3 of
        // size 50 with 160 records gives 150 < 160, so page 4 exists. A null loader makes the
        // comparison false and nothing happens.
        if(model.CurrentGridPage * model.PageSize < loader?.TotalRecords)
        {
            model.CurrentGridPage++;
            ReloadTableData();
        }
    }
    
    private void btMainLast_Click(object sender, EventArgs e)
    {
        // Uses the same test as the next-page button, so the last page is only reached while more
        // records remain beyond the current page.
        if(model.CurrentGridPage * model.PageSize < loader?.TotalRecords)
        {
            // Getting here means the null-conditional comparison above was true, so loader is not
            // null.
            model.CurrentGridPage = loader.TotalPages;
            ReloadTableData();
        }
    }
    
    private void PageSize_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // The combo holds boxed ints from DataGridViewLoader.PageSizes. Any other item is ignored.
        if(tscb_PageSize.SelectedItem is not int size)
            return;
        
        // Unlike a new search, a change of page size keeps the current page number.
        model.PageSize = size;
        ReloadTableData();
    }

    /// <summary>
    /// The printer name comes from the caller, which is either the hardware combo box text or a
    /// per-printer menu item. One job is queued for each distinct row.
    /// </summary>
    private void PrintRecord(string printer)
    {
        // can not print if there is no selected cell
        if (dgvMain.SelectedCells.Count == 0)
            return;
        
        // can not print if there is no datasource
        if (model.DataSource == null)
            return;
        
        var layoutName = model.SelectedLayout?.Name;
        if (layoutName == null)
        {
            logger.Warning("No layout selected.");
            return;
        }
        
        // iterate over every selected row, get the value of its primary key as a list
        // and enqueue a job for each
        var indices = new HashSet<int>();
        // Several selected cells in the same row count once. For example, cells in rows 4, 4 and 7
        // give the set {4, 7} and two jobs, each with SkipDelay false. A single row gives one job
        // with SkipDelay true.
        foreach (DataGridViewCell cell in dgvMain.SelectedCells)
            indices.Add(cell.RowIndex);
        
        foreach (var index in indices)
        {
            // The primary key cell is found by column name, so the grid must contain the data
            // source's primary key column.
            var pkCell = dgvMain.Rows[index].Cells[model.DataSource.PrimaryKeyColumnName];
            // Rows whose primary key cell is empty are skipped, since no record can be looked up
            // for them.
            if (pkCell.Value == null)
                continue;
            
            // JobIssuer.Manual marks the job as started from this form.
            var printJob = new PrintJob(new PrimaryKey(model.DataSource.PrimaryKeyColumnName, pkCell.Value), JobIssuer.Manual)
            {
                LayoutName = layoutName,
                PrinterName = printer,
                SkipDelay = indices.Count == 1,
            };

            // A failed enqueue is logged, and the loop goes on with the remaining rows.
            try
            {
                PrintQueueWorker.Enqueue(printJob);
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Error while printing card in trigger loop.");
            }
        }
    }
    
    private async Task ShowPreviewForm(CancellationToken ct)
    {
        if(model.SelectedLayout == null || model.DataSource == null)
            return;
        
        try
        {
            // The double-click handler stays detached while the preview is open so repeated double
            // clicks cannot start a second preview. The finally block always reattaches it.
            dgvMain.CellDoubleClick -= dgvMain_CellDoubleClick;
            
            // Cells whose OwningRow is null are dropped before the primary keys are built from the
            // rows.
            IEnumerable<DataGridViewRow> lst = dgvMain.SelectedCells
                .Cast<DataGridViewCell>()
                .Where(p => p.OwningRow != null)
                .Select(p => p.OwningRow);
            
            // lst holds a row once for each of its selected cells. Unlike PrintRecord, nothing
            // here removes duplicates before BuildPrimaryKey.
            var keys = DataGridViewUtils.BuildPrimaryKey(lst, model.DataSource);
            
            var ctx = SystemDbContextFactory.Build();
            try
            {
                var layout = await new LayoutService(ctx)
                    .LoadLayoutAsync(model.SelectedLayout.Name, false, ct);
                
                // If no layout is found by that name, nothing is shown and no error is raised.
                if (layout != null) 
                    await DesignerUtils.PreviewReportAsync(layout, keys, ct);
            }
            finally
            {
                await ctx.DisposeAsync();
            }
        }
        catch (Exception ex)
        {
            // Any exception during key building, layout loading or preview is reported through
            // ErrorForm instead of being rethrown.
            await ErrorForm.ShowAsync(ex, null, true);
        }
        finally
        {
            dgvMain.CellDoubleClick += dgvMain_CellDoubleClick;
        }
    }
    
    /// <summary>
    /// Opens modally on the requested tab, which defaults to 0 for devices.
    /// </summary>
    private void ShowSettingsForm(int tabPage = 0)
    {
        using var dialog = new SettingsForm();
        dialog.ShowDialog(tabPage, this);
        // Settings may have changed layouts or hardware, so the tree and printer lists are rebuilt
        // afterwards.
        this.SafeInvokeAsync(ReloadSystemDataAsync, cts.Token);
    }
    
    private void ShowInfoForm()
    {
        using var dialog = new InfoForm();
        dialog.ShowDialog(this);
    }

    private void ShowUserForm()
    {
        using var dialog = new UserManagementForm();
        dialog.ShowDialog();
    }

    /// <summary>
    /// Answering No, or closing the connection dialog without OK, leaves the stored connection
    /// unchanged.
    /// </summary>
    private void ShowSysDatabaseForm()
    {
        if (MessageBox.Show(
                this,
                "Wollen Sie die Verbindung zur Systemdatenbank anpassen?" + 
                "\nDie Software muss danach neu gestartet werden.",
                "Verbindung bearbieten",
                MessageBoxButtons.YesNo) != DialogResult.Yes)
            return;

        using var dialog = new ConnectionForm();
        if(dialog.ShowDialog(this) != DialogResult.OK)
            return;
        
        AppSettings.SetConnectionString(dialog.Provider, dialog.ConnectionString);
        // The new connection string takes effect only after a restart, so the process exits right
        // after saving it.
        Environment.Exit(0);
    }
    
    /// <summary>
    /// Answering No, or leaving the licence dialog without OK, keeps the application running
    /// without any change.
    /// </summary>
    private void ShowLicenseForm()
    {
        if (MessageBox.Show(
                this,
                "Wollen Sie eine neue Lizenzdatei laden?" + 
                "\nDie alte Lizenz geht dabei verlohren." +
                "\nDie Software muss danach neu gestartet werden.",
                "Verbindung bearbieten",
                MessageBoxButtons.YesNo) != DialogResult.Yes)
            return;

        using var dialog = new LicenseForm(false);
        // A loaded licence takes effect only after a restart, so the process exits once the dialog
        // returns OK.
        if (dialog.ShowDialog(this) == DialogResult.OK)
            Environment.Exit(0);
    }

    /// <summary>
    /// The selection work is async, so it runs through SafeInvokeAsync with the form's token.
    /// </summary>
    private void tv_Layouts_AfterSelect(object sender, TreeViewEventArgs e)
    {
        this.SafeInvokeAsync(LayoutsAfterSelectAsync, cts.Token);
    }

    private async ValueTask LayoutsAfterSelectAsync(CancellationToken ct)
    {
        // Category nodes are not SelectLayoutTreeNode, so selecting one disables layout editing
        // and leaves the current layout in place.
        var node = tv_Layouts.SelectedNode as SelectLayoutTreeNode;
        menu_EditLayout.Enabled = node != null;
        if (node == null)
            return;
            
        // The data source has to load before the encode definitions and the table reload, because
        // ReloadTableData reads the data source and the loader that LoadDataSource sets up.
        model.SelectedLayout = node.Model;
        await LoadDataSource(model.SelectedLayout, ct);
        await LoadEncodeDefinition(model.SelectedLayout, ct);
        ReloadTableData();
    }

    /// <summary>
    /// Each keystroke triggers a full reload of layouts and hardware with the current filter text.
    /// </summary>
    private void toolStripTextBox_FilterLayouts_TextChanged(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(ReloadSystemDataAsync, cts.Token);
    }
    
    private void dgvMain_MouseDown(object sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Right)
            return;
        
        // The context menu appears only after a successful load, so it never acts on the
        // placeholder message row.
        if (loader is not { DataLoadSuccess: true })
            return;
        
        // The mouse position is relative to the grid, which is what HitTest expects.
        var hit = dgvMain.HitTest(e.X, e.Y);
        // ignore clicks on the row header or the column header
        if (hit is { RowIndex: >= 0, ColumnIndex: >= 0 })
        {
            var cell = dgvMain.Rows[hit.RowIndex].Cells[hit.ColumnIndex];

            // A right-click outside the current selection selects just that cell, while a click
            // inside keeps a multi-cell selection for batch printing.
            if (!dgvMain.SelectedCells.Contains(cell))
            {
                dgvMain.ClearSelection();
                cell.Selected = true;
                dgvMain.CurrentCell = cell;
            }

            // The menu opens at the click point, and its preview and print items act on the
            // selection as adjusted above.
            contextMenu_Data.Show(dgvMain, e.Location);
        }
    }

    private async Task EditHardwareConfigAsync(CancellationToken ct)
    {
        if(this.model.HardwareDefinition == null)
            return;

        // The dialog edits a clone, so cancelling leaves the current definition untouched. The
        // clone replaces it only after a successful save.
        var model = this.model.HardwareDefinition.Clone();
        
        // don't allow changing the hardware's host, this can only be done in the service settings
        using var dialog = new HardwareForm(model, true);
        if (await dialog.ShowDialogAsync(this) != DialogResult.OK)
            return;
        
        var ctx = SystemDbContextFactory.Build();
        try
        {
            // Update attaches the clone to the new context as modified before
            // SaveHardwareDefinitionAsync writes it.
            ctx.Update(model);
            await ctx.SaveHardwareDefinitionAsync(model, ct);
            // If saving throws, this line is skipped and the previous definition stays in the
            // model.
            this.model.HardwareDefinition = model;
        }
        finally
        {
            await ctx.DisposeAsync();
        }
    }
    
    /// <summary>
    /// Works only on layout nodes with an id of at least 1. Category nodes and unsaved layouts are
    /// ignored.
    /// </summary>
    private void EditLayoutClick(object sender, EventArgs e)
    {
        var layoutNode = tv_Layouts.SelectedNode as SelectLayoutTreeNode;
        if (layoutNode == null)
            return;
            
        var layoutId = layoutNode.Model.Id;
        // Ids below 1 are treated as having no stored layout to edit.
        if(layoutId < 1)
            return;

        var form = new LayoutForm(layoutId, false);
        form.ShowDialog(this);
    }
    
    /// <summary>
    /// InitializeComponent attaches this to SelectedIndexChanged of the combo box, despite the
    /// handler's name.
    /// </summary>
    private void cb_HardwareName_TextChanged(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(LoadHardwareConfig, cts.Token);
    }

    /// <summary>
    /// If the query returns no value, HardwareDefinition becomes null and the edit-hardware command
    /// is disabled at the next notification.
    /// </summary>
    private async ValueTask LoadHardwareConfig(CancellationToken ct)
    {
        var name = cb_HardwareName.Text;
        // Returns early when the name is not one of this host's hardware entries, or when it is
        // already the loaded definition, so selecting the same entry again does not query the
        // database.
        if(!model.HardwareNames.Contains(name) || (model.HardwareDefinition?.Name.Equals(name) ?? false))
            return;
        
        var ctx = SystemDbContextFactory.Build();
        try
        {
            var request = await ctx.GetHardwareDefinitionForHostAsync(name, Environment.MachineName, ct);

            model.HardwareDefinition = request.Value;
            
            editHardwareCommand?.NotifyCanExecuteChanged();
            
            ejectCardCommand?.NotifyCanExecuteChanged();
            feedCardCommand?.NotifyCanExecuteChanged();
            readMasterCommand?.NotifyCanExecuteChanged();
        }
        finally
        {
            await ctx.DisposeAsync();
        }
    }
    
    /// <summary>
    /// Passes the current layout's encode definitions and the model's encoder to the modal token
    /// dialog.
    /// </summary>
    private void ReadMasterClicked()
    {
        using var dialog = new AddMasterTokensForm(model.EncodeDefinitions, model.Encoder!);
        dialog.ShowDialog(this);
    }
    
    /// <summary>
    /// A new BackgroundWorker is created for each click. directionIn chooses between feeding the
    /// card in and ejecting it.
    /// </summary>
    private void ExecPrinterCommand(PrinterConfiguration printer, bool directionIn)
    {
        var worker = new BackgroundWorker() { WorkerSupportsCancellation = true };
        
        // The printer is driven on a background thread so the UI stays responsive. Disconnect
        // always runs in finally, even when connect fails.
        worker.DoWork += (_, _) =>
        {
            CardPrinter? cardPrinter = null;
            try
            {
                // The printer is created from the configuration's printer name, and connect and
                // move run on the worker thread.
                cardPrinter = PrinterManager.Create(printer.PrinterName, null, null);
                
                var tmp = cardPrinter.Connect();

                if (tmp.IsSuccess())
                    logger.Information("Printer Connect: {msg}", tmp.Message);
                else
                {
                    MessageBox.Show(this,
                        $"Konnte Karte nicht mit dem Drucker bewegen. Grund:\n{tmp.Message}",
                        @"Druckerfehler",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    
                    logger.Error("Printer Connect: {msg}", tmp.Message);
                    return;
                }

                // True feeds a card in through MoveCard (to the contactless encoding position), and
                // false ejects it.
                tmp = directionIn ?
                    cardPrinter.MoveCard(MoveDestination.ContactlessEncoding) :
                    cardPrinter.EjectCard(EjectDestination.Eject);
                
                if (tmp.IsSuccess())
                    logger.Information("Printer MoveCard: {msg}", tmp.Message);
                else
                {
                    MessageBox.Show(this, 
                        $"Konnte Karte nicht mit dem Drucker bewegen. Grund:\n{tmp.Message}", 
                        @"Druckerfehler", 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                    
                    logger.Error("Printer MoveCard: {msg}", tmp.Message);
                }
            }
            finally
            {
                cardPrinter?.Disconnect();
            }
        };

        worker.RunWorkerCompleted += (_, args) =>
        {
            // Exceptions thrown inside DoWork surface here on the UI thread instead of being lost.
            if (args.Error != null)
            {
                MessageBox.Show(this, args.Error.Message, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        };

        worker.RunWorkerAsync();
    }

    /// <summary>
    /// Disposes components, which owns the image list, the tooltip and both context menus, before
    /// the base form disposes its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the window: a bottom status strip and a horizontal split with the log grid below. The
    /// upper part splits into the filterable layout tree on the left and the data grid with its
    /// toolbar and status strip on the right. The handlers used above are also attached here.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
        statusStrip = new StatusStrip();
        toolStripStatusLabel_User = new ToolStripStatusLabel();
        toolStripStatusLabel_Database = new ToolStripStatusLabel();
        toolStripStatusLabel_Spacer = new ToolStripStatusLabel();
        toolStripStatusLabel_Copyright = new ToolStripStatusLabel();
        imageList_LayoutView = new ImageList(components);
        toolTip = new ToolTip(components);
        stripContainer_Main = new ToolStripContainer();
        splitContainer_Main = new SplitContainer();
        splitContainer_LayoutData = new SplitContainer();
        toolStripContainer_SelectLayout = new ToolStripContainer();
        tv_Layouts = new TreeView();
        contextMenu_Layouts = new ContextMenuStrip(components);
        menu_EditLayout = new ToolStripMenuItem();
        toolStrip_SelectLayouts = new ToolStrip();
        toolStripLabel1 = new ToolStripLabel();
        toolStripTextBox_FilterLayouts = new ToolStripTextBox();
        stripContainer_DataOverview = new ToolStripContainer();
        statusStrip_DataOverview = new StatusStrip();
        lbMainDataSourceLabel = new ToolStripStatusLabel();
        dgvMain = new DataGridView();
        toolStrip_DataOverview = new ToolStrip();
        btPreview = new ToolStripButton();
        tbt_Print = new ToolStripDropDownButton();
        btn_Print = new ToolStripMenuItem();
        btn_HardwareConfig = new ToolStripMenuItem();
        toolStripSeparator1 = new ToolStripSeparator();
        btn_FeedCard = new ToolStripMenuItem();
        btn_EjectCard = new ToolStripMenuItem();
        btn_ReadMaster = new ToolStripMenuItem();
        cb_HardwareName = new ToolStripComboBox();
        tbt_EditHardware = new ToolStripButton();
        toolStripSeparator4 = new ToolStripSeparator();
        btMainRefresh = new ToolStripButton();
        tbSearch = new ToolStripTextBox();
        btClearSearch = new ToolStripButton();
        btSearch = new ToolStripButton();
        toolStripSeparator3 = new ToolStripSeparator();
        btMainFirst = new ToolStripButton();
        btMainPrev = new ToolStripButton();
        lbMainPage = new ToolStripLabel();
        btMainNext = new ToolStripButton();
        btMainLast = new ToolStripButton();
        tscb_PageSize = new ToolStripComboBox();
        logDataGridView1 = new LogDataGridView();
        menu_Main = new MenuStrip();
        menu_Settings = new ToolStripMenuItem();
        menu_Devices = new ToolStripMenuItem();
        menu_DataSources = new ToolStripMenuItem();
        menu_Layouts = new ToolStripMenuItem();
        menu_Triggers = new ToolStripMenuItem();
        menu_Functions = new ToolStripMenuItem();
        menu_Seperator1 = new ToolStripSeparator();
        menu_UserManagement = new ToolStripMenuItem();
        menu_SysDatabase = new ToolStripMenuItem();
        menu_License = new ToolStripMenuItem();
        menu_Info = new ToolStripMenuItem();
        contextMenu_Data = new ContextMenuStrip(components);
        menu_Preview = new ToolStripMenuItem();
        menu_Print = new ToolStripMenuItem();
        statusStrip.SuspendLayout();
        stripContainer_Main.ContentPanel.SuspendLayout();
        stripContainer_Main.TopToolStripPanel.SuspendLayout();
        stripContainer_Main.SuspendLayout();
        ((ISupportInitialize)splitContainer_Main).BeginInit();
        splitContainer_Main.Panel1.SuspendLayout();
        splitContainer_Main.Panel2.SuspendLayout();
        splitContainer_Main.SuspendLayout();
        ((ISupportInitialize)splitContainer_LayoutData).BeginInit();
        splitContainer_LayoutData.Panel1.SuspendLayout();
        splitContainer_LayoutData.Panel2.SuspendLayout();
        splitContainer_LayoutData.SuspendLayout();
        toolStripContainer_SelectLayout.ContentPanel.SuspendLayout();
        toolStripContainer_SelectLayout.TopToolStripPanel.SuspendLayout();
        toolStripContainer_SelectLayout.SuspendLayout();
        contextMenu_Layouts.SuspendLayout();
        toolStrip_SelectLayouts.SuspendLayout();
        stripContainer_DataOverview.BottomToolStripPanel.SuspendLayout();
        stripContainer_DataOverview.ContentPanel.SuspendLayout();
        stripContainer_DataOverview.TopToolStripPanel.SuspendLayout();
        stripContainer_DataOverview.SuspendLayout();
        statusStrip_DataOverview.SuspendLayout();
        ((ISupportInitialize)dgvMain).BeginInit();
        toolStrip_DataOverview.SuspendLayout();
        menu_Main.SuspendLayout();
        contextMenu_Data.SuspendLayout();
        SuspendLayout();
        // 
        // statusStrip
        // 
        statusStrip.BackColor = Color.FromArgb(240, 243, 246);
        statusStrip.Font = new Font("Segoe UI", 9F);
        statusStrip.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel_User, toolStripStatusLabel_Database, toolStripStatusLabel_Spacer, toolStripStatusLabel_Copyright });
        statusStrip.Location = new Point(0, 639);
        statusStrip.Name = "statusStrip";
        statusStrip.RenderMode = ToolStripRenderMode.ManagerRenderMode;
        statusStrip.Size = new Size(1084, 22);
        statusStrip.TabIndex = 2;
        statusStrip.Text = "statusStrip";
        // 
        // toolStripStatusLabel_User
        // 
        toolStripStatusLabel_User.ForeColor = Color.FromArgb(60, 60, 60);
        toolStripStatusLabel_User.Image = Resources.User;
        toolStripStatusLabel_User.Name = "toolStripStatusLabel_User";
        toolStripStatusLabel_User.Size = new Size(121, 17);
        toolStripStatusLabel_User.Text = "Benutzer: Anonym";
        // 
        // toolStripStatusLabel_Database
        // 
        toolStripStatusLabel_Database.ForeColor = Color.FromArgb(60, 60, 60);
        toolStripStatusLabel_Database.Image = Resources.ConnectToDatabase;
        toolStripStatusLabel_Database.Name = "toolStripStatusLabel_Database";
        toolStripStatusLabel_Database.Padding = new Padding(12, 0, 0, 0);
        toolStripStatusLabel_Database.Size = new Size(104, 17);
        toolStripStatusLabel_Database.Text = "System-DB: -";
        // 
        // toolStripStatusLabel_Spacer
        // 
        toolStripStatusLabel_Spacer.ForeColor = Color.FromArgb(60, 60, 60);
        toolStripStatusLabel_Spacer.Name = "toolStripStatusLabel_Spacer";
        toolStripStatusLabel_Spacer.Size = new Size(651, 17);
        toolStripStatusLabel_Spacer.Spring = true;
        // 
        // toolStripStatusLabel_Copyright
        // 
        toolStripStatusLabel_Copyright.ForeColor = Color.FromArgb(100, 100, 100);
        toolStripStatusLabel_Copyright.Name = "toolStripStatusLabel_Copyright";
        toolStripStatusLabel_Copyright.Size = new Size(193, 17);
        toolStripStatusLabel_Copyright.Text = "favor.ID - © Example Systems GmbH";
        toolStripStatusLabel_Copyright.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // imageList_LayoutView
        // 
        imageList_LayoutView.ColorDepth = ColorDepth.Depth32Bit;
        imageList_LayoutView.ImageStream = (ImageListStreamer)resources.GetObject("imageList_LayoutView.ImageStream");
        imageList_LayoutView.TransparentColor = Color.Transparent;
        imageList_LayoutView.Images.SetKeyName(0, "FolderClosed.png");
        imageList_LayoutView.Images.SetKeyName(1, "FolderOpened.png");
        imageList_LayoutView.Images.SetKeyName(2, "IdBadge.png");
        imageList_LayoutView.Images.SetKeyName(3, "IdBadgeRfid.png");
        // 
        // toolTip
        // 
        toolTip.AutoPopDelay = 20000;
        toolTip.InitialDelay = 500;
        toolTip.ReshowDelay = 100;
        // 
        // stripContainer_Main
        // 
        stripContainer_Main.ContentPanel.Controls.Add(splitContainer_Main);
        stripContainer_Main.ContentPanel.Size = new Size(1084, 615);
        stripContainer_Main.Dock = DockStyle.Fill;
        stripContainer_Main.Location = new Point(0, 0);
        stripContainer_Main.Name = "stripContainer_Main";
        stripContainer_Main.Size = new Size(1084, 639);
        stripContainer_Main.TabIndex = 17;
        stripContainer_Main.Text = "stripContainer_Main";
        stripContainer_Main.TopToolStripPanel.Controls.Add(menu_Main);
        // 
        // splitContainer_Main
        // 
        splitContainer_Main.Dock = DockStyle.Fill;
        splitContainer_Main.Location = new Point(0, 0);
        splitContainer_Main.Name = "splitContainer_Main";
        splitContainer_Main.Orientation = Orientation.Horizontal;
        splitContainer_Main.Panel1.Controls.Add(splitContainer_LayoutData);
        splitContainer_Main.Panel2.Controls.Add(logDataGridView1);
        splitContainer_Main.Size = new Size(1084, 615);
        splitContainer_Main.SplitterDistance = 381;
        splitContainer_Main.SplitterWidth = 6;
        splitContainer_Main.TabIndex = 13;
        // 
        // splitContainer_LayoutData
        // 
        splitContainer_LayoutData.Dock = DockStyle.Fill;
        splitContainer_LayoutData.Location = new Point(0, 0);
        splitContainer_LayoutData.Name = "splitContainer_LayoutData";
        splitContainer_LayoutData.Panel1.Controls.Add(toolStripContainer_SelectLayout);
        splitContainer_LayoutData.Panel2.Controls.Add(stripContainer_DataOverview);
        splitContainer_LayoutData.Size = new Size(1084, 381);
        splitContainer_LayoutData.SplitterDistance = 229;
        splitContainer_LayoutData.SplitterWidth = 6;
        splitContainer_LayoutData.TabIndex = 2;
        // 
        // toolStripContainer_SelectLayout
        // 
        toolStripContainer_SelectLayout.ContentPanel.Controls.Add(tv_Layouts);
        toolStripContainer_SelectLayout.ContentPanel.Size = new Size(229, 356);
        toolStripContainer_SelectLayout.Dock = DockStyle.Fill;
        toolStripContainer_SelectLayout.Location = new Point(0, 0);
        toolStripContainer_SelectLayout.Name = "toolStripContainer_SelectLayout";
        toolStripContainer_SelectLayout.Size = new Size(229, 381);
        toolStripContainer_SelectLayout.TabIndex = 1;
        toolStripContainer_SelectLayout.Text = "toolStripContainer_SelectLayout";
        toolStripContainer_SelectLayout.TopToolStripPanel.Controls.Add(toolStrip_SelectLayouts);
        // 
        // tv_Layouts
        // 
        tv_Layouts.BorderStyle = BorderStyle.None;
        tv_Layouts.ContextMenuStrip = contextMenu_Layouts;
        tv_Layouts.Dock = DockStyle.Fill;
        tv_Layouts.Font = new Font("Segoe UI", 9F);
        tv_Layouts.FullRowSelect = true;
        tv_Layouts.HideSelection = false;
        tv_Layouts.ImageIndex = 0;
        tv_Layouts.ImageList = imageList_LayoutView;
        tv_Layouts.ItemHeight = 24;
        tv_Layouts.Location = new Point(0, 0);
        tv_Layouts.Name = "tv_Layouts";
        tv_Layouts.SelectedImageIndex = 0;
        tv_Layouts.Size = new Size(229, 356);
        tv_Layouts.TabIndex = 0;
        tv_Layouts.AfterSelect += tv_Layouts_AfterSelect;
        // 
        // contextMenu_Layouts
        // 
        contextMenu_Layouts.Font = new Font("Segoe UI", 9F);
        contextMenu_Layouts.Items.AddRange(new ToolStripItem[] { menu_EditLayout });
        contextMenu_Layouts.Name = "contextMenu_Layouts";
        contextMenu_Layouts.Size = new Size(170, 26);
        // 
        // menu_EditLayout
        // 
        menu_EditLayout.Image = Resources.Edit;
        menu_EditLayout.Name = "menu_EditLayout";
        menu_EditLayout.Size = new Size(169, 22);
        menu_EditLayout.Text = "Layout bearbeiten";
        menu_EditLayout.Click += EditLayoutClick;
        // 
        // toolStrip_SelectLayouts
        // 
        toolStrip_SelectLayouts.BackColor = Color.FromArgb(245, 247, 250);
        toolStrip_SelectLayouts.Dock = DockStyle.None;
        toolStrip_SelectLayouts.Font = new Font("Segoe UI", 9F);
        toolStrip_SelectLayouts.GripStyle = ToolStripGripStyle.Hidden;
        toolStrip_SelectLayouts.Items.AddRange(new ToolStripItem[] { toolStripLabel1, toolStripTextBox_FilterLayouts });
        toolStrip_SelectLayouts.Location = new Point(0, 0);
        toolStrip_SelectLayouts.Name = "toolStrip_SelectLayouts";
        toolStrip_SelectLayouts.RenderMode = ToolStripRenderMode.System;
        toolStrip_SelectLayouts.Size = new Size(229, 25);
        toolStrip_SelectLayouts.Stretch = true;
        toolStrip_SelectLayouts.TabIndex = 0;
        // 
        // toolStripLabel1
        // 
        toolStripLabel1.Image = Resources.Filter;
        toolStripLabel1.Name = "toolStripLabel1";
        toolStripLabel1.Padding = new Padding(4, 0, 0, 0);
        toolStripLabel1.Size = new Size(20, 22);
        toolStripLabel1.ToolTipText = "Layouts filtern";
        // 
        // toolStripTextBox_FilterLayouts
        // 
        toolStripTextBox_FilterLayouts.Name = "toolStripTextBox_FilterLayouts";
        toolStripTextBox_FilterLayouts.Size = new Size(180, 25);
        toolStripTextBox_FilterLayouts.TextChanged += toolStripTextBox_FilterLayouts_TextChanged;
        // 
        // stripContainer_DataOverview
        // 
        stripContainer_DataOverview.BottomToolStripPanel.Controls.Add(statusStrip_DataOverview);
        stripContainer_DataOverview.ContentPanel.Controls.Add(dgvMain);
        stripContainer_DataOverview.ContentPanel.Size = new Size(849, 332);
        stripContainer_DataOverview.Dock = DockStyle.Fill;
        stripContainer_DataOverview.LeftToolStripPanelVisible = false;
        stripContainer_DataOverview.Location = new Point(0, 0);
        stripContainer_DataOverview.Name = "stripContainer_DataOverview";
        stripContainer_DataOverview.RightToolStripPanelVisible = false;
        stripContainer_DataOverview.Size = new Size(849, 381);
        stripContainer_DataOverview.TabIndex = 1;
        stripContainer_DataOverview.Text = "stripContainer_DataOverview";
        stripContainer_DataOverview.TopToolStripPanel.Controls.Add(toolStrip_DataOverview);
        stripContainer_DataOverview.TopToolStripPanel.RenderMode = ToolStripRenderMode.Professional;
        // 
        // statusStrip_DataOverview
        // 
        statusStrip_DataOverview.BackColor = Color.FromArgb(245, 247, 250);
        statusStrip_DataOverview.Dock = DockStyle.None;
        statusStrip_DataOverview.Font = new Font("Segoe UI", 8.25F);
        statusStrip_DataOverview.Items.AddRange(new ToolStripItem[] { lbMainDataSourceLabel });
        statusStrip_DataOverview.Location = new Point(0, 0);
        statusStrip_DataOverview.Name = "statusStrip_DataOverview";
        statusStrip_DataOverview.Size = new Size(849, 22);
        statusStrip_DataOverview.SizingGrip = false;
        statusStrip_DataOverview.TabIndex = 0;
        // 
        // lbMainDataSourceLabel
        // 
        lbMainDataSourceLabel.ForeColor = Color.FromArgb(70, 70, 70);
        lbMainDataSourceLabel.Image = Resources.DataSource;
        lbMainDataSourceLabel.Name = "lbMainDataSourceLabel";
        lbMainDataSourceLabel.Size = new Size(89, 17);
        lbMainDataSourceLabel.Text = "Datenquelle:";
        // 
        // dgvMain
        // 
        dgvMain.AllowUserToAddRows = false;
        dgvMain.AllowUserToDeleteRows = false;
        dgvMain.AllowUserToOrderColumns = true;
        dgvMain.Dock = DockStyle.Fill;
        dgvMain.EnableHeadersVisualStyles = false;
        dgvMain.GridColor = Color.FromArgb(228, 232, 238);
        dgvMain.Location = new Point(0, 0);
        dgvMain.Name = "dgvMain";
        dgvMain.ReadOnly = true;
        dgvMain.RowHeadersVisible = false;
        dgvMain.RowHeadersWidth = 51;
        dgvMain.RowTemplate.ReadOnly = true;
        dgvMain.RowTemplate.Resizable = DataGridViewTriState.True;
        dgvMain.SelectionMode = DataGridViewSelectionMode.CellSelect;
        dgvMain.ShowEditingIcon = false;
        dgvMain.Size = new Size(849, 332);
        dgvMain.TabIndex = 0;
        dgvMain.CellDoubleClick += dgvMain_CellDoubleClick;
        dgvMain.DataError += DgvMainOnDataError;
        dgvMain.SelectionChanged += dgvMain_SelectionChanged;
        dgvMain.MouseDown += dgvMain_MouseDown;
        // 
        // toolStrip_DataOverview
        // 
        toolStrip_DataOverview.BackColor = Color.FromArgb(245, 247, 250);
        toolStrip_DataOverview.Dock = DockStyle.None;
        toolStrip_DataOverview.Font = new Font("Segoe UI", 9F);
        toolStrip_DataOverview.GripStyle = ToolStripGripStyle.Hidden;
        toolStrip_DataOverview.Items.AddRange(new ToolStripItem[] { btPreview, tbt_Print, cb_HardwareName, tbt_EditHardware, toolStripSeparator4, btMainRefresh, tbSearch, btClearSearch, btSearch, toolStripSeparator3, btMainFirst, btMainPrev, lbMainPage, btMainNext, btMainLast, tscb_PageSize });
        toolStrip_DataOverview.Location = new Point(0, 0);
        toolStrip_DataOverview.Name = "toolStrip_DataOverview";
        toolStrip_DataOverview.Padding = new Padding(4, 2, 4, 2);
        toolStrip_DataOverview.RenderMode = ToolStripRenderMode.Professional;
        toolStrip_DataOverview.Size = new Size(849, 27);
        toolStrip_DataOverview.Stretch = true;
        toolStrip_DataOverview.TabIndex = 0;
        // 
        // btPreview
        // 
        btPreview.DisplayStyle = ToolStripItemDisplayStyle.Image;
        btPreview.Enabled = false;
        btPreview.Image = Resources.Play;
        btPreview.ImageTransparentColor = Color.Magenta;
        btPreview.Name = "btPreview";
        btPreview.Size = new Size(23, 20);
        btPreview.Text = "Vorschau";
        btPreview.ToolTipText = "Druckvorschau anzeigen";
        // 
        // tbt_Print
        // 
        tbt_Print.DisplayStyle = ToolStripItemDisplayStyle.Image;
        tbt_Print.DropDownItems.AddRange(new ToolStripItem[] { btn_Print, btn_HardwareConfig, toolStripSeparator1, btn_FeedCard, btn_EjectCard, btn_ReadMaster });
        tbt_Print.Image = Resources.Print;
        tbt_Print.ImageTransparentColor = Color.Magenta;
        tbt_Print.Name = "tbt_Print";
        tbt_Print.Size = new Size(29, 20);
        tbt_Print.Text = "Drucken";
        tbt_Print.ToolTipText = "Auftrag drucken";
        // 
        // btn_Print
        // 
        btn_Print.Enabled = false;
        btn_Print.Image = Resources.Print;
        btn_Print.ImageTransparentColor = Color.Magenta;
        btn_Print.Name = "btn_Print";
        btn_Print.Size = new Size(201, 22);
        btn_Print.Text = "Drucken";
        // 
        // btn_HardwareConfig
        // 
        btn_HardwareConfig.Enabled = false;
        btn_HardwareConfig.Image = Resources.SettingsPanel;
        btn_HardwareConfig.ImageTransparentColor = Color.Magenta;
        btn_HardwareConfig.Name = "btn_HardwareConfig";
        btn_HardwareConfig.Size = new Size(201, 22);
        btn_HardwareConfig.Text = "Hardware-Einstellungen";
        // 
        // toolStripSeparator1
        // 
        toolStripSeparator1.Name = "toolStripSeparator1";
        toolStripSeparator1.Size = new Size(198, 6);
        // 
        // btn_FeedCard
        // 
        btn_FeedCard.Enabled = false;
        btn_FeedCard.Image = Resources.InputPin;
        btn_FeedCard.Name = "btn_FeedCard";
        btn_FeedCard.Size = new Size(201, 22);
        btn_FeedCard.Text = "Karte einziehen";
        // 
        // btn_EjectCard
        // 
        btn_EjectCard.Enabled = false;
        btn_EjectCard.Image = Resources.OutputPin;
        btn_EjectCard.Name = "btn_EjectCard";
        btn_EjectCard.Size = new Size(201, 22);
        btn_EjectCard.Text = "Karte auswerfen";
        // 
        // btn_ReadMaster
        // 
        btn_ReadMaster.Enabled = false;
        btn_ReadMaster.Image = Resources.Key;
        btn_ReadMaster.Name = "btn_ReadMaster";
        btn_ReadMaster.Size = new Size(201, 22);
        btn_ReadMaster.Text = "Master-Token einlesen";
        // 
        // cb_HardwareName
        // 
        cb_HardwareName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        cb_HardwareName.AutoCompleteSource = AutoCompleteSource.ListItems;
        cb_HardwareName.DropDownStyle = ComboBoxStyle.DropDownList;
        cb_HardwareName.Name = "cb_HardwareName";
        cb_HardwareName.Size = new Size(130, 23);
        cb_HardwareName.SelectedIndexChanged += cb_HardwareName_TextChanged;
        // 
        // tbt_EditHardware
        // 
        tbt_EditHardware.DisplayStyle = ToolStripItemDisplayStyle.Image;
        tbt_EditHardware.Image = Resources.SettingsPanel;
        tbt_EditHardware.ImageTransparentColor = Color.Magenta;
        tbt_EditHardware.Name = "tbt_EditHardware";
        tbt_EditHardware.Size = new Size(23, 20);
        tbt_EditHardware.Text = "Hardware-Einstellungen";
        // 
        // toolStripSeparator4
        // 
        toolStripSeparator4.Name = "toolStripSeparator4";
        toolStripSeparator4.Size = new Size(6, 23);
        // 
        // btMainRefresh
        // 
        btMainRefresh.DisplayStyle = ToolStripItemDisplayStyle.Image;
        btMainRefresh.Enabled = false;
        btMainRefresh.Image = Resources.Refresh;
        btMainRefresh.ImageTransparentColor = Color.Magenta;
        btMainRefresh.Name = "btMainRefresh";
        btMainRefresh.Size = new Size(23, 20);
        btMainRefresh.Text = "Aktualisieren";
        btMainRefresh.Click += btMainRefresh_Click;
        // 
        // tbSearch
        // 
        tbSearch.Name = "tbSearch";
        tbSearch.Size = new Size(180, 23);
        tbSearch.KeyDown += tbSearch_KeyDown;
        tbSearch.TextChanged += tbSearch_TextChanged;
        // 
        // btClearSearch
        // 
        btClearSearch.DisplayStyle = ToolStripItemDisplayStyle.Image;
        btClearSearch.Enabled = false;
        btClearSearch.Image = Resources.StatusOffline;
        btClearSearch.ImageTransparentColor = Color.Magenta;
        btClearSearch.Name = "btClearSearch";
        btClearSearch.Size = new Size(23, 20);
        btClearSearch.Text = "Suche löschen";
        btClearSearch.Click += btClearSearch_Click;
        // 
        // btSearch
        // 
        btSearch.DisplayStyle = ToolStripItemDisplayStyle.Image;
        btSearch.Image = Resources.Search;
        btSearch.ImageTransparentColor = Color.Magenta;
        btSearch.Name = "btSearch";
        btSearch.Size = new Size(23, 20);
        btSearch.Text = "Suchen";
        btSearch.Click += btSearch_Click;
        // 
        // toolStripSeparator3
        // 
        toolStripSeparator3.Name = "toolStripSeparator3";
        toolStripSeparator3.Size = new Size(6, 23);
        // 
        // btMainFirst
        // 
        btMainFirst.DisplayStyle = ToolStripItemDisplayStyle.Image;
        btMainFirst.Enabled = false;
        btMainFirst.Image = Resources.GoToFirst;
        btMainFirst.ImageTransparentColor = Color.Magenta;
        btMainFirst.Name = "btMainFirst";
        btMainFirst.Size = new Size(23, 20);
        btMainFirst.Text = "Erste Seite";
        btMainFirst.Click += btMainFirst_Click;
        // 
        // btMainPrev
        // 
        btMainPrev.DisplayStyle = ToolStripItemDisplayStyle.Image;
        btMainPrev.Enabled = false;
        btMainPrev.Image = Resources.Previous;
        btMainPrev.ImageTransparentColor = Color.Magenta;
        btMainPrev.Name = "btMainPrev";
        btMainPrev.Size = new Size(23, 20);
        btMainPrev.Text = "Vorherige Seite";
        btMainPrev.Click += btMainPrev_Click;
        // 
        // lbMainPage
        // 
        lbMainPage.Font = new Font("Segoe UI", 9F);
        lbMainPage.Name = "lbMainPage";
        lbMainPage.Size = new Size(45, 20);
        lbMainPage.Text = "1 von 1";
        // 
        // btMainNext
        // 
        btMainNext.DisplayStyle = ToolStripItemDisplayStyle.Image;
        btMainNext.Enabled = false;
        btMainNext.Image = Resources.Next;
        btMainNext.ImageTransparentColor = Color.Magenta;
        btMainNext.Name = "btMainNext";
        btMainNext.Size = new Size(23, 20);
        btMainNext.Text = "Nächste Seite";
        btMainNext.Click += btMainNext_Click;
        // 
        // btMainLast
        // 
        btMainLast.DisplayStyle = ToolStripItemDisplayStyle.Image;
        btMainLast.Enabled = false;
        btMainLast.Image = Resources.GoToLast;
        btMainLast.ImageTransparentColor = Color.Magenta;
        btMainLast.Name = "btMainLast";
        btMainLast.Size = new Size(23, 20);
        btMainLast.Text = "Letzte Seite";
        btMainLast.Click += btMainLast_Click;
        // 
        // tscb_PageSize
        // 
        tscb_PageSize.DropDownStyle = ComboBoxStyle.DropDownList;
        tscb_PageSize.Name = "tscb_PageSize";
        tscb_PageSize.Size = new Size(75, 23);
        // 
        // logDataGridView1
        // 
        logDataGridView1.Dock = DockStyle.Fill;
        logDataGridView1.Font = new Font("Segoe UI", 9F);
        logDataGridView1.Location = new Point(0, 0);
        logDataGridView1.Name = "logDataGridView1";
        logDataGridView1.Size = new Size(1084, 228);
        logDataGridView1.TabIndex = 5;
        // 
        // menu_Main
        // 
        menu_Main.Dock = DockStyle.None;
        menu_Main.Font = new Font("Segoe UI", 9F);
        menu_Main.Items.AddRange(new ToolStripItem[] { menu_Settings, menu_Info });
        menu_Main.Location = new Point(0, 0);
        menu_Main.Name = "menu_Main";
        menu_Main.Size = new Size(1084, 24);
        menu_Main.TabIndex = 0;
        menu_Main.Text = "menu_Main";
        // 
        // menu_Settings
        // 
        menu_Settings.DropDownItems.AddRange(new ToolStripItem[] { menu_Devices, menu_DataSources, menu_Layouts, menu_Triggers, menu_Functions, menu_Seperator1, menu_UserManagement, menu_SysDatabase, menu_License });
        menu_Settings.Image = Resources.SettingsPanel;
        menu_Settings.Name = "menu_Settings";
        menu_Settings.Size = new Size(106, 20);
        menu_Settings.Text = "Einstellungen";
        // 
        // menu_Devices
        // 
        menu_Devices.Image = Resources.PrintDialog;
        menu_Devices.Name = "menu_Devices";
        menu_Devices.Size = new Size(179, 22);
        menu_Devices.Text = "Geräte";
        // 
        // menu_DataSources
        // 
        menu_DataSources.Image = Resources.DatabaseGroup;
        menu_DataSources.Name = "menu_DataSources";
        menu_DataSources.Size = new Size(179, 22);
        menu_DataSources.Text = "Datenanbindungen";
        // 
        // menu_Layouts
        // 
        menu_Layouts.Image = Resources.IdBadge;
        menu_Layouts.Name = "menu_Layouts";
        menu_Layouts.Size = new Size(179, 22);
        menu_Layouts.Text = "Layouts";
        // 
        // menu_Triggers
        // 
        menu_Triggers.Image = Resources.Trigger;
        menu_Triggers.Name = "menu_Triggers";
        menu_Triggers.Size = new Size(179, 22);
        menu_Triggers.Text = "Trigger";
        // 
        // menu_Functions
        // 
        menu_Functions.Image = Resources.Extension;
        menu_Functions.Name = "menu_Functions";
        menu_Functions.Size = new Size(179, 22);
        menu_Functions.Text = "ext. Funktionen";
        // 
        // menu_Seperator1
        // 
        menu_Seperator1.Name = "menu_Seperator1";
        menu_Seperator1.Size = new Size(176, 6);
        // 
        // menu_UserManagement
        // 
        menu_UserManagement.Image = Resources.User;
        menu_UserManagement.Name = "menu_UserManagement";
        menu_UserManagement.Size = new Size(179, 22);
        menu_UserManagement.Text = "Benutzerverwaltung";
        // 
        // menu_SysDatabase
        // 
        menu_SysDatabase.Image = Resources.EditDatabase;
        menu_SysDatabase.Name = "menu_SysDatabase";
        menu_SysDatabase.Size = new Size(179, 22);
        menu_SysDatabase.Text = "Systemdatenbank";
        // 
        // menu_License
        // 
        menu_License.Image = Resources.Certificate;
        menu_License.Name = "menu_License";
        menu_License.Size = new Size(179, 22);
        menu_License.Text = "Lizenz laden";
        // 
        // menu_Info
        // 
        menu_Info.Image = Resources.StatusInformation;
        menu_Info.Name = "menu_Info";
        menu_Info.Size = new Size(56, 20);
        menu_Info.Text = "Info";
        // 
        // contextMenu_Data
        // 
        contextMenu_Data.Font = new Font("Segoe UI", 9F);
        contextMenu_Data.Items.AddRange(new ToolStripItem[] { menu_Preview, menu_Print });
        contextMenu_Data.Name = "contextMenu_Data";
        contextMenu_Data.Size = new Size(123, 48);
        // 
        // menu_Preview
        // 
        menu_Preview.Image = Resources.Play;
        menu_Preview.Name = "menu_Preview";
        menu_Preview.Size = new Size(122, 22);
        menu_Preview.Text = "Vorschau";
        // 
        // menu_Print
        // 
        menu_Print.Image = Resources.Print;
        menu_Print.Name = "menu_Print";
        menu_Print.Size = new Size(122, 22);
        menu_Print.Text = "Drucken";
        // 
        // MainForm
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(1084, 661);
        Controls.Add(stripContainer_Main);
        Controls.Add(statusStrip);
        Font = new Font("Segoe UI", 9F);
        Icon = Resources.Icon;
        MainMenuStrip = menu_Main;
        MinimumSize = new Size(900, 500);
        Name = "MainForm";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "favor.ID";
        FormClosing += MainForm_Close;
        Load += MainForm_Load;
        statusStrip.ResumeLayout(false);
        statusStrip.PerformLayout();
        stripContainer_Main.ContentPanel.ResumeLayout(false);
        stripContainer_Main.TopToolStripPanel.ResumeLayout(false);
        stripContainer_Main.TopToolStripPanel.PerformLayout();
        stripContainer_Main.ResumeLayout(false);
        stripContainer_Main.PerformLayout();
        splitContainer_Main.Panel1.ResumeLayout(false);
        splitContainer_Main.Panel2.ResumeLayout(false);
        ((ISupportInitialize)splitContainer_Main).EndInit();
        splitContainer_Main.ResumeLayout(false);
        splitContainer_LayoutData.Panel1.ResumeLayout(false);
        splitContainer_LayoutData.Panel2.ResumeLayout(false);
        ((ISupportInitialize)splitContainer_LayoutData).EndInit();
        splitContainer_LayoutData.ResumeLayout(false);
        toolStripContainer_SelectLayout.ContentPanel.ResumeLayout(false);
        toolStripContainer_SelectLayout.TopToolStripPanel.ResumeLayout(false);
        toolStripContainer_SelectLayout.TopToolStripPanel.PerformLayout();
        toolStripContainer_SelectLayout.ResumeLayout(false);
        toolStripContainer_SelectLayout.PerformLayout();
        contextMenu_Layouts.ResumeLayout(false);
        toolStrip_SelectLayouts.ResumeLayout(false);
        toolStrip_SelectLayouts.PerformLayout();
        stripContainer_DataOverview.BottomToolStripPanel.ResumeLayout(false);
        stripContainer_DataOverview.BottomToolStripPanel.PerformLayout();
        stripContainer_DataOverview.ContentPanel.ResumeLayout(false);
        stripContainer_DataOverview.TopToolStripPanel.ResumeLayout(false);
        stripContainer_DataOverview.TopToolStripPanel.PerformLayout();
        stripContainer_DataOverview.ResumeLayout(false);
        stripContainer_DataOverview.PerformLayout();
        statusStrip_DataOverview.ResumeLayout(false);
        statusStrip_DataOverview.PerformLayout();
        ((ISupportInitialize)dgvMain).EndInit();
        toolStrip_DataOverview.ResumeLayout(false);
        toolStrip_DataOverview.PerformLayout();
        menu_Main.ResumeLayout(false);
        menu_Main.PerformLayout();
        contextMenu_Data.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Container for the components created with it: the image list, the tooltip and both context
    /// menus.
    /// </summary>
    private IContainer? components;
    private StatusStrip statusStrip;
    private ToolTip toolTip;
    private ToolStripStatusLabel toolStripStatusLabel_User;
    private ToolStripStatusLabel toolStripStatusLabel_Database;
    private ToolStripStatusLabel toolStripStatusLabel_Spacer;
    private ToolStripStatusLabel toolStripStatusLabel_Copyright;
    private ToolStripContainer stripContainer_Main;
    private MenuStrip menu_Main;
    private ToolStripMenuItem menu_Settings;
    private ToolStripMenuItem menu_Info;
    private ToolStripMenuItem menu_UserManagement;
    private ToolStripSeparator menu_Seperator1;
    private ImageList imageList_LayoutView;
    private SplitContainer splitContainer_Main;
    private SplitContainer splitContainer_LayoutData;
    private ToolStripContainer toolStripContainer_SelectLayout;
    /// <summary>
    /// Holds category nodes (ModelTreeNode) at the root, with SelectLayoutTreeNode entries at the
    /// root or under a category.
    /// </summary>
    private TreeView tv_Layouts;
    private ToolStrip toolStrip_SelectLayouts;
    private ToolStripLabel toolStripLabel1;
    private ToolStripTextBox toolStripTextBox_FilterLayouts;
    private ToolStripContainer stripContainer_DataOverview;
    private StatusStrip statusStrip_DataOverview;
    private ToolStripStatusLabel lbMainDataSourceLabel;
    /// <summary>
    /// Read-only grid in cell-selection mode. Printing and preview gather the selected rows from
    /// the selected cells.
    /// </summary>
    private DataGridView dgvMain;
    private ToolStrip toolStrip_DataOverview;
    private ToolStripButton btPreview;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripButton btMainRefresh;
    private ToolStripTextBox tbSearch;
    private ToolStripButton btClearSearch;
    private ToolStripButton btSearch;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripButton btMainFirst;
    private ToolStripButton btMainPrev;
    private ToolStripLabel lbMainPage;
    private ToolStripButton btMainNext;
    private ToolStripButton btMainLast;
    /// <summary>
    /// Its items are added in the constructor from DataGridViewLoader.PageSizes, not here.
    /// </summary>
    private ToolStripComboBox tscb_PageSize;
    private ToolStripMenuItem menu_Devices;
    private ToolStripMenuItem menu_Layouts;
    private ToolStripMenuItem menu_SysDatabase;
    private ToolStripMenuItem menu_License;
    /// <summary>
    /// Refreshed once after loading; it fills the lower pane of the main split.
    /// </summary>
    private LogDataGridView logDataGridView1;
    private ToolStripMenuItem menu_DataSources;
    private ToolStripMenuItem menu_Triggers;
    private ToolStripMenuItem menu_Functions;
    private ContextMenuStrip contextMenu_Data;
    private ToolStripMenuItem menu_Preview;
    private ToolStripMenuItem menu_Print;
    private ContextMenuStrip contextMenu_Layouts;
    private ToolStripMenuItem menu_EditLayout;
    /// <summary>
    /// Uses the DropDownList style, so its text is either one of the listed hardware names or
    /// empty, which is what LoadHardwareConfig checks against.
    /// </summary>
    private ToolStripComboBox cb_HardwareName;
    private ToolStripButton tbt_EditHardware;
    /// <summary>
    /// Its drop-down holds print, hardware settings, feed, eject and read-master, whose enabled
    /// states come from the bound commands.
    /// </summary>
    private ToolStripDropDownButton tbt_Print;
    private ToolStripMenuItem btn_Print;
    private ToolStripMenuItem btn_HardwareConfig;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem btn_FeedCard;
    private ToolStripMenuItem btn_EjectCard;
    private ToolStripMenuItem btn_ReadMaster;
}
