/*
 * Edits one DataSource model. SetModel binds the input fields, applies the provider definition's
 * locks and defaults, fills the column grid and filter control, and starts loading schema and
 * object names in the background. A grid refresh fetches the provider's columns and merges them
 * into the model's column list, matching on column name plus entity name, then drops stored
 * columns the provider no longer returns. The chosen primary key name is kept in
 * _primaryKeyColumnName and pushed onto the column flags on every key combo text change. The OK
 * handler and the column load return early until SetModel has run.
 */
using solreVex.Data.Extern;
using solreVex.Gui.WinForms.Controls;
using solreVex.Gui.WinForms.Forms;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Entities;
using Serilog;

namespace solreVex.Gui.WinForms;

internal partial class DataSourceEdit : UserControl
{
    /// <summary>
    /// One token shared by every async load started from SetModel and from the grid's refresh
    /// button.
    /// </summary>
    private readonly CancellationTokenSource _cts = new();

    // Model
    private DataSource _dataSource = null!;
    /// <summary>
    /// Last chosen key column name; while empty, LoadColumnsAsync leaves the IsPrimaryKey flags of
    /// merged columns as they are.
    /// </summary>
    private string _primaryKeyColumnName = "";

    // Instance
    private DataProviderDefinition _providerDefinition = null!;

    public DataSourceEdit()
    {
        InitializeComponent();

        if (DesignMode)
            return;

        tb_TableName.TextChanged += OnTableNameChanged;
        tb_Schema.TextChanged += OnSchemaNameChanged;
        // Fires on typing as well as on selection, so every keystroke reassigns IsPrimaryKey
        // across all columns.
        cbPrimaryKey.TextChanged += OnPrimaryKeyNameChanged;

        dataSourceGrid1.RefreshDataClick += OnRefreshDataClick;
    }

    public Button OkButton => btOk;

    public Button AbortButton => btAbort;

    public event EventHandler? SaveModel;

    public event EventHandler? Abort;

    public void SetModel(DataSource model)
    {
        // Set model...
        SuspendLayout();
        _dataSource = model;
        _providerDefinition = ProductionDataUtils.GetDataProviderDefinition(model);

        // Id 0 marks a model not yet stored, so provider defaults fill schema, table and key.
        // Setting cbPrimaryKey.Text raises TextChanged, which already calls UpdatePrimaryKey
        // whenever the text actually changes.
        if (model.Id == 0)
        {
            // Definition is only available when DataSource is not managed of DataContext
            _dataSource.TableSchema = _providerDefinition.DefaultSchema;
            _dataSource.TableName = _providerDefinition.DefaultTable;
            cbPrimaryKey.Text = _providerDefinition.DefaultPrimaryKey;

            if (_providerDefinition.LockedPrimaryKey)
                UpdatePrimaryKey(_providerDefinition.DefaultPrimaryKey);
        }
        else
        {
            cbPrimaryKey.Text = _dataSource.Columns.FirstOrDefault(p => p.IsPrimaryKey)?.ColumnName ?? "";
            cbPrimaryKey.Enabled = _dataSource.Columns.Count > 0;
        }

        // Locked fields for specific data sources
        tb_Schema.Enabled = !_providerDefinition.LockedSchema;
        tb_TableName.Enabled = !_providerDefinition.LockedTable;
        cbPrimaryKey.Enabled = !_providerDefinition.LockedPrimaryKey;
        cb_ReadOnly.Enabled = !_providerDefinition.IsReadOnlySource;
        if (!_providerDefinition.SupportsCustomQueries)
            tabControl1.TabPages.Remove(tabPage3);

        // Input databound controls with user access
        tb_EntityName.DataBindings.Clear();
        // OnPropertyChanged writes each keystroke straight into the model; the read-only checkbox
        // below keeps the default OnValidation mode.
        tb_EntityName.DataBindings.Add("Text", _dataSource, "Name").DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
        tb_Schema.DataBindings.Clear();
        tb_Schema.DataBindings.Add("Text", _dataSource, "TableSchema").DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
        tb_TableName.DataBindings.Clear();
        tb_TableName.DataBindings.Add("Text", _dataSource, "TableName").DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
        tbQueryText.DataBindings.Clear();
        tbQueryText.DataBindings.Add("Text", _dataSource, "QueryText").DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
        cb_ReadOnly.DataBindings.Clear();
        cb_ReadOnly.DataBindings.Add("Checked", _dataSource, "IsReadOnly");

        // Only output databound controls with no access
        tb_ConnectionName.DataBindings.Clear();
        tb_ConnectionName.DataBindings.Add("Text", _dataSource.DataConnection, "Name");

        ApplyDataToGrid();
        filterConditionControl1.SetModel(model);
        // The model's filter condition is replaced by the control's root condition object, so
        // edits on the filter tab reach the model directly.
        model.FilterCondition = filterConditionControl1.RootCondition;

        // Both loads start together; LoadObjectsAsync lists objects for whatever tb_Schema.Text
        // holds at that moment, which is the bound TableSchema.
        FormUtils.SafeInvokeAsync(this, LoadSchemaNames, _cts.Token);
        FormUtils.SafeInvokeAsync(this, LoadObjectsAsync, _cts.Token);
        ResumeLayout(false);
        // ...Set model
    }

    private void ApplyDataToGrid()
    {
        // Replaces the column collection with a new list sorted by ColumnName, e.g. Name, Id,
        // Amount becomes Amount, Id, Name.
        _dataSource.Columns = [.. from p in _dataSource.Columns orderby p.ColumnName select p];

        dataSourceGrid1.SetGridData(_dataSource.Columns, _providerDefinition.ReadOnlyColumns);
    }

    private void OnRefreshDataClick(object? sender, EventArgs e)
    {
        FormUtils.SafeInvokeAsync(this, LoadColumnsAsync, _cts.Token);
    }

    private async ValueTask LoadColumnsAsync(CancellationToken ct)
    {
        // The null! comparisons are plain null checks that skip the load before SetModel has set
        // both fields.
        if (_providerDefinition == null! || _dataSource == null!)
            return;

        try
        {
            var columns = await _providerDefinition.GetColumnsAsync(_dataSource.TableName, _dataSource.TableSchema, ct);

            // Merge columns
            foreach (var column in columns)
            {
                // Keeps the stored column object when name and entity match, so its Id and user
                // settings survive a refresh; otherwise the fetched column is used as is.
                var mergeColumn = _dataSource.Columns.FirstOrDefault(p =>
                                      p.ColumnName == column.ColumnName && p.EntityName == column.EntityName) ??
                                  column;

                if (!string.IsNullOrEmpty(_primaryKeyColumnName))
                    mergeColumn.IsPrimaryKey = mergeColumn.ColumnName == _primaryKeyColumnName;

                // Only unsaved columns not already in the list are attached; a matched stored
                // column is already contained and is skipped.
                if (mergeColumn.Id == 0 && !_dataSource.Columns.Contains(mergeColumn))
                {
                    mergeColumn.DataSource = _dataSource;
                    mergeColumn.DataSourceId = _dataSource.Id;
                    _dataSource.Columns.Add(mergeColumn);
                }
            }

            // Remove orphaned columns
            var columnsToRemove = _dataSource.Columns.Where(p =>
                    columns.All(c => c.ColumnName != p.ColumnName || c.EntityName != p.EntityName))
                .ToList();

            foreach (var column in columnsToRemove)
                _dataSource.Columns.Remove(column);

            ApplyDataToGrid();

            cbPrimaryKey.Enabled = !_providerDefinition.LockedPrimaryKey;
            // Firebrick text signals that none of the columns is marked as primary key.
            cbPrimaryKey.ForeColor = _dataSource.Columns.Any(p => p.IsPrimaryKey) ? Color.Black : Color.Firebrick;
        }
        catch (Exception exception)
        {
            Log.Error("Exception while loading table columns. Message: {msg}", exception.Message);
            await ErrorForm.ShowAsync(exception);
        }
    }

    private void UpdatePrimaryKey(string primaryKeyColumnName)
    {
        _primaryKeyColumnName = primaryKeyColumnName;

        foreach (var column in _dataSource.Columns)
        {
            // Exactly the columns whose name equals the key become keys; an empty name clears
            // every flag. A key column is forced to be loaded, visible and without a column
            // function.
            var isPrimaryKey = column.ColumnName == _primaryKeyColumnName;
            column.IsPrimaryKey = isPrimaryKey;
            if (!isPrimaryKey)
                continue;

            column.Ignore = false;
            column.IsHidden = false;
            column.Function = ColumnFunction.None;
        }

        cbPrimaryKey.ForeColor = _dataSource.Columns.Any(p => p.IsPrimaryKey) ? Color.Black : Color.Firebrick;
    }

    private void OnTableNameChanged(object? sender, EventArgs e)
    {
        dataSourceGrid1.ResetGridData();
        // Setting SelectedText replaces only the currently selected part of the combo text, not
        // the whole text.
        cbPrimaryKey.SelectedText = "";
    }

    private void OnSchemaNameChanged(object? sender, EventArgs e)
    {
        dataSourceGrid1.ResetGridData();
        cbPrimaryKey.SelectedText = "";
    }

    private void OnPrimaryKeyNameChanged(object? sender, EventArgs e)
    {
        UpdatePrimaryKey(cbPrimaryKey.Text);
    }

    // Table, Schemas and Columns
    private async ValueTask LoadSchemaNames(CancellationToken ct = default)
    {
        if (_providerDefinition == null! || tb_TableName.Sorted)
            return;

        try
        {
            tb_Schema.Sorted = true;
            tb_Schema.Items.Clear();
            foreach (var schema in await _providerDefinition.GetSchemasAsync(ct))
                tb_Schema.Items.Add(schema);
        }
        catch (Exception exception)
        {
            // Sorted doubles as a loaded marker: it is set before fetching and reset on failure so
            // a later call can retry.
            tb_Schema.Sorted = false;
            Log.Error("Exception while loading database schemas. Message: {msg}", exception.Message);
            await ErrorForm.ShowAsync(exception);
        }
    }

    private async ValueTask LoadObjectsAsync(CancellationToken ct = default)
    {
        if (_providerDefinition == null! || tb_TableName.Sorted)
            return;

        try
        {
            // Setting Sorted before the await makes a second call return at the guard instead of
            // loading the list twice.
            tb_TableName.Sorted = true;
            tb_TableName.Items.Clear();
            foreach (var obj in await _providerDefinition.GetObjectsAsync(tb_Schema.Text, ct))
                tb_TableName.Items.Add(obj);
        }
        catch (Exception exception)
        {
            tb_TableName.Sorted = false;
            Log.Error("Exception while loading database objects. Message: {msg}", exception.Message);
            await ErrorForm.ShowAsync(exception);
        }
    }

    private void btOk_Click(object? sender, EventArgs e)
    {
        if (_dataSource == null!)
            return;

        // Only checks that a model is set; validation and persistence are left to SaveModel
        // subscribers.
        SaveModel?.Invoke(this, EventArgs.Empty);
    }

    private void btAbort_Click(object? sender, EventArgs e)
    {
        Abort?.Invoke(this, EventArgs.Empty);
    }

    private void cbPrimaryKey_DropDown(object? sender, EventArgs e)
    {
        cbPrimaryKey.Items.Clear();
        // Refills the list from the current columns, sorted by name, each time the dropdown opens,
        // so it follows the latest refresh.
        foreach (var name in from p in _dataSource.Columns orderby p.ColumnName select p.ColumnName)
            cbPrimaryKey.Items.Add(name);
    }
}
