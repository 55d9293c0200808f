/*
 * Shows a dialog with the program version, the license serial number and the system database name,
 * and can copy them to the clipboard as text. The constructor fills the version; OnLoad then
 * starts LoadDataAsync for the serial and database, passing the token of _cts, which is cancelled
 * once the form is disposed.
 */
using solreVex.Gui.WinForms.Utils;

using solreVex.Gui.WinForms.Properties;

using solreVex.Services;
using solreVex.Services.Settings;
using System.ComponentModel;
using System.Reflection;
using System.Text;

#nullable enable

namespace solreVex.Gui.WinForms.Forms;

internal class InfoForm : Form
{
    private IContainer? components;
    private Panel panelHeader = null!;
    private Panel headerDivider = null!;
    private PictureBox picLogo = null!;
    private Label lbHeaderTitle = null!;
    private Label lbHeaderSubtitle = null!;
    private GroupBox gbSystemInfo = null!;
    private Label lbVersion = null!;
    private TextBox tbVersion = null!;
    private Label lbSerial = null!;
    private TextBox tbSerial = null!;
    private Label lbDatabase = null!;
    private TextBox tbDatabase = null!;
    private Label lbCopyright = null!;
    private Button btnCopy = null!;
    private Button btnOk = null!;

    private readonly CancellationTokenSource _cts = new();

    public InfoForm()
    {
        InitializeComponent();

        Icon = Properties.Resources.Icon;

        // If the assembly has no version, the text box reads "favor.ID ?".
        string version = Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "?";

        tbVersion.Text = $"favor.ID {version}";

        if (!DesignMode)
        {
            // Skipped in the designer; otherwise disposing the form cancels the token handed to
            // LoadDataAsync.
            Disposed += (_, _) => _cts.Cancel();
        }
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        this.SafeInvokeAsync(LoadDataAsync, _cts.Token);
    }

    private async ValueTask LoadDataAsync(CancellationToken ct)
    {
        // ── Lizenz-Informationen ──────────────────────────────────────
        (string serial, _) = await SettingsService.GetLicenseAsync(ct);
        // Only the first tuple element is shown; the second is discarded.
        tbSerial.Text = serial;

        // ── Systemdatenbank ───────────────────────────────────────────
        tbDatabase.Text = SettingsService.GetDatabaseName();
    }

    private void btnCopy_Click(object sender, EventArgs e)
    {
        StringBuilder sb = new();
        sb.AppendLine($"Programm: {tbVersion.Text}");
        sb.AppendLine($"Seriennummer: {tbSerial.Text}");
        sb.AppendLine($"Systemdatenbank: {tbDatabase.Text}");
        try
        {
            // TrimEnd removes the newline left by the last AppendLine, so the copied text ends
            // with the database name.
            Clipboard.SetText(sb.ToString().TrimEnd());
        }
        catch
        {
            // Clipboard-Zugriff blockiert (z.B. RDP) — einfach ignorieren
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// btnOk is both AcceptButton and CancelButton and carries DialogResult.OK, so Enter, Escape
    /// and the button all close the dialog with OK.
    /// </summary>
    private void InitializeComponent()
    {
        panelHeader = new Panel();
        headerDivider = new Panel();
        lbHeaderSubtitle = new Label();
        lbHeaderTitle = new Label();
        picLogo = new PictureBox();
        gbSystemInfo = new GroupBox();
        lbCopyright = new Label();
        tbDatabase = new TextBox();
        lbDatabase = new Label();
        tbSerial = new TextBox();
        lbSerial = new Label();
        tbVersion = new TextBox();
        lbVersion = new Label();
        btnCopy = new Button();
        btnOk = new Button();
        panelHeader.SuspendLayout();
        ((ISupportInitialize)picLogo).BeginInit();
        gbSystemInfo.SuspendLayout();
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
        lbHeaderSubtitle.Text = "Kartenpersonalisierung und Druckmanagement";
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
        // gbSystemInfo
        // 
        gbSystemInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        gbSystemInfo.Controls.Add(lbCopyright);
        gbSystemInfo.Controls.Add(tbDatabase);
        gbSystemInfo.Controls.Add(lbDatabase);
        gbSystemInfo.Controls.Add(tbSerial);
        gbSystemInfo.Controls.Add(lbSerial);
        gbSystemInfo.Controls.Add(tbVersion);
        gbSystemInfo.Controls.Add(lbVersion);
        gbSystemInfo.Location = new Point(14, 75);
        gbSystemInfo.Name = "gbSystemInfo";
        gbSystemInfo.Size = new Size(466, 172);
        gbSystemInfo.TabIndex = 1;
        gbSystemInfo.TabStop = false;
        gbSystemInfo.Text = "System- und Lizenzinformationen";
        // 
        // lbCopyright
        // 
        lbCopyright.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        lbCopyright.Font = new Font("Segoe UI", 8.25F);
        lbCopyright.ForeColor = Color.FromArgb(110, 110, 110);
        lbCopyright.Location = new Point(16, 142);
        lbCopyright.Name = "lbCopyright";
        lbCopyright.Size = new Size(434, 18);
        lbCopyright.TabIndex = 6;
        lbCopyright.Text = "© ObviVex GmbH. Alle Rechte vorbehalten.";
        lbCopyright.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // tbDatabase
        // 
        tbDatabase.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tbDatabase.BackColor = SystemColors.Window;
        tbDatabase.Font = new Font("Segoe UI", 9F);
        tbDatabase.Location = new Point(140, 92);
        tbDatabase.Name = "tbDatabase";
        tbDatabase.ReadOnly = true;
        tbDatabase.Size = new Size(310, 23);
        tbDatabase.TabIndex = 5;
        // 
        // lbDatabase
        // 
        lbDatabase.AutoSize = true;
        lbDatabase.Font = new Font("Segoe UI", 9F);
        lbDatabase.Location = new Point(16, 95);
        lbDatabase.Name = "lbDatabase";
        lbDatabase.Size = new Size(104, 15);
        lbDatabase.TabIndex = 4;
        lbDatabase.Text = "Systemdatenbank:";
        // 
        // tbSerial
        // 
        tbSerial.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tbSerial.BackColor = SystemColors.Window;
        tbSerial.Font = new Font("Segoe UI", 9F);
        tbSerial.Location = new Point(140, 59);
        tbSerial.Name = "tbSerial";
        tbSerial.ReadOnly = true;
        tbSerial.Size = new Size(310, 23);
        tbSerial.TabIndex = 3;
        // 
        // lbSerial
        // 
        lbSerial.AutoSize = true;
        lbSerial.Font = new Font("Segoe UI", 9F);
        lbSerial.Location = new Point(16, 62);
        lbSerial.Name = "lbSerial";
        lbSerial.Size = new Size(88, 15);
        lbSerial.TabIndex = 2;
        lbSerial.Text = "Seriennummer:";
        // 
        // tbVersion
        // 
        tbVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tbVersion.BackColor = SystemColors.Window;
        tbVersion.Font = new Font("Segoe UI", 9F);
        tbVersion.Location = new Point(140, 26);
        tbVersion.Name = "tbVersion";
        tbVersion.ReadOnly = true;
        tbVersion.Size = new Size(310, 23);
        tbVersion.TabIndex = 1;
        // 
        // lbVersion
        // 
        lbVersion.AutoSize = true;
        lbVersion.Font = new Font("Segoe UI", 9F);
        lbVersion.Location = new Point(16, 29);
        lbVersion.Name = "lbVersion";
        lbVersion.Size = new Size(105, 15);
        lbVersion.TabIndex = 0;
        lbVersion.Text = "Programmversion:";
        // 
        // btnCopy
        // 
        btnCopy.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnCopy.Font = new Font("Segoe UI", 9F);
        btnCopy.Location = new Point(236, 258);
        btnCopy.Name = "btnCopy";
        btnCopy.Size = new Size(134, 28);
        btnCopy.TabIndex = 2;
        btnCopy.Text = "Info kopieren";
        btnCopy.UseVisualStyleBackColor = true;
        btnCopy.Click += btnCopy_Click;
        // 
        // btnOk
        // 
        btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnOk.DialogResult = DialogResult.OK;
        btnOk.Font = new Font("Segoe UI", 9F);
        btnOk.Location = new Point(376, 258);
        btnOk.Name = "btnOk";
        btnOk.Size = new Size(104, 28);
        btnOk.TabIndex = 3;
        btnOk.Text = "OK";
        btnOk.UseVisualStyleBackColor = true;
        // 
        // InfoForm
        // 
        AcceptButton = btnOk;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnOk;
        ClientSize = new Size(494, 298);
        Controls.Add(btnCopy);
        Controls.Add(btnOk);
        Controls.Add(gbSystemInfo);
        Controls.Add(panelHeader);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Icon = Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "InfoForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "favor.ID - Info";
        panelHeader.ResumeLayout(false);
        ((ISupportInitialize)picLogo).EndInit();
        gbSystemInfo.ResumeLayout(false);
        gbSystemInfo.PerformLayout();
        ResumeLayout(false);
    }
}
