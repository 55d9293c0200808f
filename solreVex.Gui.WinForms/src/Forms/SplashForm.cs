/*
 * Shows a borderless splash image, and when opened as a modal dialog it also checks the system
 * database for users. If any user exists, the login panel appears and the dialog ends with OK only
 * after LoginAsync accepts the name and password. Abbrechen ends the whole process. Without users,
 * the close timer ends the dialog with OK after SPLASH_TIME_MS. Async work runs through
 * SafeInvokeAsync with _cts.Token, which is cancelled once the form is disposed.
 */
using System.ComponentModel;

using solreVex.Data.System;
using solreVex.Gui.WinForms.Properties;
using solreVex.Gui.WinForms.Utils;
using solreVex.Services.Users;

namespace solreVex.Gui.WinForms.Forms;

/// <summary>
/// The application's splash screen. Shown modally from the main window it is also the login:
/// when users exist, the main window only opens after one has signed in; without users it only
/// shows the splash image for a moment.
/// </summary>
internal class SplashForm : Form
{
    /// <summary>
    /// Interval of timerClose: how long the image stays before the dialog closes itself when no
    /// user exists.
    /// </summary>
    private const int SPLASH_TIME_MS = 1500;

    private IContainer? components;
    private Panel panelLogin = null!;
    private Label lbUser = null!;
    private TextBox tbUser = null!;
    private Label lbPassword = null!;
    private TextBox tbPassword = null!;
    private Label lbError = null!;
    private Button btnLogin = null!;
    private Button btnCancel = null!;
    private System.Windows.Forms.Timer timerClose = null!;

    /// <summary>
    /// Handed to every SafeInvokeAsync call. Disposing the form cancels it, so pending database or
    /// login work sees cancellation.
    /// </summary>
    private readonly CancellationTokenSource _cts = new();

    public SplashForm()
    {
        InitializeComponent();

        if (!DesignMode)
            Disposed += (_, _) => _cts.Cancel();
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        // As the application's splash screen (not modal) it only shows the image; the database is
        // read only when the main window shows it modally.
        if (Modal)
            this.SafeInvokeAsync(LoadDataAsync, _cts.Token);
    }

    private async ValueTask LoadDataAsync(CancellationToken ct)
    {
        // The finally block disposes the context on every path: the early return when users exist,
        // a failing query and cancellation.
        var ctx = SystemDbContextFactory.Build();
        try
        {
            if (await ctx.AnyUserAsync(ct))
            {
                panelLogin.Visible = true;
                tbUser.Focus();
                return;
            }
        }
        finally
        {
            await ctx.DisposeAsync();
        }

        // Reached only when no user exists. The timer then closes the dialog on its first tick.
        timerClose.Start();
    }

    /// <summary>
    /// Signs the user in through UserManager; the dialog closes with OK only on a matching
    /// password.
    /// </summary>
    internal async ValueTask<bool> LoginAsync(string userName, string password, CancellationToken ct)
    {
        // Cleared first so a retry does not keep showing the previous failure message.
        lbError.Text = "";
        if (!await new UserManager().CheckPasswordAsync(userName, password, ct))
        {
            lbError.Text = "Benutzername oder Passwort ist falsch.";
            tbPassword.SelectAll();
            tbPassword.Focus();
            return false;
        }

        // DialogResult is set before Close so that the caller's ShowDialog returns OK.
        DialogResult = DialogResult.OK;
        Close();
        return true;
    }

    private void btnLogin_Click(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(async ct => await LoginAsync(tbUser.Text, tbPassword.Text, ct), _cts.Token);
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        // Without a login the program does not go on.
        Environment.Exit(0);
    }

    private void timerClose_Tick(object sender, EventArgs e)
    {
        // Stopped first so that closing happens on one tick only.
        timerClose.Stop();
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
        components = new Container();
        panelLogin = new Panel();
        lbUser = new Label();
        tbUser = new TextBox();
        lbPassword = new Label();
        tbPassword = new TextBox();
        lbError = new Label();
        btnLogin = new Button();
        btnCancel = new Button();
        timerClose = new System.Windows.Forms.Timer(components);
        panelLogin.SuspendLayout();
        SuspendLayout();
        // 
        // panelLogin
        // 
        panelLogin.BackColor = Color.White;
        panelLogin.Controls.Add(lbUser);
        panelLogin.Controls.Add(tbUser);
        panelLogin.Controls.Add(lbPassword);
        panelLogin.Controls.Add(tbPassword);
        panelLogin.Controls.Add(lbError);
        panelLogin.Controls.Add(btnLogin);
        panelLogin.Controls.Add(btnCancel);
        panelLogin.Dock = DockStyle.Bottom;
        panelLogin.Location = new Point(0, 180);
        panelLogin.Name = "panelLogin";
        panelLogin.Size = new Size(480, 120);
        panelLogin.TabIndex = 0;
        panelLogin.Visible = false;
        // 
        // lbUser
        // 
        lbUser.AutoSize = true;
        lbUser.Font = new Font("Segoe UI", 9F);
        lbUser.Location = new Point(16, 15);
        lbUser.Name = "lbUser";
        lbUser.Size = new Size(56, 15);
        lbUser.TabIndex = 0;
        lbUser.Text = "Benutzer:";
        // 
        // tbUser
        // 
        tbUser.Font = new Font("Segoe UI", 9F);
        tbUser.Location = new Point(110, 12);
        tbUser.Name = "tbUser";
        tbUser.Size = new Size(354, 23);
        tbUser.TabIndex = 1;
        // 
        // lbPassword
        // 
        lbPassword.AutoSize = true;
        lbPassword.Font = new Font("Segoe UI", 9F);
        lbPassword.Location = new Point(16, 44);
        lbPassword.Name = "lbPassword";
        lbPassword.Size = new Size(54, 15);
        lbPassword.TabIndex = 2;
        lbPassword.Text = "Passwort:";
        // 
        // tbPassword
        // 
        tbPassword.Font = new Font("Segoe UI", 9F);
        tbPassword.Location = new Point(110, 41);
        tbPassword.Name = "tbPassword";
        tbPassword.Size = new Size(354, 23);
        tbPassword.TabIndex = 3;
        tbPassword.UseSystemPasswordChar = true;
        // 
        // lbError
        // 
        lbError.Font = new Font("Segoe UI", 9F);
        lbError.ForeColor = Color.Firebrick;
        lbError.Location = new Point(16, 82);
        lbError.Name = "lbError";
        lbError.Size = new Size(238, 28);
        lbError.TabIndex = 6;
        // 
        // btnLogin
        // 
        btnLogin.Font = new Font("Segoe UI", 9F);
        btnLogin.Location = new Point(260, 80);
        btnLogin.Name = "btnLogin";
        btnLogin.Size = new Size(100, 28);
        btnLogin.TabIndex = 4;
        btnLogin.Text = "Anmelden";
        btnLogin.UseVisualStyleBackColor = true;
        btnLogin.Click += btnLogin_Click;
        // 
        // btnCancel
        // 
        btnCancel.Font = new Font("Segoe UI", 9F);
        btnCancel.Location = new Point(364, 80);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(100, 28);
        btnCancel.TabIndex = 5;
        btnCancel.Text = "Abbrechen";
        btnCancel.UseVisualStyleBackColor = true;
        btnCancel.Click += btnCancel_Click;
        // 
        // timerClose
        // 
        timerClose.Interval = SPLASH_TIME_MS;
        timerClose.Tick += timerClose_Tick;
        // 
        // SplashForm
        // 
        AcceptButton = btnLogin;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.White;
        BackgroundImage = Resources.Splash;
        BackgroundImageLayout = ImageLayout.Zoom;
        ClientSize = new Size(480, 300);
        Controls.Add(panelLogin);
        FormBorderStyle = FormBorderStyle.None;
        Icon = Resources.Icon;
        Name = "SplashForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "favor.ID";
        panelLogin.ResumeLayout(false);
        panelLogin.PerformLayout();
        ResumeLayout(false);
    }
}
