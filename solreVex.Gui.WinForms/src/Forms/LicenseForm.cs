/*
 * Lets the user enter a serial number and pick a licence file, then passes both to the licence
 * service and reports the resulting state. On load, the serial is filled from settings unless the
 * user has already typed one. OK checks the inputs, awaits SetLicenseAsync, and only for a valid
 * state sets DialogResult.OK and closes. The atStart flag switches between a standalone window
 * that shows the current state and a dialog; at start, a successful load also shows a restart
 * message. Async work runs through SafeInvokeAsync with a token that is cancelled on disposal.
 */
using System.ComponentModel;

using solreVex.Gui.WinForms.Properties;
using solreVex.Gui.WinForms.Utils;
using solreVex.Services.License;
using solreVex.Services.Settings;

namespace solreVex.Gui.WinForms.Forms;

/// <summary>
/// Loads a licence: serial number and licence file go to LicenseService.SetLicenseAsync. Shown at
/// start when the stored licence is not valid, and from the main window's menu. A licence takes
/// effect only after a restart; OK means the program must restart.
/// </summary>
internal class LicenseForm : Form
{
    private IContainer? components;
    private Panel panelHeader = null!;
    private Panel headerDivider = null!;
    private PictureBox picLogo = null!;
    private Label lbHeaderTitle = null!;
    private Label lbHeaderSubtitle = null!;
    private GroupBox gbLicense = null!;
    private Label lbSerial = null!;
    private TextBox tbSerial = null!;
    private Label lbFile = null!;
    private TextBox tbFile = null!;
    private Button btnBrowse = null!;
    private Label lbState = null!;
    private Button btnOk = null!;
    private Button btnCancel = null!;

    private readonly bool _atStart;
    private readonly CancellationTokenSource _cts = new();

    /// <summary>
    /// At start (the program's only window) the current licence state is shown, and a loaded
    /// licence ends the program with a request to restart it.
    /// </summary>
    public LicenseForm() : this(true)
    {
    }

    /// <summary>
    /// Pass false when the form is opened as a dialog from the running program.
    /// </summary>
    public LicenseForm(bool atStart)
    {
        _atStart = atStart;

        InitializeComponent();

        // This block overrides the taskbar and position defaults that InitializeComponent sets, so
        // it must run after that call.
        if (_atStart)
        {
            lbState.Text = $"Es ist keine gültige Lizenz vorhanden (Status: {LicenseService.LicenseState}). Bitte laden Sie eine Lizenzdatei.";
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterScreen;
        }

        if (!DesignMode)
            Disposed += (_, _) => _cts.Cancel();
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        this.SafeInvokeAsync(LoadDataAsync, _cts.Token);
    }

    private async ValueTask LoadDataAsync(CancellationToken ct)
    {
        // The serial of a stored licence is offered again.
        (string serial, _) = await SettingsService.GetLicenseAsync(ct);
        // The stored serial only fills an empty box, so text typed before the load finishes is
        // kept.
        if (tbSerial.Text.Length == 0)
            tbSerial.Text = serial;
    }

    private void btnBrowse_Click(object sender, EventArgs e)
    {
        using var dialog = new OpenFileDialog();
        dialog.Filter = "Lizenzdateien (*.lic)|*.lic|Alle Dateien (*.*)|*.*";
        dialog.CheckFileExists = true;

        if (dialog.ShowDialog(this) == DialogResult.OK)
            tbFile.Text = dialog.FileName;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        // At start this is the main form, which a DialogResult does not close.
        Close();
    }

    /// <summary>
    /// btnOk has no DialogResult, so the form stays open while saving runs and after any failure.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(SaveLicenseAsync, _cts.Token);
    }

    private async ValueTask SaveLicenseAsync(CancellationToken ct)
    {
        // File.Exists is false for an empty or invalid path, so a missing file choice also lands
        // here.
        if (string.IsNullOrWhiteSpace(tbSerial.Text) || !File.Exists(tbFile.Text))
        {
            lbState.Text = "Bitte geben Sie die Seriennummer ein und wählen Sie die Lizenzdatei.";
            return;
        }

        // The serial is trimmed, and the whole file is read into memory before the call.
        var state = await LicenseService.SetLicenseAsync(tbSerial.Text.Trim(), File.ReadAllBytes(tbFile.Text), ct);
        // Any state other than Valid keeps the form open and shows that state.
        if (state != LicenseState.Valid)
        {
            lbState.Text = $"Die Lizenz konnte nicht geladen werden (Status: {state}).";
            return;
        }

        if (_atStart)
        {
            MessageBox.Show(this,
                "Die Lizenz wurde geladen.\nBitte starten Sie die Software neu.",
                "favor.ID - Lizenz",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        // Setting DialogResult and then calling Close ends the form both as a dialog and as the
        // program's only window.
        DialogResult = DialogResult.OK;
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        panelHeader = new Panel();
        headerDivider = new Panel();
        lbHeaderSubtitle = new Label();
        lbHeaderTitle = new Label();
        picLogo = new PictureBox();
        gbLicense = new GroupBox();
        lbSerial = new Label();
        tbSerial = new TextBox();
        lbFile = new Label();
        tbFile = new TextBox();
        btnBrowse = new Button();
        lbState = new Label();
        btnOk = new Button();
        btnCancel = new Button();
        panelHeader.SuspendLayout();
        ((ISupportInitialize)picLogo).BeginInit();
        gbLicense.SuspendLayout();
        SuspendLayout();
        // 
        // panelHeader
        // 
        panelHeader.BackColor = Color.White;
        panelHeader.Controls.Add(headerDivider);
        panelHeader.Controls.Add(lbHeaderSubtitle);
        panelHeader.Controls.Add(lbHeaderTitle);
        panelHeader.Controls.Add(picLogo);
        panelHeader.Dock = DockStyle.Top;
        panelHeader.Location = new Point(0, 0);
        panelHeader.Name = "panelHeader";
        panelHeader.Size = new Size(494, 65);
        panelHeader.TabIndex = 0;
        // 
        // headerDivider
        // 
        headerDivider.BackColor = Color.FromArgb(220, 224, 230);
        headerDivider.Dock = DockStyle.Bottom;
        headerDivider.Location = new Point(0, 64);
        headerDivider.Name = "headerDivider";
        headerDivider.Size = new Size(494, 1);
        headerDivider.TabIndex = 3;
        // 
        // lbHeaderSubtitle
        // 
        lbHeaderSubtitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lbHeaderSubtitle.Font = new Font("Segoe UI", 9F);
        lbHeaderSubtitle.ForeColor = Color.FromArgb(100, 100, 100);
        lbHeaderSubtitle.Location = new Point(68, 34);
        lbHeaderSubtitle.Name = "lbHeaderSubtitle";
        lbHeaderSubtitle.Size = new Size(414, 20);
        lbHeaderSubtitle.TabIndex = 2;
        lbHeaderSubtitle.Text = "Lizenzdatei laden";
        // 
        // lbHeaderTitle
        // 
        lbHeaderTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lbHeaderTitle.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold);
        lbHeaderTitle.ForeColor = Color.FromArgb(0, 102, 204);
        lbHeaderTitle.Location = new Point(68, 12);
        lbHeaderTitle.Name = "lbHeaderTitle";
        lbHeaderTitle.Size = new Size(414, 22);
        lbHeaderTitle.TabIndex = 1;
        lbHeaderTitle.Text = "favor.ID";
        // 
        // picLogo
        // 
        picLogo.Image = Resources.icon_64;
        picLogo.Location = new Point(14, 11);
        picLogo.Name = "picLogo";
        picLogo.Size = new Size(44, 44);
        picLogo.SizeMode = PictureBoxSizeMode.Zoom;
        picLogo.TabIndex = 0;
        picLogo.TabStop = false;
        // 
        // gbLicense
        // 
        gbLicense.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        gbLicense.Controls.Add(lbSerial);
        gbLicense.Controls.Add(tbSerial);
        gbLicense.Controls.Add(lbFile);
        gbLicense.Controls.Add(tbFile);
        gbLicense.Controls.Add(btnBrowse);
        gbLicense.Controls.Add(lbState);
        gbLicense.Location = new Point(14, 75);
        gbLicense.Name = "gbLicense";
        gbLicense.Size = new Size(466, 150);
        gbLicense.TabIndex = 1;
        gbLicense.TabStop = false;
        gbLicense.Text = "Lizenz";
        // 
        // lbSerial
        // 
        lbSerial.AutoSize = true;
        lbSerial.Font = new Font("Segoe UI", 9F);
        lbSerial.Location = new Point(16, 29);
        lbSerial.Name = "lbSerial";
        lbSerial.Size = new Size(88, 15);
        lbSerial.TabIndex = 0;
        lbSerial.Text = "Seriennummer:";
        // 
        // tbSerial
        // 
        tbSerial.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tbSerial.Font = new Font("Segoe UI", 9F);
        tbSerial.Location = new Point(120, 26);
        tbSerial.Name = "tbSerial";
        tbSerial.Size = new Size(330, 23);
        tbSerial.TabIndex = 1;
        // 
        // lbFile
        // 
        lbFile.AutoSize = true;
        lbFile.Font = new Font("Segoe UI", 9F);
        lbFile.Location = new Point(16, 62);
        lbFile.Name = "lbFile";
        lbFile.Size = new Size(70, 15);
        lbFile.TabIndex = 2;
        lbFile.Text = "Lizenzdatei:";
        // 
        // tbFile
        // 
        tbFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tbFile.Font = new Font("Segoe UI", 9F);
        tbFile.Location = new Point(120, 59);
        tbFile.Name = "tbFile";
        tbFile.Size = new Size(290, 23);
        tbFile.TabIndex = 3;
        // 
        // btnBrowse
        // 
        btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnBrowse.Font = new Font("Segoe UI", 9F);
        btnBrowse.Location = new Point(416, 58);
        btnBrowse.Name = "btnBrowse";
        btnBrowse.Size = new Size(34, 25);
        btnBrowse.TabIndex = 4;
        btnBrowse.Text = "...";
        btnBrowse.UseVisualStyleBackColor = true;
        btnBrowse.Click += btnBrowse_Click;
        // 
        // lbState
        // 
        lbState.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lbState.Font = new Font("Segoe UI", 9F);
        lbState.ForeColor = Color.Firebrick;
        lbState.Location = new Point(16, 96);
        lbState.Name = "lbState";
        lbState.Size = new Size(434, 44);
        lbState.TabIndex = 5;
        // 
        // btnOk
        // 
        btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnOk.Font = new Font("Segoe UI", 9F);
        btnOk.Location = new Point(266, 236);
        btnOk.Name = "btnOk";
        btnOk.Size = new Size(104, 28);
        btnOk.TabIndex = 2;
        btnOk.Text = "OK";
        btnOk.UseVisualStyleBackColor = true;
        btnOk.Click += btnOk_Click;
        // 
        // btnCancel
        // 
        btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Font = new Font("Segoe UI", 9F);
        btnCancel.Location = new Point(376, 236);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(104, 28);
        btnCancel.TabIndex = 3;
        btnCancel.Text = "Abbrechen";
        btnCancel.UseVisualStyleBackColor = true;
        btnCancel.Click += btnCancel_Click;
        // 
        // LicenseForm
        // 
        AcceptButton = btnOk;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnCancel;
        ClientSize = new Size(494, 276);
        Controls.Add(btnOk);
        Controls.Add(btnCancel);
        Controls.Add(gbLicense);
        Controls.Add(panelHeader);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Icon = Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "LicenseForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "favor.ID - Lizenz";
        panelHeader.ResumeLayout(false);
        ((ISupportInitialize)picLogo).EndInit();
        gbLicense.ResumeLayout(false);
        gbLicense.PerformLayout();
        ResumeLayout(false);
    }
}
