/*
 * Dialog for editing a database connection: a name, a provider picked from the DataProvider enum,
 * and a connection string entered through a provider-specific editor control hosted in panel1.
 * Changing the provider clears the model's connection string and UpdateControls swaps in a new
 * editor, so panel1 holds one editor at a time. OK copies the editor's string and the name back
 * into the shared DataConnection model, which callers read through ConnectionString and Provider.
 * The test button runs an async connection check tied to _cts, which is cancelled when the form
 * closes.
 */
using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using solreVex.Data.Extern;
using solreVex.Gui.WinForms.Controls;
using solreVex.Gui.WinForms.Models;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Entities;
using solreVex.Shared.Settings;
using Microsoft.Data.SqlClient;
using Microsoft.Data.Sqlite;

namespace solreVex.Gui.WinForms.Forms.Edit;

internal partial class ConnectionForm : Form
{
    private readonly DataConnection _model;
    /// <summary>
    /// Set only by the parameterless constructor; it removes MsSql from the provider list, locks
    /// the name box and skips the OK-time checks.
    /// </summary>
    private readonly bool _isSystemProvider;

    /// <summary>
    /// Reflects the model after btOk_Click has copied the editor's connection string into it.
    /// </summary>
    public string ConnectionString => _model!.ConnectionString;
    public DataProvider Provider => _model!.Provider;

    private readonly CancellationTokenSource _cts = new CancellationTokenSource();

    public ConnectionForm(DataConnection model)
    {
        _model = model;

        InitializeComponent();
        Initialize();
        // The provider can only be changed while the model's Id is 0.
        cbProviderName.Enabled = model.Id == 0;
    }

    public ConnectionForm()
    {
        _isSystemProvider = true;
        // Seeds the model from application settings with an empty name, since the name box is
        // disabled in this mode.
        _model = new DataConnection
        {
            ConnectionString = AppSettings.ConnectionString, Provider = AppSettings.SystemDataProvider,
            Name = string.Empty
        };

        InitializeComponent();
        Initialize();
    }

    private void Initialize()
    {
        cbProviderName.DisplayMember = nameof(EnumViewModel.DisplayMember);
        cbProviderName.ValueMember = nameof(EnumViewModel.ValueMember);
        foreach (DataProvider e in Enum.GetValues<DataProvider>())
        {
            // In system mode MsSql is never offered, though AeosMsSql still is.
            if (_isSystemProvider && e == DataProvider.MsSql) continue;

            cbProviderName.Items.Add(new EnumViewModel(e));
        }

        tbName.Text = _model!.Name;
        tbName.Enabled = _isSystemProvider == false;

        // Subscribed before SelectProvider so the selection it makes reaches OnProviderChanged,
        // which returns early because the provider is unchanged and so keeps the existing
        // connection string.
        cbProviderName.SelectedValueChanged += OnProviderChanged;
        SelectProvider(_model.Provider);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        _cts.Cancel();
        _cts.Dispose();
        base.OnFormClosing(e);
    }

    private void SelectProvider(DataProvider value)
    {
        foreach (var item in cbProviderName.Items)
        {
            if (item is EnumViewModel model)
            {
                if ((DataProvider)model.ValueMember! == value)
                {
                    cbProviderName.SelectedItem = model;
                }
            }
        }

        // Called explicitly because selecting the model's current provider does not rebuild the
        // editor through OnProviderChanged.
        UpdateControls();
    }

    private void OnProviderChanged(object? sender, EventArgs e)
    {
        if (cbProviderName.SelectedItem is not EnumViewModel model) return;

        DataProvider value = (DataProvider)model.ValueMember!;
        if (_model!.Provider == value) return;

        // Cleared so the new editor starts empty instead of being given a string written for
        // another provider.
        _model.ConnectionString = string.Empty;
        _model.Provider = value;
        UpdateControls();
    }

    [SuppressMessage("Maintainability", "CA1508:Vermeiden sie nicht verwendet bedingungen")]
    private void UpdateControls()
    {
        panel1.Controls.Clear();
        // AeosMsSql and MsSql share the SQL Server editor; any other enum value throws, so a new
        // provider needs a case here and in the OK and test handlers.
        Control c = _model!.Provider switch
        {
            DataProvider.SqLite => new SqLiteConnectionStringControl(_model.ConnectionString),
            DataProvider.AeosMsSql or DataProvider.MsSql => new MsSqlConnectionStringControl(_model.ConnectionString),
            _ => throw new ArgumentOutOfRangeException("Provider"),
        };

        c.Dock = DockStyle.Fill;
        panel1.Controls.Add(c);
    }

    private void btOk_Click(object sender, EventArgs e)
    {
        // Index 0 is valid because UpdateControls always leaves exactly one editor in panel1.
        if (panel1.Controls[0] is MsSqlConnectionStringControl ss)
        {
            _model!.ConnectionString = ss.ConnectionString;
        }
        else if (panel1.Controls[0] is SqLiteConnectionStringControl sc)
        {
            _model!.ConnectionString = sc.ConnectionString;
        }

        _model!.Name = tbName.Text;

        // System mode closes with OK without checking the name or connection string.
        if (_isSystemProvider)
        {
            DialogResult = DialogResult.OK;
            Close();
            return;
        }

        if (string.IsNullOrEmpty(_model.Name))
        {
            MessageBox.Show("Kein Verbindungsname angegeben");
            return;
        }

        if (string.IsNullOrEmpty(_model.ConnectionString))
        {
            MessageBox.Show("Kein ConnectionString angegeben");
            return;
        }

        DialogResult = DialogResult.OK;
        Close();
    }

    private void btAbort_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Abort;
        Close();
    }

    private void btTestConnection_Click(object sender, EventArgs e)
    {
        // The form's token is passed so a test still running when the form closes is cancelled.
        this.SafeInvokeAsync(TestConnectionAsync, _cts.Token);
    }

    private async ValueTask TestConnectionAsync(CancellationToken ct)
    {
        if (panel1.Controls.Count == 0) return;

        Control c = panel1.Controls[0];

        btTestConnection.Enabled = false;
        tbMessage.Text = @"Verbinde ...";
        SetControlEnabledState(false);
        try
        {
            // The connection type follows the hosted editor: SqlConnection for the SQL Server
            // editor, SqliteConnection for the SQLite one.
            DbConnection connection = c switch
            {
                MsSqlConnectionStringControl ss => new SqlConnection(ss.ConnectionString),
                SqLiteConnectionStringControl ms => new SqliteConnection(ms.ConnectionString),
                _ => throw new InvalidOperationException("Invalid connection control type."),
            };

            using DbConnection conn = connection;
            // Returns the time taken in milliseconds, shown to the user on success; any exception,
            // including cancellation, ends up as its message in tbMessage.
            long elapsed = await DataProviderBase.TestConnectionAsync(connection, ct);
            tbMessage.Text = $@"Verbindung erfolgreich in {elapsed} ms aufgebaut.";
        }
        catch (Exception err)
        {
            tbMessage.Text = err.Message;
        }
        finally
        {
            // Runs on success and failure alike, so the editor and test button are re-enabled
            // after every attempt.
            SetControlEnabledState(true);
            btTestConnection.Enabled = true;
        }
    }

    private void SetControlEnabledState(bool enabled)
    {
        if (panel1.InvokeRequired)
        {
            panel1.Invoke(new MethodInvoker(() => SetControlEnabledState(enabled)));
        }

        panel1.Controls[0].Enabled = enabled;
    }
}
