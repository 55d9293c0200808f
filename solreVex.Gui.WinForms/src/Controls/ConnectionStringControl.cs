/*
 * Edits a SQL Server connection string through a DbConnectionModel that wraps a
 * SqlConnectionStringBuilder. Setting ConnectionString builds a new model and rebinds the server,
 * database, credential and certificate fields to it, so edits go straight into the builder and the
 * getter returns the rebuilt string. The authentication radio buttons are kept opposite and decide
 * whether the username and password fields are enabled. The test button and the database drop-down
 * open live connections with the current string and show the result or error in the message box.
 */
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using Serilog;

using solreVex.Gui.WinForms.Models;
using solreVex.Gui.WinForms.Properties;

namespace solreVex.Gui.WinForms.Controls;

[DefaultBindingProperty("ConnectionString")]
internal partial class ConnectionStringControl : UserControl
{
    public string ConnectionString
    {
        get => Model?.ConnectionString ?? "";
        set => SetConnectionString(value);
    }

    public DbConnectionModel Model { get; private set; }

    private void SetConnectionString(string connectionString)
    {
        try
        {
            Model = new DbConnectionModel(connectionString);
            SetBindings();
        }
        catch (Exception ex)
        {
            Log.ForContext<ConnectionStringControl>().Error(ex.Message);
            // The failed constructor leaves Model as the previous instance with its bindings. The
            // key=value pairs that can still be read are merged into it, and the error is shown.
            Model?.SalvageConnectionString(connectionString);
            tbMessage.Text = ex.Message;
        }
    }

    public ConnectionStringControl()
    {
        InitializeComponent();

        // Mirrors the Windows choice onto the SQL-auth button, which drives the Enabled bindings
        // set up in SetBindings.
        rbWindowsAuth.CheckedChanged += (_, _) => rbPasswordAuth.Checked = !rbWindowsAuth.Checked;

        Model = new("");
    }

    /// <summary>
    /// Clears each binding before adding it again, since a control holds only one binding per
    /// property and this runs for every new model. IntegratedSecurity is set directly on the radio
    /// buttons, and rbWindowsAuth_CheckedChanged writes it back.
    /// </summary>
    private void SetBindings()
    {
        lbUsername.DataBindings.Clear();
        lbUsername.DataBindings.Add("Enabled", rbPasswordAuth, nameof(RadioButton.Checked));
        tbUsername.DataBindings.Clear();
        tbUsername.DataBindings.Add("Text", Model, nameof(DbConnectionModel.UserId));
        tbUsername.DataBindings.Add("Enabled", rbPasswordAuth, nameof(RadioButton.Checked));

        lbPassword.DataBindings.Clear();
        lbPassword.DataBindings.Add("Enabled", rbPasswordAuth, nameof(RadioButton.Checked));
        tbPassword.DataBindings.Clear();
        tbPassword.DataBindings.Add("Text", Model, nameof(DbConnectionModel.Password));
        tbPassword.DataBindings.Add("Enabled", rbPasswordAuth, nameof(RadioButton.Checked));

        cbDatabase.DataBindings.Clear();
        cbDatabase.DataBindings.Add("Text", Model, nameof(DbConnectionModel.InitialCatalog));
        tbServer.DataBindings.Clear();
        tbServer.DataBindings.Add("Text", Model, nameof(DbConnectionModel.DataSource));

        cbCertificateTrust.DataBindings.Clear();
        cbCertificateTrust.DataBindings.Add("Checked", Model, nameof(DbConnectionModel.TrustServerCertificate));

        rbWindowsAuth.DataBindings.Clear();
        rbWindowsAuth.Checked = Model.IntegratedSecurity;
        rbPasswordAuth.Checked = !Model.IntegratedSecurity;
    }

    private void btTestConnection_Click(object sender, EventArgs e)
    {
        if (Model?.ConnectionString == "")
            return;

        // The button is disabled during the blocking open and re-enabled afterward, because the
        // catch does not rethrow.
        btTestConnection.Enabled = false;
        try
        {
            using var conn = new SqlConnection(Model.ConnectionString);
            conn.Open();
            if (conn.State == System.Data.ConnectionState.Open)
            {
                btTestConnection.Image = Resources.StatusOK;
                tbMessage.Text = "Verbindung erfolgreich getestet";
            }
            else
            {
                btTestConnection.Image = Resources.StatusInvalid;
                tbMessage.Text = $"Verbindung konnte nicht aufgebaut werden. ({conn.State})";
            }
        }
        catch (Exception ex)
        {
            Log.ForContext<ConnectionStringControl>().Error(ex.Message);
            btTestConnection.Image = Resources.StatusInvalid;
            tbMessage.Text = ex.Message;
        }

        btTestConnection.Enabled = true;
    }

    private void cbDatabase_DropDown(object sender, EventArgs e)
    {
        if (sender is not ComboBox c)
            return;

        if (string.IsNullOrWhiteSpace(Model?.DataSource))
            return;

        c.SuspendLayout();
        c.Items.Clear();

        try
        {
            // Drops the Initial Catalog entry so the connection opens the server's default
            // database, which lets the list load even when the chosen database does not exist. For
            // example, "Data Source=srv;Initial Catalog=Foo;Integrated Security=True" becomes
            // "Data Source=srv;Integrated Security=True".
            var cs = Regex_ReplaceDataBase().Replace(Model.ConnectionString, "");
            using var conn = new SqlConnection(cs);
            conn.Open();

            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "SELECT name FROM sys.databases ORDER BY name ASC;";
                SqlDataReader r = cmd.ExecuteReader();
                while (r.Read())
                    c.Items.Add(r.GetString("name"));
            }

            conn.Close();
        }
        catch (Exception ex)
        {
            Log.ForContext<ConnectionStringControl>().Error(ex.Message);
            tbMessage.Text = ex.Message;
        }

        c.ResumeLayout();
        // Writes the combo's current text into the model directly instead of waiting for the Text
        // binding to update it.
        Model.InitialCatalog = c.Text;
    }

    [GeneratedRegex("Initial Catalog=(\\w+);*")]
    private static Regex Regex_ReplaceDataBase() => new("Initial Catalog=(\\w+);*");

    private void rbWindowsAuth_CheckedChanged(object sender, EventArgs e)
    {
        if (sender == rbWindowsAuth)
            Model.IntegratedSecurity = rbWindowsAuth.Checked;
    }
}
