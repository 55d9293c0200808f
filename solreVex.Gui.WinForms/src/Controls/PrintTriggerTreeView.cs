/*
 * Shows the print triggers from the system database in a read-only grid and lets the user create,
 * edit and delete them from the toolbar, the context menu or a double-click. Each click handler
 * passes its work to SafeInvokeAsync with the control's cancellation token. New and edit open an
 * editor and reload the list on success. Delete removes only the selected row.
 */
using solreVex.Data.System;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared;
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;
using Serilog;

namespace solreVex.Gui.WinForms.Controls;

internal partial class PrintTriggerTreeView : TreeViewControlBase
{
    #region Construction

    public PrintTriggerTreeView()
    {
        InitializeComponent();

        DataGridViewUtils.ApplyStyle(dataGridView1);
        ToolStripUtils.ApplyStyle(toolStrip);
    }

    #endregion

    #region Events

    private void NewClick(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(NewTrigger, ControlCancellationSource.Token);
    }

    private void EditClick(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(EditTrigger, ControlCancellationSource.Token);
    }

    private void DeleteClick(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(DeleteTrigger, ControlCancellationSource.Token);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Returns the trigger bound to the first selected row, or null when no row is selected or the
    /// row is not bound to a PrintTrigger; MultiSelect is off, so at most one row is selected.
    /// </summary>
    private PrintTrigger? GetSelectedItem()
    {
        var current = dataGridView1.SelectedRows.Count < 1 ? null : dataGridView1.SelectedRows[0];
        return current?.DataBoundItem as PrintTrigger;
    }

    /// <summary>
    /// Keeps the toolbar and context-menu edit and delete entries in step; called after selection
    /// changes, reloads and right-clicks.
    /// </summary>
    private void UpdateButtonState()
    {
        var hasSelection = GetSelectedItem() is not null;
        button_Edit.Enabled = hasSelection;
        button_Delete.Enabled = hasSelection;
        menu_Delete.Enabled = hasSelection;
        menu_Edit.Enabled = hasSelection;
    }

    /// <summary>
    /// For Name "Nightly" and ServiceWorker "HOST1" this gives "Nightly [HOST1]"; an empty or
    /// whitespace ServiceWorker gives just "Nightly".
    /// </summary>
    private static string GetDisplayName(PrintTrigger model)
    {
        return $"{model.Name}{(string.IsNullOrWhiteSpace(model.ServiceWorker) ? "" : $" [{model.ServiceWorker}]")}";
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Shows a loading hint, fetches the triggers and refills the binding source sorted by name;
    /// the hint is removed when rows exist, otherwise it is replaced by an empty-list message.
    /// </summary>
    protected override async ValueTask ReloadDataAsync(CancellationToken ct)
    {
        AddInfoText("Lade ...", toolStripContainer1.ContentPanel);
        await using var ctx = SystemDbContextFactory.Build();
        var list = await ctx.ListPrintTriggersAsync("", ct);
        dataGridView1.SuspendLayout();
        // Clearing first keeps a reload from duplicating rows.
        bindingSource.List.Clear();
        foreach (var item in list.OrderBy(p => p.Name)) bindingSource.List.Add(item);
        dataGridView1.ResumeLayout();
        // The selection may have changed or vanished with the new list, so button state is
        // recomputed.
        UpdateButtonState();
        if (list.Count > 0)
            RemoveInfoText();
        else
            AddInfoText("Es sind keine Trigger definiert", toolStripContainer1.ContentPanel);
    }

    #endregion

    #region Private Methods

    private async ValueTask NewTrigger(CancellationToken ct)
    {
        // Unlike EditTrigger, passes an empty name instead of a selected trigger's name.
        var result = await FormUtils.EditPrintTriggerAsync("", false, ct);
        if (result.Level == ResultLevel.Error)
        {
            MessageBox.Show(result.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // A result without a value ends here; only a successful one reloads the list.
        if (!result.HasValue) return;
        if (result.IsSuccess) await ReloadTreeViewDataAsync(ct);
    }

    private async ValueTask EditTrigger(CancellationToken ct)
    {
        var current = GetSelectedItem();
        if (current is null) return;

        var result = await FormUtils.EditPrintTriggerAsync(current.Name, false, ct);
        // Abort returns silently, errors are shown in a message box, and only success reloads the
        // list.
        if (result.Level == ResultLevel.Abort) return;
        if (result.Level == ResultLevel.Error)
        {
            MessageBox.Show(result.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        if (result.IsSuccess) await ReloadTreeViewDataAsync(ct);
    }

    private async ValueTask DeleteTrigger(CancellationToken ct)
    {
        // get selected trigger
        var model = GetSelectedItem();
        if (model is null) return;

        var name = model.Name;
        var drp = MessageBox.Show($"Soll der Trigger '{name}' wirklich gelöscht werden? Bitte stellen Sie vorher sicher, dass der Trigger nicht mehr läuft.",
            "Trigger löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (drp != DialogResult.Yes) return;

        try
        {
            await using var ctx = SystemDbContextFactory.Build();
            // Uses CancellationToken.None rather than ct, so a confirmed delete is not cancelled
            // by the control's token.
            var fract = await ctx.DeleteEntityAsync<PrintTrigger>(name, CancellationToken.None);
            if (fract.IsSuccess)
            {
                // On success only the selected row is removed, with no reload; an unsuccessful
                // result leaves the grid unchanged and shows nothing, while exceptions are shown.
                var index = dataGridView1.SelectedRows[0].Index;
                dataGridView1.Rows.RemoveAt(index);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void dataGridView1_SelectionChanged(object sender, EventArgs e)
    {
        UpdateButtonState();
    }

    private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        EditClick(sender, EventArgs.Empty);
    }

    private void dataGridView1_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
    {
        // A right-click on a data cell selects it first, so the context menu acts on the clicked
        // row; a header click (index -1) is ignored.
        if (e.Button is MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
        {
            dataGridView1.CurrentCell = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];
            dataGridView1.CurrentCell.Selected = true;

            UpdateButtonState();
        }
    }

    #endregion
}
