/*
 * Shows the records of one named data source in a paged, editable grid, with toolbar items for
 * paging, search, reload, save, discard and delete. On Load the data source is fetched
 * asynchronously from the system database context, and a DataGridViewLoader is built for the grid
 * only when it is found. Paging, search, page-size and reload handlers all go through LoadData,
 * which pushes the page number, page size and filter text into the loader before asking it to
 * load. UpdateControls then reads totals and pending-change state back from the loader to set the
 * status text and enable toolbar items. Closing the form saves column order and aborts loading,
 * and disposing cancels the token shared by the async load and save.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using solreVex.Data.System;
using solreVex.Gui.WinForms.Properties;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;

namespace solreVex.Gui.WinForms.Forms;

internal class DataPreviewForm : Form
{
    /// <summary>
    /// Its token is passed to the async load and save; cancelling it on dispose stops work still in
    /// flight.
    /// </summary>
    readonly CancellationTokenSource _cts = new();
    readonly string _dataSourceName;
    private DataSource? _dataSource;
    private DataGridViewLoader? _loader;
    /// <summary>
    /// Cached from the loader in UpdateControls; the paging handlers compare it against
    /// _currentPage * _pageSize.
    /// </summary>
    private long _totalRecords;
    /// <summary>
    /// One-based page number, so page 3 at size 10 starts at record offset 20.
    /// </summary>
    private int _currentPage = 1;
    private int _pageSize = 10;

    public DataPreviewForm(string dataSourceName)
    {
        _dataSourceName = dataSourceName;
        
        InitializeComponent();
        DataGridViewUtils.ApplyStyle(dataGridView);
        dataGridView.SelectionChanged += DataGridViewOnSelectionChanged;
        dataGridView.CellEndEdit += DataGridViewOnCellEndEdit;
        dataGridView.DataSourceChanged += DataGridViewOnDataSourceChanged;

        // Setting Text on a drop-down list selects the matching item and may raise
        // SelectedIndexChanged; LoadData then returns early because no data source is loaded yet.
        foreach (var i in DataGridViewLoader.PageSizes)
        {
            tsPageSize.Items.Add(i);
        }

        tsPageSize.Text = _pageSize.ToString();
        
        Text += $" '{dataSourceName}'";

        // The close and dispose handlers are attached only at run time.
        if (!DesignMode)
        {
            FormClosed += OnFormClosed;
            Disposed += (_, _) =>
            {
                _cts.Cancel();
            };
        }
    }

    private void OnFormClosed(object? sender, FormClosedEventArgs e)
    {
        if (_loader != null)
        {
            // Column order is saved before the running load is aborted.
            _loader.InvokeSaveColumnOrder();
            _loader.AbortLoadData();
        }
    }

    protected override CreateParams CreateParams
    {
        get
        {
            var parms = base.CreateParams;
            // Composited painting draws the window and its children together, which reduces
            // flicker while the grid repaints.
            parms.ExStyle |= 0x02000000; // WS_EX_COMPOSITED
            return parms;
        }
    }

    private void DataGridViewOnCellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        UpdateControls();
    }

    private void DataGridViewOnSelectionChanged(object? sender, EventArgs e)
    {
        if (_loader == null || _dataSource == null)
        {
            return;
        }

        // Delete needs a successful load, a writable data source and at least one selected cell.
        btnDelete.Enabled = _loader.DataLoadSuccess && _dataSource.IsReadOnly == false && dataGridView.SelectedCells.Count > 0;
    }

    private void DataGridViewOnDataSourceChanged(object? sender, EventArgs e)
    {
        UpdateControls();
    }

    private void OnLoad(object? sender, EventArgs e)
    {
        this.SafeInvokeAsync(LoadDataAsync, _cts.Token);
    }

    private async ValueTask LoadDataAsync(CancellationToken ct)
    {
        await using var ctx = SystemDbContextFactory.Build();

        var res = await ctx.GetDataSourceAsync(_dataSourceName, ct);
        // If the source is not found, no loader is created, so the toolbar items keep the disabled
        // state set in the designer.
        _dataSource = res.Value;

        if (!res.HasValue)
        {
            return;
        }

        _loader = new DataGridViewLoader(dataGridView, _dataSource);
        // The loader copies the source's read-only flag.
        _loader.ReadOnly = _dataSource.IsReadOnly;
        LoadData();
    }

    private void tsNext_Click(object sender, EventArgs e)
    {
        // Moves on only while records remain past this page: at page 2 with size 10 and 25
        // records, 20 < 25, so page 3 loads.
        if (_currentPage * _pageSize < _totalRecords)
        {
            _currentPage++;
            LoadData();
        }
    }

    private void tsPrev_Click(object sender, EventArgs e)
    {
        if (_currentPage > 1)
        {
            _currentPage--;
            LoadData();
        }
    }

    private void tsFirst_Click(object sender, EventArgs e)
    {
        if (_currentPage > 1)
        {
            _currentPage = 1;
            LoadData();
        }
    }

    private void tsLast_Click(object sender, EventArgs e)
    {
        if (_currentPage * _pageSize < _totalRecords)
        {
            _currentPage = TotalPages;
            LoadData();
        }
    }

    private void UpdateControls()
    {
        // Assumes a loader exists; it is reached through grid events the loader triggers and
        // through handlers that check for it.
        _totalRecords = _loader!.TotalRecords;
        var totalPages = _loader.TotalPages;
        toolStripStatusLabel1.Text = $"Seite {_currentPage} von {totalPages} - {_totalRecords} Einträge total.";
        tsFirst.Enabled = _loader.DataLoadSuccess && _currentPage > 1;
        tsPrev.Enabled = _loader.DataLoadSuccess && _currentPage > 1;
        tsNext.Enabled = _loader.DataLoadSuccess && _currentPage * _pageSize < _totalRecords;
        tsLast.Enabled = _loader.DataLoadSuccess && _currentPage * _pageSize < _totalRecords;
        tsPageSize.Enabled = _loader.DataLoadSuccess;
        tbSearch.Enabled = _loader.DataLoadSuccess;
        btnReloadData.Enabled = _loader.DataLoadSuccess;
        btnSearch.Enabled = _loader.DataLoadSuccess;
        // Save and discard also need the loader to report pending changes.
        btnSaveChanges.Enabled = _loader.DataLoadSuccess && _dataSource?.IsReadOnly == false && _loader.HasPendingChanges;
        btnDiscardChanges.Enabled = _loader.DataLoadSuccess && _dataSource?.IsReadOnly == false && _loader.HasPendingChanges;
        btnDelete.Enabled = _loader.DataLoadSuccess && _dataSource?.IsReadOnly == false && dataGridView.SelectedRows.Count > 0;
        btnNewRow.Enabled = _loader.DataLoadSuccess && _dataSource?.IsReadOnly == false;
    }

    private void LoadData()
    {
        if (_dataSource == null || _loader == null)
        {
            return;
        }
        
        // A source without a data connection loads nothing.
        if (_dataSource?.DataConnection == null)
        {
            return;
        }

        _loader.PageSize = _pageSize;
        _loader.PageIndex = _currentPage;
        _loader.FilterText = tbSearch.Text;
        // Paging and filter values are set first so this load uses them.
        _loader.InvokeLoadData();
    }

    private void btnSearch_Click(object sender, EventArgs e)
    {
        // A new filter can shrink the result, so the search restarts at page 1.
        _currentPage = 1;
        LoadData();
    }

    private void tbSearch_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == (char)Keys.Enter)
        {
            // Marking the key handled stops the Enter character from reaching the text box.
            e.Handled = true;
            _currentPage = 1;
            LoadData();
        }
    }

    private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
        // A message appears only when the grid would otherwise throw the exception.
        if (e.Exception != null && e.ThrowException)
        {
            MessageBox.Show(e.Exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void tsPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The first record's offset is taken with the old size before TryParse overwrites
        // _pageSize, so that record stays visible: page 3 at size 10 gives offset 20, and
        // switching to 25 gives 20 / 25 + 1 = page 1.
        var offset = _pageSize * (_currentPage - 1);
        if (int.TryParse(tsPageSize.Text, out _pageSize))
        {
            _currentPage = offset / _pageSize + 1;
            LoadData();
        }
    }

    private void btnDelete_Click(object sender, EventArgs e)
    {
        if (_loader == null)
        {
            return;
        }

        _loader.RemoveSelectedRows();
        UpdateControls();
    }

    private void btnReloadData_Click(object sender, EventArgs e)
    {
        LoadData();
    }

    private void btnSaveChanges_Click(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(SaveChangesAsync, _cts.Token);
    }

    private async ValueTask SaveChangesAsync(CancellationToken ct)
    {
        if (_loader == null || _loader.DataTable == null)
        {
            return;
        }

        try
        {
            await _loader.SaveDataAsync(ct);
        }
        finally
        {
            // Runs in finally, so button states refresh even when the save throws or is cancelled.
            UpdateControls();
        }
    }

    private void btnDiscardChanges_Click(object sender, EventArgs e)
    {
        if (_loader == null || _loader.DataTable == null)
        {
            return;
        }

        // After discarding, the save and discard buttons are re-evaluated against the loader's
        // pending changes.
        _loader.DiscardChanges();
        UpdateControls();
    }

    private void btnNewRow_Click(object sender, EventArgs e)
    {
        dataGridView.SelectedCells[0].Selected = true;
    }

    protected override void Dispose(bool disposing)
    {
        // Releases the designer's component container before the base form disposes its controls.
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            statusStrip1 = new StatusStrip();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            dataGridView = new DataGridView();
            toolStripContainer1 = new ToolStripContainer();
            toolStrip1 = new ToolStrip();
            btnReloadData = new ToolStripButton();
            tbSearch = new ToolStripTextBox();
            btnSearch = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            btnSaveChanges = new ToolStripButton();
            btnDiscardChanges = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            btnNewRow = new ToolStripButton();
            btnDelete = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            tsFirst = new ToolStripButton();
            tsPrev = new ToolStripButton();
            tsNext = new ToolStripButton();
            tsLast = new ToolStripButton();
            tsPageSize = new ToolStripComboBox();
            statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            toolStripContainer1.ContentPanel.SuspendLayout();
            toolStripContainer1.TopToolStripPanel.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            toolStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1 });
            statusStrip1.Location = new System.Drawing.Point(0, 439);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new System.Drawing.Size(784, 22);
            statusStrip1.TabIndex = 0;
            statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.Size = new System.Drawing.Size(73, 17);
            toolStripStatusLabel1.Text = "Seite 0 von 0";
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.RowHeadersVisible = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            dataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.Location = new System.Drawing.Point(0, 0);
            dataGridView.Name = "dataGridView";
            dataGridView.Size = new System.Drawing.Size(784, 414);
            dataGridView.TabIndex = 1;
            dataGridView.VirtualMode = true;
            dataGridView.DataError += dataGridView_DataError;
            // 
            // toolStripContainer1
            // 
            toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            toolStripContainer1.ContentPanel.AutoScroll = true;
            toolStripContainer1.ContentPanel.Controls.Add(dataGridView);
            toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(784, 414);
            toolStripContainer1.Dock = DockStyle.Fill;
            toolStripContainer1.LeftToolStripPanelVisible = false;
            toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            toolStripContainer1.Name = "toolStripContainer1";
            toolStripContainer1.RightToolStripPanelVisible = false;
            toolStripContainer1.Size = new System.Drawing.Size(784, 439);
            toolStripContainer1.TabIndex = 2;
            toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            toolStripContainer1.TopToolStripPanel.Controls.Add(toolStrip1);
            // 
            // toolStrip1
            // 
            toolStrip1.Dock = DockStyle.None;
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new ToolStripItem[] { btnReloadData, tbSearch, btnSearch, toolStripSeparator2, btnSaveChanges, btnDiscardChanges, toolStripSeparator3, btnNewRow, btnDelete, toolStripSeparator1, tsFirst, tsPrev, tsNext, tsLast, tsPageSize });
            toolStrip1.Location = new System.Drawing.Point(3, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new System.Drawing.Size(530, 25);
            toolStrip1.TabIndex = 0;
            // 
            // btnReloadData
            // 
            btnReloadData.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnReloadData.Enabled = false;
            btnReloadData.Image = Resources.Refresh;
            btnReloadData.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnReloadData.Name = "btnReloadData";
            btnReloadData.Size = new System.Drawing.Size(23, 22);
            btnReloadData.Text = "Daten neu laden";
            btnReloadData.Click += btnReloadData_Click;
            // 
            // tbSearch
            // 
            tbSearch.Enabled = false;
            tbSearch.Name = "tbSearch";
            tbSearch.Size = new System.Drawing.Size(200, 25);
            tbSearch.KeyPress += tbSearch_KeyPress;
            // 
            // btnSearch
            // 
            btnSearch.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSearch.Enabled = false;
            btnSearch.Image = Resources.Search;
            btnSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new System.Drawing.Size(23, 22);
            btnSearch.Text = "Suche";
            btnSearch.Click += btnSearch_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btnSaveChanges
            // 
            btnSaveChanges.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSaveChanges.Enabled = false;
            btnSaveChanges.Image = Resources.Save;
            btnSaveChanges.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnSaveChanges.Name = "btnSaveChanges";
            btnSaveChanges.Size = new System.Drawing.Size(23, 22);
            btnSaveChanges.Text = "Änderungen speichern";
            btnSaveChanges.Click += btnSaveChanges_Click;
            // 
            // btnDiscardChanges
            // 
            btnDiscardChanges.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnDiscardChanges.Enabled = false;
            btnDiscardChanges.Image = Resources.SaveAndClose;
            btnDiscardChanges.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnDiscardChanges.Name = "btnDiscardChanges";
            btnDiscardChanges.Size = new System.Drawing.Size(23, 22);
            btnDiscardChanges.Text = "Änderungen verwerfen";
            btnDiscardChanges.Click += btnDiscardChanges_Click;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // btnNewRow
            // 
            btnNewRow.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnNewRow.Enabled = false;
            btnNewRow.Image = Resources.New;
            btnNewRow.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnNewRow.Name = "btnNewRow";
            btnNewRow.Size = new System.Drawing.Size(23, 22);
            btnNewRow.Text = "Neue Zeile";
            btnNewRow.Click += btnNewRow_Click;
            // 
            // btnDelete
            // 
            btnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnDelete.Enabled = false;
            btnDelete.Image = Resources.Remove;
            btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new System.Drawing.Size(23, 22);
            btnDelete.Text = "Datensatz löschen";
            btnDelete.Click += btnDelete_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsFirst
            // 
            tsFirst.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsFirst.Enabled = false;
            tsFirst.Image = Resources.GoToFirst;
            tsFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsFirst.Name = "tsFirst";
            tsFirst.Size = new System.Drawing.Size(23, 22);
            tsFirst.Text = "Erste Seite";
            tsFirst.Click += tsFirst_Click;
            // 
            // tsPrev
            // 
            tsPrev.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsPrev.Enabled = false;
            tsPrev.Image = Resources.Previous;
            tsPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsPrev.Name = "tsPrev";
            tsPrev.Size = new System.Drawing.Size(23, 22);
            tsPrev.Text = "Verherige Seite";
            tsPrev.Click += tsPrev_Click;
            // 
            // tsNext
            // 
            tsNext.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsNext.Enabled = false;
            tsNext.Image = Resources.Next;
            tsNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsNext.Name = "tsNext";
            tsNext.Size = new System.Drawing.Size(23, 22);
            tsNext.Text = "Nächste Seite";
            tsNext.Click += tsNext_Click;
            // 
            // tsLast
            // 
            tsLast.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsLast.Enabled = false;
            tsLast.Image = Resources.GoToLast;
            tsLast.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsLast.Name = "tsLast";
            tsLast.Size = new System.Drawing.Size(23, 22);
            tsLast.Text = "Letzte Seite";
            tsLast.Click += tsLast_Click;
            // 
            // tsPageSize
            // 
            tsPageSize.DropDownStyle = ComboBoxStyle.DropDownList;
            tsPageSize.Enabled = false;
            tsPageSize.Name = "tsPageSize";
            tsPageSize.Size = new System.Drawing.Size(75, 25);
            tsPageSize.SelectedIndexChanged += tsPageSize_SelectedIndexChanged;
            // 
            // DataPreviewForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(784, 461);
            Controls.Add(toolStripContainer1);
            Controls.Add(statusStrip1);
            Icon = Resources.Icon;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(600, 300);
            Name = "DataPreviewForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Datenvorschau";
            Load += OnLoad;
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            toolStripContainer1.ContentPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private IContainer? components = null;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private DataGridView dataGridView;
        private ToolStripContainer toolStripContainer1;
        private ToolStrip toolStrip1;
        private ToolStripTextBox tbSearch;
        private ToolStripButton btnSearch;
        private ToolStripButton tsFirst;
        private ToolStripButton tsPrev;
        private ToolStripButton tsNext;
        private ToolStripButton tsLast;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripComboBox tsPageSize;
        private ToolStripButton btnDelete;
        private ToolStripButton btnReloadData;
        /// <summary>
        /// Ceiling division: 25 records at size 10 give (25 + 9) / 10 = 3 pages, and 0 records give
        /// 0.
        /// </summary>
        private int TotalPages => (int)((_totalRecords + _pageSize - 1) / _pageSize);
        private ToolStripButton btnSaveChanges;
        private ToolStripButton btnDiscardChanges;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnNewRow;

        #endregion
}
