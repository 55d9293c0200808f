namespace solreVex.Gui.WinForms.Forms.Settings;

/// <summary>
/// The admin settings: one tab per settings control (devices, data connections, layouts,
/// triggers, external functions). Each control loads and saves its own data.
/// </summary>
internal partial class SettingsForm : Form
{
    public SettingsForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Opens the dialog on the given tab (0 = Geräte … 4 = ext. Funktionen).
    /// </summary>
    public DialogResult ShowDialog(int tabIndex, IWin32Window owner)
    {
        tabControl.SelectedIndex = tabIndex;
        return ShowDialog(owner);
    }
}
