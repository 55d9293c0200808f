/*
 * Dialog for editing a database connection: a name, a provider chosen from the DataProvider enum,
 * and a connection string entered in a provider-specific control hosted in panel1. Changing the
 * provider clears the model's connection string and rebuilds that control. OK copies the string
 * and the name from the controls back into the model, and the ConnectionString and Provider
 * properties hand the result to the caller. The test button runs the hosted control's
 * TestConnection on a BackgroundWorker, disables that control meanwhile, and shows either the
 * error or the elapsed time in tbMessage. The parameterless constructor edits the application's
 * own connection from AppSettings instead of a stored one.
 */
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using solreVex.Data.Extern.Extensions;
using solreVex.Gui.WinForms.Controls;
using solreVex.Gui.WinForms.Extensions;
using solreVex.Gui.WinForms.Models;
using solreVex.Shared.Helpers;
using solreVex.Shared.Models;
using solreVex.Shared.Settings;
using Microsoft.Data.Sqlite;
using Microsoft.Data.SqlClient;

namespace solreVex.Gui.WinForms.Forms;

internal partial class ConnectionForm : Form
{
    /// <summary>
    /// Edited in place, so the instance passed in by the caller receives the new name, provider and
    /// connection string.
    /// </summary>
    private readonly DataConnection _model;
    /// <summary>
    /// Set only by the parameterless constructor, before Initialize runs, because Initialize reads
    /// it to hide MySql and lock the name box.
    /// </summary>
    private readonly bool _isSystemProvider;
    private BackgroundWorker? _testConnectionWorker;

    public string ConnectionString => _model.ConnectionString;

    public DataProvider Provider => _model.Provider;

    public ConnectionForm(DataConnection model)
    {
        _model = model;
        InitializeComponent();
        Initialize();

        // The provider can be changed only while the model's Id is 0.
        cbProviderName.Enabled = model.Id == 0;
    }

    public ConnectionForm()
    {
        _isSystemProvider = true;
        _model = new DataConnection
        {
            ConnectionString = AppSettings.ConnectionString,
            Provider = AppSettings.SystemDataProvider,
            Name = "",
        };
        InitializeComponent();
        Initialize();
    }

    private void Initialize()
    {
        cbProviderName.DisplayMember = nameof(EnumViewModel.DisplayMember);
        cbProviderName.ValueMember = nameof(EnumViewModel.ValueMember);
        foreach (DataProvider item in Enum.GetValues<DataProvider>())
        {
            // MySql is not offered for the application's own connection.
            if (_isSystemProvider && (item is DataProvider.MySql)) continue;
            cbProviderName.Items.Add(new EnumViewModel(item));
        }

        tbName.Text = _model.Name;
        tbName.Enabled = !_isSystemProvider;
        // Attached before SelectProvider, so the selection made there raises OnProviderChanged,
        // which returns early because the model already has that provider.
        cbProviderName.SelectedValueChanged += OnProviderChanged;

        SelectProvider(_model.Provider);
    }

    private void SelectProvider(DataProvider value)
    {
        foreach (object item in cbProviderName.Items)
        {
            if (item is EnumViewModel vm && (DataProvider) vm.ValueMember == value) cbProviderName.SelectedItem = vm;
        }

        UpdateControls();
    }

    private void OnProviderChanged(object? sender, EventArgs e)
    {
        if (cbProviderName.SelectedItem is not EnumViewModel vm) return;

        DataProvider newProvider = (DataProvider) vm.ValueMember;
        // Reselecting the current provider keeps the connection string. A real change clears it,
        // so the new control starts empty instead of receiving a string meant for another
        // provider.
        if (_model.Provider == newProvider) return;
        _model.ConnectionString = "";
        _model.Provider = newProvider;
        UpdateControls();
    }

    private void UpdateControls()
    {
        panel1.Controls.Clear();
        Control c = _model.Provider switch
        {
            DataProvider.SqLite => new SqLiteConnectionStringControl(_model.ConnectionString),
            DataProvider.MsSql or DataProvider.MySql => new MsSqlConnectionStringControl(_model.ConnectionString),
            _ => throw new ArgumentOutOfRangeException(nameof(_model.Provider)),
        };
        panel1.Controls.Add(c);
    }

    private void btOk_Click(object sender, EventArgs e)
    {
        // Reads from whichever control UpdateControls placed in panel1.
        if (panel1.Controls[0] is MsSqlConnectionStringControl csControl)
        {
            _model.ConnectionString = csControl.ConnectionString;
        }
        else if (panel1.Controls[0] is SqLiteConnectionStringControl csControl2)
        {
            _model.ConnectionString = csControl2.ConnectionString;
        }

        _model.Name = tbName.Text;

        // The application's own connection skips the name and connection-string checks.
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
        if (panel1.Controls.Count == 0) return;

        // Captured on the UI thread, so the worker never reads panel1.Controls itself.
        Control control = panel1.Controls[0];

        // A second click while a test is still running is ignored.
        if (_testConnectionWorker?.IsBusy ?? false) return;
        btTestConnection.Enabled = false;
        tbMessage.Text = "Verbinde ...";
        Stopwatch sw = Stopwatch.StartNew();
        _testConnectionWorker = new BackgroundWorker();
        _testConnectionWorker.DoWork += (_, _) =>
        {
            SetControlEnabledState(false);
            try
            {
                switch (control)
                {
                    case MsSqlConnectionStringControl csControl:
                        csControl.TestConnection();
                        break;
                    case SqLiteConnectionStringControl csControl:
                        csControl.TestConnection();
                        break;
                }
            }
            finally
            {
                SetControlEnabledState(true);
            }
        };
        // An exception thrown by TestConnection arrives here as r.Error. The stopwatch also counts
        // the worker's start-up time.
        _testConnectionWorker.RunWorkerCompleted += (_, r) =>
        {
            sw.Stop();
            if (r.Error is not null)
            {
                tbMessage.Text = r.Error.Message;
            }
            else
            {
                tbMessage.Text = $"Verbindung erfolgreich in {sw.ElapsedMilliseconds} ms aufgebaut.";
            }

            btTestConnection.Enabled = true;
        };
        _testConnectionWorker.RunWorkerAsync();
    }

    private void SetControlEnabledState(bool enabled)
    {
        if (panel1.InvokeRequired)
        {
            // DoWork calls this from a worker thread, so the call is run again on panel1's UI
            // thread.
            panel1.Invoke(() => SetControlEnabledState(enabled));
            return;
        }

        panel1.Controls[0].Enabled = enabled;
    }
}
