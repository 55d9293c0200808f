/*
 * Dialog that hosts a DataSourceEdit control and hands it the DataSource passed to the constructor
 * when the form loads. The control's own OK and abort buttons raise SaveModel and Abort;
 * OnSaveModel checks name, table name, schema and primary key column on that same DataSource
 * instance and closes with OK only if all four are non-blank. A blank value shows a warning and
 * keeps the dialog open.
 */
using System;
using System.Windows.Forms;
using solreVex.Gui.WinForms.Controls;
using solreVex.Shared.Entities;

namespace solreVex.Gui.WinForms.Forms.Edit;

internal partial class DataSourceForm : Form
{
    private readonly DataSource _dataSource;

    public DataSourceForm(DataSource dataSource)
    {
        _dataSource = dataSource;

        InitializeComponent();

        // Skips the event wiring while the form is opened in the designer.
        if (DesignMode) return;

        // Uses the control's buttons so Enter and Escape trigger its save and abort actions.
        AcceptButton = dataSourceEdit1.OkButton;
        CancelButton = dataSourceEdit1.AbortButton;

        dataSourceEdit1.SaveModel += OnSaveModel;
        dataSourceEdit1.Abort += OnAbort;
        Load += OnLoad;
    }

    private void OnAbort(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void OnSaveModel(object? sender, EventArgs e)
    {
        // The checks run in a fixed order and stop at the first blank field, so only one warning
        // is shown per click.
        if (string.IsNullOrWhiteSpace(_dataSource.Name))
        {
            MessageBox.Show("Bitte geben Sie einen Namen an.", "Validierungsfehler", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        if (string.IsNullOrWhiteSpace(_dataSource.TableName))
        {
            MessageBox.Show("Bitte geben Sie einen Tabellennamen an.", "Validierungsfehler", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        if (string.IsNullOrWhiteSpace(_dataSource.TableSchema))
        {
            MessageBox.Show("Bitte geben Sie ein Schema an.", "Validierungsfehler", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        if (string.IsNullOrWhiteSpace(_dataSource.PrimaryKeyColumnName))
        {
            MessageBox.Show("Bitte geben Sie einen Primärschlüssel an.", "Validierungsfehler", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        DialogResult = DialogResult.OK;
        Close();
    }

    private void OnLoad(object? sender, EventArgs e) => dataSourceEdit1.SetModel(_dataSource);
}
