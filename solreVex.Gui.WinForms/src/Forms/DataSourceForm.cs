/*
 * Dialog that hosts a DataSourceEdit for one DataSource and closes with OK only when the model
 * passes validation.
 */
using solreVex.Shared.Models;

namespace solreVex.Gui.WinForms.Forms;

internal partial class DataSourceForm : Form
{
    private readonly DataSource _dataSource;

    public DataSourceForm(DataSource dataSource)
    {
        _dataSource = dataSource;
        InitializeComponent();

        // In the designer no events are wired, so SetModel never runs there.
        if (DesignMode) return;

        dataSourceEdit1.SaveModel += OnSaveModel;
        Load += OnLoad;
    }

    /// <summary>
    /// Raised by the edit control. It checks Name, TableName, TableSchema and PrimaryKeyColumnName
    /// in that order, and the first one that is blank or whitespace-only shows a warning and leaves
    /// the form open.
    /// </summary>
    private void OnSaveModel(object? sender, EventArgs e)
    {
        // Validierung
        if (string.IsNullOrWhiteSpace(_dataSource.Name))
        {
            MessageBox.Show("Bitte geben Sie einen Namen an.", "Validierungsfehler", MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            return;
        }

        if (string.IsNullOrWhiteSpace(_dataSource.TableName))
        {
            MessageBox.Show("Bitte geben Sie einen Tabellennamen an.", "Validierungsfehler", MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            return;
        }

        if (string.IsNullOrWhiteSpace(_dataSource.TableSchema))
        {
            MessageBox.Show("Bitte geben Sie ein Schema an.", "Validierungsfehler", MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            return;
        }

        if (string.IsNullOrWhiteSpace(_dataSource.PrimaryKeyColumnName))
        {
            MessageBox.Show("Bitte geben Sie einen Primärschlüssel an.", "Validierungsfehler", MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            return;
        }

        DialogResult = DialogResult.OK;
        Close();
    }

    private void OnLoad(object? sender, EventArgs e)
    {
        // The model is handed to the edit control on Load rather than in the constructor.
        dataSourceEdit1.SetModel(_dataSource);
    }
}
