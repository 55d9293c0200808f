/*
 * A WinForms user control that edits a SQL Server connection string through one
 * SqlConnectionStringBuilder, which the event handlers write to and ConnectionString reads from.
 * The constructor loads an existing string into the builder, copies its parts into the fields and
 * then wires field changes back into the builder. The refresh button lists the server's databases
 * on a BackgroundWorker and refills the combo box's bound list when the work completes.
 */
using System.ComponentModel;
using System.Data;
using solreVex.Gui.WinForms.Utils;
using Microsoft.Data.SqlClient;

namespace solreVex.Gui.WinForms.Controls;

[DefaultBindingProperty(nameof(ConnectionString))]
internal partial class MsSqlConnectionStringControl : UserControl
{
    public string ConnectionString => _builder.ConnectionString;
    private readonly SqlConnectionStringBuilder _builder = new SqlConnectionStringBuilder();
    private readonly BindingList<string> _databaseNames = new BindingList<string>();
    private BackgroundWorker? _refreshDatabaseWorker;

    public MsSqlConnectionStringControl(string connectionString)
    {
        InitializeComponent();

        // The fields are filled before the TextChanged handlers below are attached, so filling
        // them does not write back into the builder.
        _builder.ConnectionString = connectionString;
        rbWindowsAuth.Checked = _builder.IntegratedSecurity;
        rbPasswordAuth.Checked = !_builder.IntegratedSecurity;
        tbUsername.Text = _builder.UserID;
        tbPassword.Text = _builder.Password;
        tbDataSource.Text = _builder.DataSource;
        cbDatabase.Text = _builder.InitialCatalog;
        cbCertificateTrust.Checked = _builder.TrustServerCertificate;

        tbPassword.Enabled = !_builder.IntegratedSecurity;
        tbUsername.Enabled = !_builder.IntegratedSecurity;

        tbUsername.TextChanged += (_, _) => _builder.UserID = tbUsername.Text;
        tbPassword.TextChanged += (_, _) => _builder.Password = tbPassword.Text;
        tbDataSource.TextChanged += (_, _) => _builder.DataSource = tbDataSource.Text;
        cbDatabase.TextChanged += (_, _) => _builder.InitialCatalog = cbDatabase.Text;

        cbCertificateTrust.CheckedChanged += (_, _) =>
            _builder.TrustServerCertificate = cbCertificateTrust.Checked;

        cbDatabase.DataSource = _databaseNames;
    }

    /// <summary>
    /// This method itself never returns false; any failure reaches the caller as whatever
    /// DatabaseUtils.TestConnection raises.
    /// </summary>
    public bool TestConnection()
    {
        using SqlConnection connection = new SqlConnection(_builder.ConnectionString);
        DatabaseUtils.TestConnection(connection);
        return true;
    }

    private void rbWindowsAuth_CheckedChanged(object? sender, EventArgs e)
    {
        // Checking the password radio unchecks this one, which raises this event too, so this
        // single handler keeps the builder and the enabled fields in step for both buttons.
        if (sender != rbWindowsAuth) return;

        _builder.IntegratedSecurity = rbWindowsAuth.Checked;
        tbPassword.Enabled = !_builder.IntegratedSecurity;
        tbUsername.Enabled = !_builder.IntegratedSecurity;
    }

    private void btnRefreshDatabases_Click(object? sender, EventArgs e)
    {
        // A click while a refresh is still running is ignored.
        if (_refreshDatabaseWorker?.IsBusy == true) return;
        btnRefreshDatabases.Enabled = false;

        _refreshDatabaseWorker = new BackgroundWorker();
        // DoWork runs off the UI thread and hands the names back through args.Result.
        _refreshDatabaseWorker.DoWork += (_, args) =>
        {
            List<string> names = new List<string>();
            using SqlConnection connection = new SqlConnection(_builder.ConnectionString);
            connection.Open();
            using SqlCommand command = connection.CreateCommand();
            command.CommandText = "SELECT name FROM sys.databases ORDER BY name ASC;";
            SqlDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                names.Add(reader.GetString("name"));
            }

            connection.Close();
            args.Result = names;
        };
        _refreshDatabaseWorker.RunWorkerCompleted += (_, e) =>
        {
            // A failed query or connection shows a message box and leaves the previous list
            // unchanged.
            if (e.Error is { } error)
            {
                MessageBox.Show(error.Message, error.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                _databaseNames.Clear();
                foreach (string name in (List<string>)e.Result!)
                {
                    _databaseNames.Add(name);
                }
                _databaseNames.ResetBindings();
                // With no catalog chosen, the first listed name is taken; for example, names
                // master and model give master.
                if (_builder.InitialCatalog == "")
                {
                    _builder.InitialCatalog = _databaseNames.Count > 0 ? _databaseNames[0] : "";
                }
            }

            // The button is enabled again after both success and error.
            btnRefreshDatabases.Enabled = true;
        };
        _refreshDatabaseWorker.RunWorkerAsync();
    }
}
