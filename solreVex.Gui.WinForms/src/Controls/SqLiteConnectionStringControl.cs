/*
 * Edits a SQLite connection string through a path box and a password box. The constructor parses
 * the given string into a builder, fills both boxes from it, and then wires their TextChanged
 * events so ConnectionString follows the current text.
 */
using Microsoft.Data.Sqlite;

namespace solreVex.Gui.WinForms.Controls;

internal partial class SqLiteConnectionStringControl : UserControl
{
    private readonly SqliteConnectionStringBuilder _builder = new();
    
    public string ConnectionString => _builder.ConnectionString;

    public SqLiteConnectionStringControl(string connectionString)
    {
        InitializeComponent();
        
        _builder.ConnectionString = connectionString;
        this.tbDataSource.Text = _builder.DataSource;
        this.tbPassword.Text = _builder.Password;

        tbDataSource.TextChanged += (_, _) => _builder.DataSource = tbDataSource.Text;
        tbPassword.TextChanged += (_, _) => _builder.Password = tbPassword.Text;
    }

    /// <summary>
    /// Returns true whenever DatabaseUtils.TestConnection returns; any failure reaches the caller
    /// as an exception.
    /// </summary>
    public bool TestConnection()
    {
        using var connection = new SqliteConnection(_builder.ConnectionString);
        DatabaseUtils.TestConnection(connection);
        return true;
    }

    private void btn_Load_Click(object sender, EventArgs e)
    {
        using var openFileDialog = new OpenFileDialog();
        if (openFileDialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        // Setting Text raises TextChanged, which copies the chosen path into the builder's
        // DataSource.
        tbDataSource.Text = openFileDialog.FileName;
    }
}
