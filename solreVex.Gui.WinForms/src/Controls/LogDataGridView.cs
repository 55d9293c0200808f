/*
 * Shows the print log in a grid, fifty rows per page, filtered by level and capped at the time of
 * the last refresh. RefreshLog resets the cap and the page, while the paging buttons change only
 * the page. Both paths start LoadLogAsync through SafeInvokeAsync with the control's token, which
 * is cancelled when the control is disposed. LoadLogAsync reads one page and the total row count,
 * binds the page, then updates the page label and the button states.
 */
using System.ComponentModel;
using solreVex.Data.System;
using solreVex.Gui.WinForms.Forms;
using solreVex.Gui.WinForms.Properties;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Entities;

namespace solreVex.Gui.WinForms.Controls;

/// <summary>
/// The print log, newest entries first, paged and filtered by level; a double click opens the
/// entry's details.
/// </summary>
internal class LogDataGridView : UserControl
{
    private const int PageSize = 50;

    private readonly CancellationTokenSource _cts = new();
    // Entries written after the last refresh stay out of the pages, so paging does not shift.
    private DateTime _maxDateTime = DateTime.Now;
    // 0-based, as GetPrintLogsAsync counts pages.
    private int _page;
    /// <summary>
    /// Total matching rows from the last load, which the page label and the Last button derive
    /// from. For example, 120 rows make pages 0 to 2, and Last goes to (120 - 1) / 50 = 2.
    /// </summary>
    private int _totalRows;

    public LogDataGridView()
    {
        InitializeComponent();
        DataGridViewUtils.ApplyStyle(dataGrid);
        ToolStripUtils.ApplyStyle(toolStrip);

        // With auto-generation off, only the designer's columns appear, and each one binds by its
        // DataPropertyName.
        dataGrid.AutoGenerateColumns = false;
        cbLevel.Items.AddRange(["Alle", "Information", "Warning", "Error"]);
        // The index is set before the SelectedIndexChanged handler is attached, so building the
        // control does not start a load.
        cbLevel.SelectedIndex = 0;
        cbLevel.SelectedIndexChanged += (_, _) => RefreshLog();

        if (!DesignMode)
            Disposed += (_, _) => _cts.Cancel();
    }

    /// <summary>
    /// Lists the newest entries again, from the first page.
    /// </summary>
    public void RefreshLog()
    {
        // Moving the cap to now lets in the entries written since the last refresh.
        _maxDateTime = DateTime.Now;
        _page = 0;
        this.SafeInvokeAsync(LoadLogAsync, _cts.Token);
    }

    private async ValueTask LoadLogAsync(CancellationToken ct)
    {
        // Index 0 ("Alle") sends an empty level instead of a level name.
        var level = cbLevel.SelectedIndex > 0 ? (string)cbLevel.SelectedItem : "";

        // A fresh context serves each load and is disposed in the finally block, even when the
        // query fails or is cancelled.
        var ctx = SystemDbContextFactory.Build();
        try
        {
            var (data, rows) = await ctx.GetPrintLogsAsync(_maxDateTime, _page, PageSize, level, ct);
            _totalRows = rows;
            dataGrid.DataSource = data;
        }
        finally
        {
            await ctx.DisposeAsync();
        }

        // Ceiling division with at least one page: 0 rows give 1 page, 50 rows give 1, and 51 rows
        // give (51 + 49) / 50 = 2.
        var pages = Math.Max(1, (_totalRows + PageSize - 1) / PageSize);
        lbPage.Text = $"{_page + 1} von {pages}";
        btFirst.Enabled = _page > 0;
        btPrev.Enabled = _page > 0;
        // Next and Last stay enabled while a later page exists; on page 0 of 2, 0 + 1 < 2 holds.
        btNext.Enabled = _page + 1 < pages;
        btLast.Enabled = _page + 1 < pages;
    }

    private void ShowPage(int page)
    {
        // The cap is left unchanged here, so every page is counted against the same set of
        // entries.
        _page = page;
        this.SafeInvokeAsync(LoadLogAsync, _cts.Token);
    }

    private void dataGrid_CellFormatting(object? sender, DataGridViewCellFormattingEventArgs e)
    {
        // Header cells have RowIndex -1 and are skipped.
        if (e.RowIndex < 0 || dataGrid.Rows[e.RowIndex].DataBoundItem is not PrintLogEntry entry)
            return;

        if (dataGrid.Columns[e.ColumnIndex] == colJobNo)
        {
            // Positive job numbers show as eight lowercase hex digits, so 255 becomes 000000ff;
            // zero or negative shows "-". FormattingApplied stops the grid from converting the
            // value again.
            e.Value = entry.JobNo > 0 ? $"{entry.JobNo:x8}" : "-";
            e.FormattingApplied = true;
        }

        // Same colours as the details dialog.
        if (entry.Level == "Error")
        {
            // The handler runs for every cell, so the whole row takes the level's colour, with a
            // second shade for the selected state.
            e.CellStyle.BackColor = ColorUtils.ErrorBackgroundColor;
            e.CellStyle.SelectionBackColor = ColorUtils.ErrorBackgroundColor2;
        }
        else if (entry.Level == "Warning")
        {
            e.CellStyle.BackColor = ColorUtils.WarningBackgroundColor;
            e.CellStyle.SelectionBackColor = ColorUtils.WarningBackgroundColor2;
        }
    }

    private void dataGrid_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        // Double clicks on the header row, where RowIndex is -1, are ignored.
        if (e.RowIndex >= 0 && dataGrid.Rows[e.RowIndex].DataBoundItem is PrintLogEntry entry)
            LogMessageDetails.ShowDialog(entry);
    }

    private void InitializeComponent()
    {
        toolStrip = new ToolStrip();
        lbTitle = new ToolStripLabel();
        cbLevel = new ToolStripComboBox();
        btRefresh = new ToolStripButton();
        toolStripSeparator1 = new ToolStripSeparator();
        btFirst = new ToolStripButton();
        btPrev = new ToolStripButton();
        lbPage = new ToolStripLabel();
        btNext = new ToolStripButton();
        btLast = new ToolStripButton();
        dataGrid = new DataGridView();
        colTimeStamp = new DataGridViewTextBoxColumn();
        colLevel = new DataGridViewTextBoxColumn();
        colJobNo = new DataGridViewTextBoxColumn();
        colLayout = new DataGridViewTextBoxColumn();
        colPrinter = new DataGridViewTextBoxColumn();
        colKey = new DataGridViewTextBoxColumn();
        colMessage = new DataGridViewTextBoxColumn();
        colUser = new DataGridViewTextBoxColumn();
        toolStrip.SuspendLayout();
        ((ISupportInitialize)dataGrid).BeginInit();
        SuspendLayout();
        // 
        // toolStrip
        // 
        toolStrip.GripStyle = ToolStripGripStyle.Hidden;
        toolStrip.Items.AddRange(new ToolStripItem[] { lbTitle, cbLevel, btRefresh, toolStripSeparator1, btFirst, btPrev, lbPage, btNext, btLast });
        toolStrip.Location = new Point(0, 0);
        toolStrip.Name = "toolStrip";
        toolStrip.Size = new Size(800, 25);
        toolStrip.TabIndex = 0;
        // 
        // lbTitle
        // 
        lbTitle.Name = "lbTitle";
        lbTitle.Text = "Druckprotokoll";
        // 
        // cbLevel
        // 
        cbLevel.DropDownStyle = ComboBoxStyle.DropDownList;
        cbLevel.Name = "cbLevel";
        cbLevel.Size = new Size(110, 25);
        cbLevel.ToolTipText = "Level";
        // 
        // btRefresh
        // 
        btRefresh.DisplayStyle = ToolStripItemDisplayStyle.Image;
        btRefresh.Image = Resources.Refresh;
        btRefresh.Name = "btRefresh";
        btRefresh.Text = "Aktualisieren";
        btRefresh.Click += (_, _) => RefreshLog();
        // 
        // btFirst
        // 
        btFirst.DisplayStyle = ToolStripItemDisplayStyle.Image;
        btFirst.Enabled = false;
        btFirst.Image = Resources.GoToFirst;
        btFirst.Name = "btFirst";
        btFirst.Text = "Erste Seite";
        btFirst.Click += (_, _) => ShowPage(0);
        // 
        // btPrev
        // 
        btPrev.DisplayStyle = ToolStripItemDisplayStyle.Image;
        btPrev.Enabled = false;
        btPrev.Image = Resources.Previous;
        btPrev.Name = "btPrev";
        btPrev.Text = "Vorherige Seite";
        btPrev.Click += (_, _) => ShowPage(_page - 1);
        // 
        // lbPage
        // 
        lbPage.Name = "lbPage";
        lbPage.Text = "1 von 1";
        // 
        // btNext
        // 
        btNext.DisplayStyle = ToolStripItemDisplayStyle.Image;
        btNext.Enabled = false;
        btNext.Image = Resources.Next;
        btNext.Name = "btNext";
        btNext.Text = "Nächste Seite";
        btNext.Click += (_, _) => ShowPage(_page + 1);
        // 
        // btLast
        // 
        btLast.DisplayStyle = ToolStripItemDisplayStyle.Image;
        btLast.Enabled = false;
        btLast.Image = Resources.GoToLast;
        btLast.Name = "btLast";
        btLast.Text = "Letzte Seite";
        btLast.Click += (_, _) => ShowPage((_totalRows - 1) / PageSize);
        // 
        // dataGrid
        // 
        dataGrid.AllowUserToAddRows = false;
        dataGrid.AllowUserToDeleteRows = false;
        dataGrid.Columns.AddRange(new DataGridViewColumn[] { colTimeStamp, colLevel, colJobNo, colLayout, colPrinter, colKey, colMessage, colUser });
        dataGrid.Dock = DockStyle.Fill;
        dataGrid.Location = new Point(0, 25);
        dataGrid.Name = "dataGrid";
        dataGrid.ReadOnly = true;
        dataGrid.RowHeadersVisible = false;
        dataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dataGrid.Size = new Size(800, 175);
        dataGrid.TabIndex = 1;
        dataGrid.CellDoubleClick += dataGrid_CellDoubleClick;
        dataGrid.CellFormatting += dataGrid_CellFormatting;
        // 
        // colTimeStamp
        // 
        colTimeStamp.DataPropertyName = nameof(PrintLogEntry.TimeStamp);
        colTimeStamp.DefaultCellStyle.Format = "G";
        colTimeStamp.HeaderText = "Zeitpunkt";
        colTimeStamp.Name = "colTimeStamp";
        colTimeStamp.Width = 130;
        // 
        // colLevel
        // 
        colLevel.DataPropertyName = nameof(PrintLogEntry.Level);
        colLevel.HeaderText = "Level";
        colLevel.Name = "colLevel";
        colLevel.Width = 80;
        // 
        // colJobNo
        // 
        colJobNo.DataPropertyName = nameof(PrintLogEntry.JobNo);
        colJobNo.HeaderText = "Auftrag";
        colJobNo.Name = "colJobNo";
        colJobNo.Width = 80;
        // 
        // colLayout
        // 
        colLayout.DataPropertyName = nameof(PrintLogEntry.PrintLayout);
        colLayout.HeaderText = "Layout";
        colLayout.Name = "colLayout";
        // 
        // colPrinter
        // 
        colPrinter.DataPropertyName = nameof(PrintLogEntry.PrinterName);
        colPrinter.HeaderText = "Drucker";
        colPrinter.Name = "colPrinter";
        // 
        // colKey
        // 
        colKey.DataPropertyName = nameof(PrintLogEntry.PrimaryKeys);
        colKey.HeaderText = "Schlüssel";
        colKey.Name = "colKey";
        // 
        // colMessage
        // 
        colMessage.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        colMessage.DataPropertyName = nameof(PrintLogEntry.Message);
        colMessage.HeaderText = "Meldung";
        colMessage.MinimumWidth = 200;
        colMessage.Name = "colMessage";
        // 
        // colUser
        // 
        colUser.DataPropertyName = nameof(PrintLogEntry.UserName);
        colUser.HeaderText = "Benutzer";
        colUser.Name = "colUser";
        // 
        // LogDataGridView
        // 
        Controls.Add(dataGrid);
        Controls.Add(toolStrip);
        Name = "LogDataGridView";
        Size = new Size(800, 200);
        toolStrip.ResumeLayout(false);
        toolStrip.PerformLayout();
        ((ISupportInitialize)dataGrid).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Designer fields are assigned in InitializeComponent, which the constructor calls first,
    /// hence the null! initialisers.
    /// </summary>
    private ToolStrip toolStrip = null!;
    private ToolStripLabel lbTitle = null!;
    private ToolStripComboBox cbLevel = null!;
    private ToolStripButton btRefresh = null!;
    private ToolStripSeparator toolStripSeparator1 = null!;
    private ToolStripButton btFirst = null!;
    private ToolStripButton btPrev = null!;
    private ToolStripLabel lbPage = null!;
    private ToolStripButton btNext = null!;
    private ToolStripButton btLast = null!;
    private DataGridView dataGrid = null!;
    private DataGridViewTextBoxColumn colTimeStamp = null!;
    private DataGridViewTextBoxColumn colLevel = null!;
    private DataGridViewTextBoxColumn colJobNo = null!;
    private DataGridViewTextBoxColumn colLayout = null!;
    private DataGridViewTextBoxColumn colPrinter = null!;
    private DataGridViewTextBoxColumn colKey = null!;
    private DataGridViewTextBoxColumn colMessage = null!;
    private DataGridViewTextBoxColumn colUser = null!;
}
