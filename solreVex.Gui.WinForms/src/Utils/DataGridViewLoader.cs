using System.Data;
using solreVex.Data.Extern;
using solreVex.Data.System;
using solreVex.Shared.Entities;
using solreVex.Shared.Models;
using solreVex.Shared.Utils;
using Serilog;

namespace solreVex.Gui.WinForms.Utils;

/// <summary>
/// Loads one page of a data source's rows into a grid (filtered, sorted by header clicks) and writes
/// the grid's edits back. Every load ends in the grid's DataSourceChanged, with the rows or with a
/// message row.
/// </summary>
internal sealed class DataGridViewLoader : IDisposable
{
    /// <summary>
    /// Boxed for the page size combo boxes; the first entry is the forms' default page size.
    /// </summary>
    public static object[] PageSizes { get; } = [10, 25, 50, 100, 250, 500];

    private readonly ILogger _logger = Log.ForContext<DataGridViewLoader>();
    private readonly DataGridView _grid;
    private readonly DataSource _dataSource;
    private readonly TableAccessDefinition _access;
    private CancellationTokenSource? _loadCts;
    private Task? _loadTask;
    // Set while the loader itself binds and orders the columns, so only the user's column moves
    // count as a changed order.
    private bool _binding;

    public DataGridViewLoader(DataGridView grid, DataSource dataSource)
    {
        _grid = grid;
        _dataSource = dataSource;
        _access = new TableAccessDefinition(dataSource, false);

        _grid.ColumnHeaderMouseClick += OnColumnHeaderMouseClick;
        _grid.ColumnDisplayIndexChanged += OnColumnDisplayIndexChanged;
    }

    /// <summary>
    /// 1-based page number of the next load.
    /// </summary>
    public int PageIndex { get; set; } = 1;
    public int PageSize { get; set; } = 10;
    public string FilterText { get; set; } = "";

    public long TotalRecords { get; private set; }
    /// <summary>
    /// At least 1, so an empty table still reads as "1 von 1".
    /// </summary>
    public int TotalPages => PageSize > 0 ? Math.Max(1, (int)((TotalRecords + PageSize - 1) / PageSize)) : 1;

    /// <summary>
    /// True while the grid shows the rows of the last load, false while it shows a message row.
    /// </summary>
    public bool DataLoadSuccess { get; private set; }
    public bool IsFinished => _loadTask?.IsCompleted ?? true;
    public bool ColumnOrderChanged { get; private set; }

    /// <summary>
    /// Read-only grids allow no edits, new rows or deletes.
    /// </summary>
    public bool ReadOnly { get; set; } = true;

    /// <summary>
    /// The rows of the current page; null while the grid shows a message.
    /// </summary>
    public DataTable? DataTable { get; private set; }

    public bool HasPendingChanges => DataTable != null &&
                                     (DataTable.GetChanges() != null ||
                                      DataTable.Rows.Cast<DataRow>().Any(p => p.HasVersion(DataRowVersion.Proposed)));

    /// <summary>
    /// Starts loading the current page and returns at once; a load still running is aborted.
    /// </summary>
    public void InvokeLoadData()
    {
        AbortLoadData();
        _loadCts = new CancellationTokenSource();
        _loadTask = LoadDataAsync(_loadCts.Token);
    }

    public void AbortLoadData()
    {
        _loadCts?.Cancel();
    }

    private async Task LoadDataAsync(CancellationToken ct)
    {
        try
        {
            _access.Skip = (PageIndex - 1) * PageSize;
            _access.Take = PageSize;
            _access.FilterByText(FilterText);

            var provider = ProductionDataUtils.BuildDataProvider(_dataSource);
            var total = await provider.GetRowCountAsync(_access, ct);
            var table = await provider.GetViewDataAsync(_access, ct);

            // A newer load or an abort took over: its result is not shown.
            if (ct.IsCancellationRequested)
                return;

            TotalRecords = total;
            BindTable(table);
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Could not load the data of '{name}', Message: {msg}", _dataSource.Name, ex.Message);
            SetGridMessage($"Fehler beim Laden der Daten: {ex.Message}", true);
        }
    }

    private void BindTable(DataTable table)
    {
        _binding = true;
        try
        {
            DataTable = table;
            DataLoadSuccess = true;

            _grid.ReadOnly = ReadOnly;
            _grid.AllowUserToAddRows = !ReadOnly;
            _grid.AllowUserToDeleteRows = !ReadOnly;
            _grid.AllowUserToOrderColumns = true;
            _grid.ColumnHeadersVisible = true;
            _grid.DataSource = table;

            // Sorting is done by the query (all pages), not by the grid (this page only).
            foreach (DataGridViewColumn column in _grid.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.Programmatic;
                var definition = _dataSource.Columns.FirstOrDefault(p => p.ColumnName == column.Name);
                if (definition == null)
                    continue;

                if (!string.IsNullOrEmpty(definition.AliasName))
                    column.HeaderText = definition.AliasName;
                if (definition.IsReadOnly)
                    column.ReadOnly = true;
            }

            DataGridViewUtils.UpdateDisplayIndex(_grid, _dataSource);
            DataGridViewUtils.UpdateSortGlyphs(_grid, _access);
        }
        finally
        {
            _binding = false;
        }
    }

    /// <summary>
    /// Shows a single message row instead of data.
    /// </summary>
    public void SetGridMessage(string message, bool readOnly)
    {
        var table = new DataTable();
        table.Columns.Add("Text");
        table.Rows.Add(message);

        _binding = true;
        try
        {
            DataTable = null;
            DataLoadSuccess = false;
            TotalRecords = 0;

            _grid.ReadOnly = readOnly;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.AllowUserToOrderColumns = false;
            _grid.ColumnHeadersVisible = false;
            _grid.DataSource = table;
            _grid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }
        finally
        {
            _binding = false;
        }
    }

    private void OnColumnHeaderMouseClick(object? sender, DataGridViewCellMouseEventArgs e)
    {
        if (!DataLoadSuccess || e.Button != MouseButtons.Left || e.ColumnIndex < 0)
            return;

        DataGridViewUtils.UpdateSortOrder(_access, _grid.Columns[e.ColumnIndex].Name, Control.ModifierKeys);
        InvokeLoadData();
    }

    private void OnColumnDisplayIndexChanged(object? sender, DataGridViewColumnEventArgs e)
    {
        if (!_binding && DataLoadSuccess)
            ColumnOrderChanged = true;
    }

    /// <summary>
    /// Stores the grid's column order as the data source's column indexes.
    /// </summary>
    public async Task SaveColumnOrderAsync(CancellationToken ct)
    {
        var ctx = SystemDbContextFactory.Build();
        try
        {
            foreach (DataGridViewColumn column in _grid.Columns)
            {
                var definition = _dataSource.Columns.FirstOrDefault(p => p.ColumnName == column.Name);
                if (definition == null)
                    continue;

                definition.ColIndex = (byte)column.DisplayIndex;
                ctx.Attach(definition).Property(p => p.ColIndex).IsModified = true;
            }

            await ctx.SaveChangesAsync(ct);
            ColumnOrderChanged = false;
        }
        finally
        {
            await ctx.DisposeAsync();
        }
    }

    /// <summary>
    /// Fire-and-forget form of <see cref="SaveColumnOrderAsync"/>, only when the order changed.
    /// </summary>
    public async void InvokeSaveColumnOrder()
    {
        if (!ColumnOrderChanged)
            return;

        try
        {
            await SaveColumnOrderAsync(CancellationToken.None);
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Could not save the column order of '{name}', Message: {msg}", _dataSource.Name, ex.Message);
        }
    }

    /// <summary>
    /// Marks the selected rows as deleted; they are removed from the table by <see cref="SaveDataAsync"/>.
    /// </summary>
    public void RemoveSelectedRows()
    {
        if (ReadOnly || DataTable == null)
            return;

        var rows = _grid.SelectedCells.Cast<DataGridViewCell>()
            .Select(p => p.OwningRow)
            .Concat(_grid.SelectedRows.Cast<DataGridViewRow>())
            .Distinct()
            .Where(p => !p.IsNewRow)
            .ToList();

        foreach (var row in rows)
        {
            if (row.DataBoundItem is DataRowView view)
                view.Row.Delete();
        }
    }

    /// <summary>
    /// Writes the added, changed and deleted rows to the data source and loads the page again.
    /// </summary>
    public async Task SaveDataAsync(CancellationToken ct)
    {
        if (ReadOnly || DataTable == null)
            return;

        // Commits the cell and row still being edited.
        _grid.EndEdit();
        _grid.BindingContext[DataTable].EndCurrentEdit();

        var changes = DataTable.GetChanges();
        if (changes == null)
            return;

        var rows = await ProductionDataUtils.BuildDataProvider(_dataSource).UpdateDataAsync(changes, ct);
        _logger.Information("Saved the changes of '{name}', {rows} rows affected.", _dataSource.Name, rows);

        DataTable.AcceptChanges();
        InvokeLoadData();
    }

    public void DiscardChanges()
    {
        if (DataTable == null)
            return;

        _grid.CancelEdit();
        _grid.BindingContext[DataTable].CancelCurrentEdit();
        DataTable.RejectChanges();
    }

    public void Dispose()
    {
        AbortLoadData();
        _grid.ColumnHeaderMouseClick -= OnColumnHeaderMouseClick;
        _grid.ColumnDisplayIndexChanged -= OnColumnDisplayIndexChanged;
    }
}
