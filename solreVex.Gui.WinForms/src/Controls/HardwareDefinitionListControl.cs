/*
 * Shows hardware definitions in a read-only, single-select grid whose rows are view models held in
 * a binding source, with toolbar buttons and a context menu for new, duplicate, edit, delete and
 * enable/disable. Each click handler passes an async worker and the control's cancellation token
 * to SafeInvokeAsync. Each worker builds its own system database context, works on the definition
 * behind the selected row, and disposes the context when it finishes. ReloadDataAsync queries with
 * the current search text and refills the binding source. UpdateSelection derives the enabled
 * state of the items from the selected row and runs on selection changes, right-clicks and
 * synchronous refreshes.
 */
using solreVex.Data.System;
using solreVex.Gui.WinForms.Forms.Edit;
using solreVex.Gui.WinForms.Forms.Settings;
using solreVex.Gui.WinForms.Properties;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Entities;
using solreVex.Shared.ViewModels;

namespace solreVex.Gui.WinForms.Controls;

/// <summary>
/// Grid of hardware definitions with toolbar and context menu. Every data operation reloads the
/// list from the system database afterwards.
/// </summary>
internal class HardwareDefinitionListControl : TreeViewControlBase
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolStripContainer toolStripContainer1;
    private System.Windows.Forms.ToolStrip toolStripMenu;
    private System.Windows.Forms.ToolStripButton button_New;
    private System.Windows.Forms.ToolStripButton button_Edit;
    private System.Windows.Forms.ToolStripButton button_Delete;
    private System.Windows.Forms.ContextMenuStrip ctxMenu;
    private System.Windows.Forms.ToolStripMenuItem miNewLayout;
    private System.Windows.Forms.ToolStripMenuItem menu_Duplicate;
    private System.Windows.Forms.ToolStripMenuItem menu_Edit;
    private System.Windows.Forms.ToolStripMenuItem menu_Delete;
    private System.Windows.Forms.ToolStripButton button_Duplicate;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    private System.Windows.Forms.ToolStripLabel toolStripLabel1;
    /// <summary>
    /// Its text is the filter passed to GetHardwareDefinitionListAsync, and every change to it
    /// triggers a refresh.
    /// </summary>
    private System.Windows.Forms.ToolStripTextBox tbSearchLayouts;
    private System.Windows.Forms.ToolStripButton btn_ClearSearch;
    private System.Windows.Forms.DataGridView dataGridView;
    /// <summary>
    /// Bound to the HardwareViewModel type, and filled in ReloadDataAsync with the view models the
    /// list query returns.
    /// </summary>
    private System.Windows.Forms.BindingSource  gridBinding;
    /// <summary>
    /// Has no DataPropertyName, so DataGridViewCellFormatting is the only source of its content.
    /// </summary>
    private System.Windows.Forms.DataGridViewTextBoxColumn colIcons;
    private System.Windows.Forms.DataGridViewTextBoxColumn colName;
    private System.Windows.Forms.DataGridViewTextBoxColumn colMachine;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    /// <summary>
    /// Its caption switches between activate and deactivate in ctxMenu_Opening, depending on the
    /// selected row.
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem menu_Deactivate;

    public HardwareDefinitionListControl()
    {
        InitializeComponent();

        // Styling runs after InitializeComponent because the grid and the tool strip only exist
        // once that call has created them.
        dataGridView.ApplyStyle();
        toolStripMenu.ApplyStyle();
    }

    #region Events

    private void DeleteClick(object sender, EventArgs e)
    {
        // Each click handler follows this pattern: it stays synchronous and hands the worker, with
        // the control's token, to SafeInvokeAsync.
        this.SafeInvokeAsync(DeleteItemAsync, ControlCancellationSource.Token);
    }
    protected override async ValueTask ReloadDataAsync(CancellationToken ct)
    {
        // The loading text covers the content panel until the query returns. It is then either
        // removed or replaced by the empty-list text.
        AddInfoText("Lade ...", this.toolStripContainer1.ContentPanel);

        // Each operation builds its own short-lived context and disposes it in finally, also on
        // error or cancellation.
        var ctx = SystemDbContextFactory.Build();
        try
        {
            // The search text is read when the reload starts, so text typed during the query is
            // only applied by the next reload.
            var data = await ctx.GetHardwareDefinitionListAsync(tbSearchLayouts.Text, ct);
            dataGridView.SuspendLayout();

            // The bound list is cleared and refilled inside SuspendLayout so the grid redraws
            // once, not once per row.
            gridBinding.List.Clear();
            foreach (var d in data)
                gridBinding.List.Add(d);

            // An empty result, including a search with no matches, replaces the grid area with an
            // info text.
            if (data.Length > 0)
            {
                RemoveInfoText();
            }
            else
            {
                AddInfoText("Es existieren keine Hardware Definitionen", this.toolStripContainer1.ContentPanel);
            }

            dataGridView.ResumeLayout();
        }
        finally
        {
            await ctx.DisposeAsync();
        }
    }

    /// <summary>
    /// Synchronous refresh used by the search box, the clear button and NewItemAsync.
    /// </summary>
    private void RefreshTreeView()
    {
        dataGridView.SuspendLayout();

        ReloadTreeViewData();
        // Must follow the reload, because replacing the rows can change or clear the selection
        // that the buttons depend on.
        UpdateSelection();

        dataGridView.ResumeLayout();
    }

    /// <summary>
    /// Returns null when no row is selected or the row's bound item is not a HardwareViewModel.
    /// Callers treat both cases as "nothing to act on".
    /// </summary>
    private HardwareViewModel? GetSelectedItem()
    {
        // MultiSelect is off and rows are selected whole, so at most one row is ever selected.
        if (dataGridView.SelectedRows.Count < 1)
            return null;

        return dataGridView.SelectedRows[0].DataBoundItem as HardwareViewModel;
    }
    /// <summary>
    /// With no selection, edit, duplicate, delete and deactivate are all disabled. button_New and
    /// miNewLayout are not set here and stay enabled, so a definition can be created at any time.
    /// </summary>
    private void UpdateSelection()
    {
        var item = GetSelectedItem();
        bool selected = item != null;
        bool isfixed = item?.IsFixed == true;

        // toolbar
        button_Edit.Enabled = selected;
        // Fixed definitions can be edited and duplicated, but never deleted or deactivated.
        button_Delete.Enabled = selected && !isfixed;
        button_Duplicate.Enabled = selected;

        // context menu
        menu_Delete.Enabled = selected && !isfixed;
        menu_Edit.Enabled = selected;
        menu_Duplicate.Enabled = selected;
        menu_Deactivate.Enabled = selected && !isfixed;
    }

    private void NewClick(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(NewItemAsync, ControlCancellationSource.Token);
    }
    private async ValueTask NewItemAsync(CancellationToken ct)
    {
        // The dialog fills in this new, empty entity. It is added to a context only on OK.
        var model = new HardwareDefinition();

        // The new entity reaches the context only after the dialog returns OK. Cancelling leaves
        // the database untouched.
        if (await new HardwareForm(model, false).ShowDialogAsync(this) != DialogResult.OK)
            return;

        var ctx = SystemDbContextFactory.Build();
        try
        {
            // AddAsync marks the entity as Added before the save call persists it.
            await ctx.AddAsync(model, ct);
            await ctx.SaveHardwareDefinitionAsync(model, ct);

            // Unlike the other workers, this one refreshes synchronously, which also reruns
            // UpdateSelection.
            RefreshTreeView();
        }
        finally
        {
            await ctx.DisposeAsync();
        }
    }

    private void DuplicateClick(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(DuplicateItemAsync, ControlCancellationSource.Token);
    }
    /// <summary>
    /// The copy is built from the definition loaded fresh from the database by id, not from the
    /// grid's view model. Its configuration therefore matches what is stored.
    /// </summary>
    private async ValueTask DuplicateItemAsync(CancellationToken ct)
    {
        var selected = GetSelectedItem();
        if (selected == null)
            return;

        var ctx = SystemDbContextFactory.Build();
        try
        {
            var src = await ctx.GetHardwareDefinitionAsync(selected.Id, ct);
            var source = src.Value;
            if (!src.IsSuccess)
            {
                MessageBox.Show(src.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The loaded source is detached so the context no longer tracks it. Saving newModel
            // should then persist only the new definition, not the source row.
            ctx.Entry(source).State = Microsoft.EntityFrameworkCore.EntityState.Detached;

            // Only the configuration is taken from the source. Machine is set to the current host
            // and the name gets a " Kopie" suffix, so "Drucker A" becomes "Drucker A Kopie".
            var newModel = new HardwareDefinition()
            {
                Machine = Environment.MachineName,
                Name = source.Name + " Kopie",
                HardwareConfiguration = source.HardwareConfiguration,
            };

            // The dialog opens on the prepared copy, so its name, machine and configuration can
            // still be changed before saving. On cancel, nothing is added.
            if (await new HardwareForm(newModel, false).ShowDialogAsync(this) == DialogResult.OK)
            {
                await ctx.AddAsync(newModel, ct);
                await ctx.SaveHardwareDefinitionAsync(newModel, ct);

                await ReloadTreeViewDataAsync(ct);
            }
        }
        finally
        {
            await ctx.DisposeAsync();
        }
    }

    private void Deactivate_Click(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(DeactivateItemAsync, ControlCancellationSource.Token);
    }
    private async ValueTask DeactivateItemAsync(CancellationToken ct)
    {
        // The row's IsDeactivated value is captured here and decides the direction of the toggle.
        // The action runs without a confirmation prompt.
        var selected = GetSelectedItem();
        if (selected == null)
            return;

        var ctx = SystemDbContextFactory.Build();
        try
        {
            // Passing IsDeactivated as the new enabled state makes this a toggle: a deactivated
            // row is enabled, an active row is disabled. This matches the menu text chosen in
            // ctxMenu_Opening.
            await ctx.SetHardwareDefinitionEnabledStateAsync(selected.Id, selected.IsDeactivated, ct);

            // After the reload, the icon column shows the new state, because CellFormatting reads
            // IsDeactivated from the reloaded rows.
            await ReloadTreeViewDataAsync(ct);
        }
        finally
        {
            await ctx.DisposeAsync();
        }
    }

    private void EditClick(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(EditItemAsync, ControlCancellationSource.Token);
    }
    private void DataGridViewCellDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        // A double-click on any cell runs the same path as the edit button.
        EditClick(sender, EventArgs.Empty);
    }
     /// <summary>
     /// The entity is loaded into this context by id and edited in place by the dialog. If the
     /// dialog does not return OK, no save call is made here.
     /// </summary>
     private async ValueTask EditItemAsync(CancellationToken ct)
    {
        var selected = GetSelectedItem();
        if (selected == null)
            return;

        var ctx = SystemDbContextFactory.Build();
        try
        {
            var src = await ctx.GetHardwareDefinitionAsync(selected.Id, ct);
            var model = src.Value;
            if (!src.IsSuccess)
            {
                MessageBox.Show(src.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (await new HardwareForm(model, false).ShowDialogAsync(this) == DialogResult.OK)
            {
                // Update marks the loaded entity and its properties as modified, so every change
                // made in the dialog is written.
                ctx.Update(model);
                await ctx.SaveHardwareDefinitionAsync(model, ct);

                await ReloadTreeViewDataAsync(ct);
            }
        }
        finally
        {
            await ctx.DisposeAsync();
        }
    }

    /// <summary>
    /// The confirmation text uses the name from the view model, which reflects the state of the
    /// last reload.
    /// </summary>
    private async ValueTask DeleteItemAsync(CancellationToken ct)
    {
        var selected = GetSelectedItem();
        if (selected == null)
            return;

        // Deleting happens only after an explicit Yes.
        if (MessageBox.Show(
            $"Soll die Hardware Definition '{selected.Name}' wirklich gelöscht werden?",
            "Hardware Definition löschen?",
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question) != DialogResult.Yes)
            return;

        // Failures while deleting are shown to the user here, and the list stays as it was.
        try
        {
            // The context is built inside the outer try, so a failure to create it is also
            // reported in the error box.
            var ctx = SystemDbContextFactory.Build();
            try
            {
                await ctx.DeleteEntityAsync<HardwareDefinition>(selected.Id, ct);
                await ReloadTreeViewDataAsync(ct);
            }
            finally
            {
                await ctx.DisposeAsync();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void DataGridViewSelectionChanged(object sender, EventArgs e)
    {
        // Also fires while ReloadDataAsync clears and refills the binding list, so the button
        // states follow the grid's new contents.
        UpdateSelection();
    }

    private void btn_ClearSearch_Click(object sender, EventArgs e)
    {
        btn_ClearSearch.Enabled = false;
        // If the box had text, Clear raises TextChanged, which already triggers a refresh. The
        // call below then runs a second one.
        tbSearchLayouts.Clear();
        RefreshTreeView();
    }
    private void tbSearchLayouts_TextChanged(object sender, EventArgs e)
    {
        // The clear button is enabled only while there is search text.
        btn_ClearSearch.Enabled = tbSearchLayouts.Text.Length > 0;

        RefreshTreeView();
    }

    /// <summary>
    /// Runs for each cell as it is painted, so the symbols are computed on every paint and never
    /// stored in the rows.
    /// </summary>
    private void DataGridViewCellFormatting(object? sender, DataGridViewCellFormattingEventArgs e)
    {
        // A negative RowIndex is the header row. colIcons has no DataPropertyName, so its value is
        // supplied only here.
        if (e.RowIndex < 0 || dataGridView.Columns[e.ColumnIndex].Name != "colIcons")
            return;

        if (dataGridView.Rows[e.RowIndex].DataBoundItem is not HardwareViewModel item)
            return;

        // Deactivated is checked first, so a deactivated default definition shows the red cross,
        // not the check mark.
        if (item.IsDeactivated)
        {
            e.Value = "✗";
            e.CellStyle.ForeColor = Color.Red;
        }
        else if (item.IsDefault)
        {
            e.Value = "✓";
            e.CellStyle.ForeColor = Color.Green;
        }
        else
        {
            e.Value = "";
        }
        // Centring applies to every data row of the icon column, including the rows that show no
        // symbol.
        e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
    }

    /// <summary>
    /// Runs each time the menu opens. After a right-click on a row, DataGridViewCellMouseDown has
    /// already selected that row.
    /// </summary>
    private void ctxMenu_Opening(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        var selected = GetSelectedItem();
        // With no selection the menu keeps its last text. The deactivate item is disabled then
        // anyway.
        if (selected == null)
            return;

        bool isdeactivated = selected.IsDeactivated;
        menu_Deactivate.Text = isdeactivated ? "Aktivieren" : "Deaktivieren";
    }
    private void DataGridViewCellMouseDown(object? sender, DataGridViewCellMouseEventArgs e)
    {
        // Negative indices mean a header was clicked. Those clicks leave the selection unchanged.
        if (e.Button == System.Windows.Forms.MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
        {
            // A right-click does not select a row by itself. Moving CurrentCell here makes the
            // context menu act on the clicked row rather than the previous selection.
            dataGridView.CurrentCell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            dataGridView.CurrentCell.Selected = true;
            // Runs before the menu opens, so the item enabled states reflect the clicked row.
            UpdateSelection();
        }
    }

    #endregion

    #region Dispose

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // components owns ctxMenu and gridBinding, which were created with it. Child controls are
        // released through the base Dispose.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            components = new System.ComponentModel.Container();
            ctxMenu = new System.Windows.Forms.ContextMenuStrip(components);
            miNewLayout = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            menu_Deactivate = new System.Windows.Forms.ToolStripMenuItem();
            menu_Duplicate = new System.Windows.Forms.ToolStripMenuItem();
            menu_Edit = new System.Windows.Forms.ToolStripMenuItem();
            menu_Delete = new System.Windows.Forms.ToolStripMenuItem();
            toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            dataGridView = new System.Windows.Forms.DataGridView();
            colIcons = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colMachine = new System.Windows.Forms.DataGridViewTextBoxColumn();
            gridBinding = new System.Windows.Forms.BindingSource(components);
            toolStripMenu = new System.Windows.Forms.ToolStrip();
            button_New = new System.Windows.Forms.ToolStripButton();
            button_Duplicate = new System.Windows.Forms.ToolStripButton();
            button_Edit = new System.Windows.Forms.ToolStripButton();
            button_Delete = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            tbSearchLayouts = new System.Windows.Forms.ToolStripTextBox();
            btn_ClearSearch = new System.Windows.Forms.ToolStripButton();
            ctxMenu.SuspendLayout();
            toolStripContainer1.ContentPanel.SuspendLayout();
            toolStripContainer1.TopToolStripPanel.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridBinding).BeginInit();
            toolStripMenu.SuspendLayout();
            SuspendLayout();
            // 
            // ctxMenu
            // 
            ctxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { miNewLayout, toolStripSeparator1, menu_Deactivate, menu_Duplicate, menu_Edit, menu_Delete });
            ctxMenu.Name = "contextMenuStrip1";
            ctxMenu.Size = new Size(174, 120);
            ctxMenu.Opening += ctxMenu_Opening;
            // 
            // miNewLayout
            // 
            miNewLayout.Image = Resources.AddTextFile;
            miNewLayout.Name = "miNewLayout";
            miNewLayout.Size = new Size(173, 22);
            miNewLayout.Text = "Neue Definition";
            miNewLayout.Click += NewClick;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(170, 6);
            // 
            // menu_Deactivate
            // 
            menu_Deactivate.Enabled = false;
            menu_Deactivate.Image = Resources.Close;
            menu_Deactivate.Name = "menu_Deactivate";
            menu_Deactivate.Size = new Size(173, 22);
            menu_Deactivate.Text = "Deaktivieren";
            menu_Deactivate.Click += Deactivate_Click;
            // 
            // menu_Duplicate
            // 
            menu_Duplicate.Enabled = false;
            menu_Duplicate.Image = Resources.Copy;
            menu_Duplicate.Name = "menu_Duplicate";
            menu_Duplicate.Size = new Size(173, 22);
            menu_Duplicate.Text = "Duplizieren";
            menu_Duplicate.Click += DuplicateClick;
            // 
            // menu_Edit
            // 
            menu_Edit.Enabled = false;
            menu_Edit.Image = Resources.Edit;
            menu_Edit.Name = "menu_Edit";
            menu_Edit.Size = new Size(173, 22);
            menu_Edit.Text = "Bearbeiten";
            menu_Edit.Click += EditClick;
            // 
            // menu_Delete
            // 
            menu_Delete.Enabled = false;
            menu_Delete.Image = Resources.Trash;
            menu_Delete.Name = "menu_Delete";
            menu_Delete.Size = new Size(173, 22);
            menu_Delete.Text = "Löschen";
            menu_Delete.Click += DeleteClick;
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            toolStripContainer1.ContentPanel.Controls.Add(dataGridView);
            toolStripContainer1.ContentPanel.Size = new Size(429, 410);
            toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            toolStripContainer1.Location = new Point(0, 0);
            toolStripContainer1.Name = "toolStripContainer1";
            toolStripContainer1.Size = new Size(429, 435);
            toolStripContainer1.TabIndex = 1;
            toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            toolStripContainer1.TopToolStripPanel.Controls.Add(toolStripMenu);
            toolStripContainer1.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.AutoGenerateColumns = false;
            dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { colIcons, colName, colMachine });
            dataGridView.ContextMenuStrip = ctxMenu;
            dataGridView.DataSource = gridBinding;
            dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            dataGridView.Location = new Point(0, 0);
            dataGridView.MultiSelect = false;
            dataGridView.Name = "dataGridView";
            dataGridView.ReadOnly = true;
            dataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridView.RowHeadersVisible = false;
            dataGridView.RowTemplate.Height = 21;
            dataGridView.RowTemplate.ReadOnly = true;
            dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new Size(429, 410);
            dataGridView.TabIndex = 0;
            dataGridView.CellFormatting += DataGridViewCellFormatting;
            dataGridView.SelectionChanged += DataGridViewSelectionChanged;
            dataGridView.CellDoubleClick += DataGridViewCellDoubleClick;
            dataGridView.CellMouseDown += DataGridViewCellMouseDown;
            // 
            // colIcons
            // 
            colIcons.HeaderText = "";
            colIcons.Name = "colIcons";
            colIcons.ReadOnly = true;
            colIcons.Resizable = DataGridViewTriState.False;
            colIcons.Width = 25;
            // 
            // colName
            // 
            colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colName.DataPropertyName = "Name";
            colName.FillWeight = 35F;
            colName.HeaderText = "Name";
            colName.Name = "colName";
            colName.ReadOnly = true;
            // 
            // colMachine
            // 
            colMachine.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colMachine.DataPropertyName = "Hostname";
            colMachine.FillWeight = 65F;
            colMachine.HeaderText = "Hostname";
            colMachine.Name = "colMachine";
            colMachine.ReadOnly = true;
            // 
            // gridBinding
            // 
            gridBinding.DataSource = typeof(HardwareViewModel);
            // 
            // toolStripMenu
            // 
            toolStripMenu.BackColor = Color.Transparent;
            toolStripMenu.Dock = System.Windows.Forms.DockStyle.None;
            toolStripMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStripMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { button_New, button_Duplicate, button_Edit, button_Delete, toolStripSeparator5, toolStripLabel1, tbSearchLayouts, btn_ClearSearch });
            toolStripMenu.Location = new Point(3, 0);
            toolStripMenu.Name = "toolStripMenu";
            toolStripMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            toolStripMenu.Size = new Size(318, 25);
            toolStripMenu.TabIndex = 1;
            // 
            // button_New
            // 
            button_New.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            button_New.Image = Resources.AddTextFile;
            button_New.ImageTransparentColor = Color.Magenta;
            button_New.Name = "button_New";
            button_New.Size = new Size(23, 22);
            button_New.Text = "Neue Hardware Definition";
            button_New.ToolTipText = "Hardware Definition erstellen";
            button_New.Click += NewClick;
            // 
            // button_Duplicate
            // 
            button_Duplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            button_Duplicate.Enabled = false;
            button_Duplicate.Image = Resources.Copy;
            button_Duplicate.ImageTransparentColor = Color.Magenta;
            button_Duplicate.Name = "button_Duplicate";
            button_Duplicate.Size = new Size(23, 22);
            button_Duplicate.Text = "Hardware Definition duplizieren";
            button_Duplicate.Click += DuplicateClick;
            // 
            // button_Edit
            // 
            button_Edit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            button_Edit.Enabled = false;
            button_Edit.Image = Resources.Edit;
            button_Edit.ImageTransparentColor = Color.Magenta;
            button_Edit.Name = "button_Edit";
            button_Edit.Size = new Size(23, 22);
            button_Edit.Text = "Hardware Definition bearbeiten";
            button_Edit.Click += EditClick;
            // 
            // button_Delete
            // 
            button_Delete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            button_Delete.Enabled = false;
            button_Delete.Image = Resources.Trash;
            button_Delete.ImageTransparentColor = Color.Magenta;
            button_Delete.Name = "button_Delete";
            button_Delete.Size = new Size(23, 22);
            button_Delete.Text = "Hardware Definition löschen";
            button_Delete.Click += DeleteClick;
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new Size(6, 25);
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new Size(42, 22);
            toolStripLabel1.Text = "Suche:";
            // 
            // tbSearchLayouts
            // 
            tbSearchLayouts.Name = "tbSearchLayouts";
            tbSearchLayouts.Size = new Size(150, 25);
            tbSearchLayouts.TextChanged += tbSearchLayouts_TextChanged;
            // 
            // btn_ClearSearch
            // 
            btn_ClearSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btn_ClearSearch.Enabled = false;
            btn_ClearSearch.Image = Resources.StatusOffline;
            btn_ClearSearch.ImageTransparentColor = Color.Magenta;
            btn_ClearSearch.Name = "btn_ClearSearch";
            btn_ClearSearch.Size = new Size(23, 22);
            btn_ClearSearch.Text = "toolStripButton1";
            btn_ClearSearch.Click += btn_ClearSearch_Click;
            // 
            // HardwareDefinitionListControl
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            Controls.Add(toolStripContainer1);
            Name = "HardwareDefinitionListControl";
            Size = new Size(429, 435);
            ctxMenu.ResumeLayout(false);
            toolStripContainer1.ContentPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridBinding).EndInit();
            toolStripMenu.ResumeLayout(false);
            toolStripMenu.PerformLayout();
            ResumeLayout(false);
    }
    #endregion

    #endregion
}
