/*
 * Asks for the system database connection and shows the stored string in a
 * ConnectionStringControl. On Ok it requires a database and a server, then stores the string as
 * the MS SQL connection, writes the settings file and closes. The form's label tells the user to
 * restart the program afterward.
 */
using solreVex.Gui.WinForms.Properties;
using solreVex.Shared.Entities;
using solreVex.Shared.Settings;

namespace solreVex.Gui.WinForms.Forms;

public partial class SetupForm : Form
{
    public SetupForm(string connectionString)
    {
        InitializeComponent();

        connectionStringControl1.ConnectionString = connectionString;
    }

    private void btnOk_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(connectionStringControl1.Model.InitialCatalog))
        {
            MessageBox.Show(
                "Datenbank darf nicht leer sein.",
                "Validierungsfehler",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }
        else if (string.IsNullOrEmpty(connectionStringControl1.Model.DataSource))
        {
            MessageBox.Show(
                "Server darf nicht leer sein.",
                "Validierungsfehler",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }
        else
        {
            AppSettings.SetConnectionString(DataProvider.MsSql, connectionStringControl1.ConnectionString);
            AppSettings.SaveAppSettingsFile();

            Close();
        }
    }
}
