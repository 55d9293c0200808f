using System.ComponentModel;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Entities;
using solreVex.Shared.Utils;

namespace solreVex.Gui.WinForms.Controls
{
    internal partial class DataSourceGrid : UserControl
    {
        private static readonly Color FrozenCellBackColor = SystemColors.ControlDark;
        private static readonly Color PrimaryKeyCellBackColor = Color.Aqua;
        private static readonly Color DefaultCellBackColor = Color.White;

        private IList<ColumnDefinition> _columns = new List<ColumnDefinition> { };
        private IList<string> _fixedColumns = new List<string> { };

        public DataSourceGrid()
        {
            InitializeComponent();

            DataGridViewUtils.ApplyStyle(dataGrid);
            ToolStripUtils.ApplyStyle(toolStrip1);

            if(DesignMode)
                return;

            lbChangedTableWarning.Visible = false;

            colFunction.DataSource = Models.EnumViewModel.GetEnumViewModels<ColumnFunction>();
            colFunction.DisplayMember = nameof(Models.EnumViewModel.DisplayMember);
            colFunction.ValueMember = nameof(Models.EnumViewModel.ValueMember);

            dataGrid.CellValidating += OnCellValidating;
            dataGrid.CellValueChanged += OnCellValueChanged;
            dataGrid.CellFormatting += OnCellFormating;
            dataGrid.DataError += OnDataError;
        }

        /// <summary>
        /// Mono's combo cells show the value's name and parse the chosen text with the enum's
        /// converter instead of looking it up in their items: the function column is shown by its
        /// display name here, and the chosen item's value is written to the column in OnDataError.
        /// </summary>
        private void OnDataError(object? sender, DataGridViewDataErrorEventArgs e)
        {
            if(dataGrid.EditingControl is not ComboBox { SelectedItem: Models.EnumViewModel item } ||
                dataGrid.Rows[e.RowIndex].DataBoundItem is not ColumnDefinition column)
                return;

            column.Function = (ColumnFunction)item.ValueMember;
            dataGrid.CancelEdit();
        }

        private void OnCellFormating(object? sender, DataGridViewCellFormattingEventArgs e)
        {
            if(e.Value is ColumnFunction function)
            {
                e.Value = function.GetDisplayName();
                e.FormattingApplied = true;
            }

            var cell = dataGrid[e.ColumnIndex, e.RowIndex];
            var row = cell.OwningRow;

            if(row is null ||
                row.DataBoundItem is not ColumnDefinition column)
                return;

            // The key check comes first, so a primary key that is also in the fixed list shows the
            // key colour. Read-only is set again on every formatting pass, so both lists and the
            // Ignore flag decide editability.
            if(column.IsPrimaryKey)
            {
                cell.Style.BackColor = PrimaryKeyCellBackColor;
                cell.ReadOnly = true;
            }
            else if(_fixedColumns.Contains(column.ColumnName))
            {
                cell.Style.BackColor = FrozenCellBackColor;
                cell.ReadOnly = true;
            }
            else
            {
                cell.Style.BackColor = DefaultCellBackColor;
                cell.ReadOnly = cell.OwningColumn == colIsHidden && (row.Cells[colIgnore.Index].Value as bool? ?? false);
            }
        }

        private void OnCellValueChanged(object? sender, DataGridViewCellEventArgs e)
        {
            var cell = dataGrid[e.ColumnIndex, e.RowIndex];

            if(cell.OwningColumn != colIgnore)
                return;

            // An empty or non-bool value counts as unchecked. While Ignore is checked, Hidden
            // cannot be edited.
            var ignoreColumn = cell.Value as bool? ?? false;
            dataGrid[colIsHidden.Index, e.RowIndex].ReadOnly = ignoreColumn;
        }

        private void OnCellValidating(object? sender, DataGridViewCellValidatingEventArgs e)
        {
            if(dataGrid[e.ColumnIndex, e.RowIndex].OwningColumn != colAlias)
                return;

            string? text = e.FormattedValue as string;
            // An alias is refused when it equals any column's name or another row's alias, compared
            // case-sensitively, and this is checked against the full list even while a search
            // filter is active. Cancelling keeps the cell in edit mode until the text is unique.
            var own = dataGrid.Rows[e.RowIndex].DataBoundItem as ColumnDefinition;
            if(_columns.Any(p => p.ColumnName == text || (!ReferenceEquals(p, own) && p.AliasName == text)))
                e.Cancel = true;
        }

        public void ResetGridData()
        {
            // The warning label fills the same area as the grid and stays visible until
            // SetGridData is called.
            lbChangedTableWarning.Visible = true;
            dataGrid.Enabled = false;
        }

        public void SetGridData(IList<ColumnDefinition> columns, IList<string>? fixedColumns = null)
        {
            _columns = columns;
            // Null means no locked columns.
            _fixedColumns = fixedColumns ?? new List<string> { };

            dataGrid.SuspendLayout();

            // The BindingList wraps the caller's list, so grid edits change the caller's
            // ColumnDefinition objects.
            dataGrid.DataSource = new BindingList<ColumnDefinition>(_columns);
            dataGrid.Enabled = true;

            lbChangedTableWarning.Visible = false;

            dataGrid.AutoResizeColumns();

            dataGrid.ResumeLayout();
        }

        /// <summary>
        /// Das Ereignis wird ausgelöst nachdem die Daten neu eingelesen werden sollen.
        /// </summary>
        public event EventHandler? RefreshDataClick;

        private void SearchColumn()
        {
            if(string.IsNullOrEmpty(tbSearch.Text))
                dataGrid.DataSource = new BindingSource { DataSource = _columns };
            else
                dataGrid.DataSource = new BindingSource
                {
                    DataSource = _columns.Where(p => p.ColumnName.Contains(tbSearch.Text, StringComparison.InvariantCultureIgnoreCase)).ToList(),
                };

            btClearSearch.Enabled = !string.IsNullOrEmpty(tbSearch.Text);
        }

        private void btRefresh_Click(object sender, EventArgs e)
        {
            RefreshDataClick?.Invoke(this, e);
        }

        private void tbSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Enter)
            {
                // Marks Enter as consumed so it is not processed further.
                e.Handled = true;
                SearchColumn();
            }
        }

        private void btClearSearch_Click(object sender, EventArgs e)
        {
            tbSearch.Text = string.Empty;
            SearchColumn();
        }

        private void btSearch_Click(object sender, EventArgs e)
        {
            SearchColumn();
        }
    }
}
