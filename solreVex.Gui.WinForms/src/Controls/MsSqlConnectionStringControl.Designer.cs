namespace solreVex.Gui.WinForms.Controls;

internal partial class MsSqlConnectionStringControl
{
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        tlpMain = new System.Windows.Forms.TableLayoutPanel();
        tlpHeader = new System.Windows.Forms.TableLayoutPanel();
        label1 = new System.Windows.Forms.Label();
        label2 = new System.Windows.Forms.Label();
        tbDataSource = new System.Windows.Forms.TextBox();
        groupBox1 = new System.Windows.Forms.GroupBox();
        tlpAuth = new System.Windows.Forms.TableLayoutPanel();
        rbWindowsAuth = new System.Windows.Forms.RadioButton();
        rbPasswordAuth = new System.Windows.Forms.RadioButton();
        lbUsername = new System.Windows.Forms.Label();
        tbUsername = new System.Windows.Forms.TextBox();
        lbPassword = new System.Windows.Forms.Label();
        tbPassword = new System.Windows.Forms.TextBox();
        cbCertificateTrust = new System.Windows.Forms.CheckBox();
        groupBox2 = new System.Windows.Forms.GroupBox();
        tlpDatabase = new System.Windows.Forms.TableLayoutPanel();
        cbDatabase = new System.Windows.Forms.ComboBox();
        btnRefreshDatabases = new System.Windows.Forms.Button();
        tlpMain.SuspendLayout();
        tlpHeader.SuspendLayout();
        groupBox1.SuspendLayout();
        tlpAuth.SuspendLayout();
        groupBox2.SuspendLayout();
        tlpDatabase.SuspendLayout();
        SuspendLayout();
        // 
        // tlpMain
        // 
        tlpMain.AutoSize = true;
        tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        tlpMain.ColumnCount = 1;
        tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tlpMain.Controls.Add(tlpHeader, 0, 0);
        tlpMain.Controls.Add(tbDataSource, 0, 1);
        tlpMain.Controls.Add(groupBox1, 0, 2);
        tlpMain.Controls.Add(groupBox2, 0, 3);
        tlpMain.Dock = System.Windows.Forms.DockStyle.Top;
        tlpMain.Location = new System.Drawing.Point(0, 0);
        tlpMain.Name = "tlpMain";
        tlpMain.RowCount = 4;
        tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpMain.Size = new System.Drawing.Size(372, 320);
        tlpMain.TabIndex = 0;
        // 
        // tlpHeader
        // 
        tlpHeader.AutoSize = true;
        tlpHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        tlpHeader.ColumnCount = 2;
        tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tlpHeader.Controls.Add(label1, 0, 0);
        tlpHeader.Controls.Add(label2, 1, 0);
        tlpHeader.Dock = System.Windows.Forms.DockStyle.Fill;
        tlpHeader.Location = new System.Drawing.Point(0, 0);
        tlpHeader.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
        tlpHeader.Name = "tlpHeader";
        tlpHeader.RowCount = 1;
        tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpHeader.Size = new System.Drawing.Size(372, 15);
        tlpHeader.TabIndex = 0;
        // 
        // label1
        // 
        label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(0, 0);
        label1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(39, 15);
        label1.TabIndex = 0;
        label1.Text = "Server";
        // 
        // label2
        // 
        label2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        label2.AutoSize = true;
        label2.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Italic);
        label2.Location = new System.Drawing.Point(193, 2);
        label2.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(179, 13);
        label2.TabIndex = 1;
        label2.Text = "IP Adresse, Port oder Hostname, Port";
        label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // tbDataSource
        // 
        tbDataSource.Dock = System.Windows.Forms.DockStyle.Fill;
        tbDataSource.Location = new System.Drawing.Point(0, 17);
        tbDataSource.Margin = new System.Windows.Forms.Padding(0, 0, 0, 6);
        tbDataSource.Name = "tbDataSource";
        tbDataSource.Size = new System.Drawing.Size(372, 23);
        tbDataSource.TabIndex = 1;
        // 
        // groupBox1
        // 
        groupBox1.AutoSize = true;
        groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        groupBox1.Controls.Add(tlpAuth);
        groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
        groupBox1.Location = new System.Drawing.Point(0, 50);
        groupBox1.Margin = new System.Windows.Forms.Padding(0, 4, 0, 6);
        groupBox1.Name = "groupBox1";
        groupBox1.Padding = new System.Windows.Forms.Padding(8, 6, 8, 8);
        groupBox1.Size = new System.Drawing.Size(372, 190);
        groupBox1.TabIndex = 2;
        groupBox1.TabStop = false;
        groupBox1.Text = "Anmelden am Server";
        // 
        // tlpAuth
        // 
        tlpAuth.AutoSize = true;
        tlpAuth.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        tlpAuth.ColumnCount = 2;
        tlpAuth.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpAuth.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tlpAuth.Controls.Add(rbWindowsAuth, 0, 0);
        tlpAuth.Controls.Add(rbPasswordAuth, 0, 1);
        tlpAuth.Controls.Add(lbUsername, 0, 2);
        tlpAuth.Controls.Add(tbUsername, 1, 2);
        tlpAuth.Controls.Add(lbPassword, 0, 3);
        tlpAuth.Controls.Add(tbPassword, 1, 3);
        tlpAuth.Controls.Add(cbCertificateTrust, 0, 4);
        tlpAuth.Dock = System.Windows.Forms.DockStyle.Fill;
        tlpAuth.Location = new System.Drawing.Point(8, 22);
        tlpAuth.Name = "tlpAuth";
        tlpAuth.RowCount = 5;
        tlpAuth.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpAuth.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpAuth.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpAuth.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpAuth.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpAuth.Size = new System.Drawing.Size(356, 160);
        tlpAuth.TabIndex = 0;
        // 
        // rbWindowsAuth
        // 
        rbWindowsAuth.AutoSize = true;
        rbWindowsAuth.Checked = true;
        tlpAuth.SetColumnSpan(rbWindowsAuth, 2);
        rbWindowsAuth.Dock = System.Windows.Forms.DockStyle.Fill;
        rbWindowsAuth.Location = new System.Drawing.Point(0, 2);
        rbWindowsAuth.Margin = new System.Windows.Forms.Padding(0, 2, 0, 4);
        rbWindowsAuth.Name = "rbWindowsAuth";
        rbWindowsAuth.Size = new System.Drawing.Size(356, 19);
        rbWindowsAuth.TabIndex = 0;
        rbWindowsAuth.TabStop = true;
        rbWindowsAuth.Text = "Windows Authentifizierung nutzen";
        rbWindowsAuth.UseVisualStyleBackColor = true;
        rbWindowsAuth.CheckedChanged += rbWindowsAuth_CheckedChanged;
        // 
        // rbPasswordAuth
        // 
        rbPasswordAuth.AutoSize = true;
        tlpAuth.SetColumnSpan(rbPasswordAuth, 2);
        rbPasswordAuth.Dock = System.Windows.Forms.DockStyle.Fill;
        rbPasswordAuth.Location = new System.Drawing.Point(0, 27);
        rbPasswordAuth.Margin = new System.Windows.Forms.Padding(0, 2, 0, 6);
        rbPasswordAuth.Name = "rbPasswordAuth";
        rbPasswordAuth.Size = new System.Drawing.Size(356, 19);
        rbPasswordAuth.TabIndex = 1;
        rbPasswordAuth.Text = "SQL-Server Authentifizierung nutzen";
        rbPasswordAuth.UseVisualStyleBackColor = true;
        // 
        // lbUsername
        // 
        lbUsername.Anchor = System.Windows.Forms.AnchorStyles.Left;
        lbUsername.AutoSize = true;
        lbUsername.Location = new System.Drawing.Point(16, 59);
        lbUsername.Margin = new System.Windows.Forms.Padding(16, 0, 6, 4);
        lbUsername.Name = "lbUsername";
        lbUsername.Size = new System.Drawing.Size(86, 15);
        lbUsername.TabIndex = 2;
        lbUsername.Text = "Benutzername:";
        // 
        // tbUsername
        // 
        tbUsername.Dock = System.Windows.Forms.DockStyle.Fill;
        tbUsername.Location = new System.Drawing.Point(108, 55);
        tbUsername.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
        tbUsername.Name = "tbUsername";
        tbUsername.Size = new System.Drawing.Size(248, 23);
        tbUsername.TabIndex = 3;
        // 
        // lbPassword
        // 
        lbPassword.Anchor = System.Windows.Forms.AnchorStyles.Left;
        lbPassword.AutoSize = true;
        lbPassword.Location = new System.Drawing.Point(16, 86);
        lbPassword.Margin = new System.Windows.Forms.Padding(16, 0, 6, 4);
        lbPassword.Name = "lbPassword";
        lbPassword.Size = new System.Drawing.Size(57, 15);
        lbPassword.TabIndex = 4;
        lbPassword.Text = "Passwort:";
        // 
        // tbPassword
        // 
        tbPassword.Dock = System.Windows.Forms.DockStyle.Fill;
        tbPassword.Location = new System.Drawing.Point(108, 82);
        tbPassword.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
        tbPassword.Name = "tbPassword";
        tbPassword.PasswordChar = '*';
        tbPassword.Size = new System.Drawing.Size(248, 23);
        tbPassword.TabIndex = 5;
        // 
        // cbCertificateTrust
        // 
        cbCertificateTrust.AutoSize = true;
        tlpAuth.SetColumnSpan(cbCertificateTrust, 2);
        cbCertificateTrust.Dock = System.Windows.Forms.DockStyle.Fill;
        cbCertificateTrust.Location = new System.Drawing.Point(0, 113);
        cbCertificateTrust.Margin = new System.Windows.Forms.Padding(0, 4, 0, 2);
        cbCertificateTrust.Name = "cbCertificateTrust";
        cbCertificateTrust.Size = new System.Drawing.Size(356, 19);
        cbCertificateTrust.TabIndex = 6;
        cbCertificateTrust.Text = "Server Zertifikaten vertrauen";
        cbCertificateTrust.UseVisualStyleBackColor = true;
        // 
        // groupBox2
        // 
        groupBox2.AutoSize = true;
        groupBox2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        groupBox2.Controls.Add(tlpDatabase);
        groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
        groupBox2.Location = new System.Drawing.Point(0, 250);
        groupBox2.Margin = new System.Windows.Forms.Padding(0);
        groupBox2.Name = "groupBox2";
        groupBox2.Padding = new System.Windows.Forms.Padding(8, 6, 8, 8);
        groupBox2.Size = new System.Drawing.Size(372, 63);
        groupBox2.TabIndex = 3;
        groupBox2.TabStop = false;
        groupBox2.Text = "Datenbank";
        // 
        // tlpDatabase
        // 
        tlpDatabase.AutoSize = true;
        tlpDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        tlpDatabase.ColumnCount = 2;
        tlpDatabase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tlpDatabase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpDatabase.Controls.Add(cbDatabase, 0, 0);
        tlpDatabase.Controls.Add(btnRefreshDatabases, 1, 0);
        tlpDatabase.Dock = System.Windows.Forms.DockStyle.Fill;
        tlpDatabase.Location = new System.Drawing.Point(8, 22);
        tlpDatabase.Name = "tlpDatabase";
        tlpDatabase.RowCount = 1;
        tlpDatabase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
        tlpDatabase.Size = new System.Drawing.Size(356, 29);
        tlpDatabase.TabIndex = 0;
        // 
        // cbDatabase
        // 
        cbDatabase.Dock = System.Windows.Forms.DockStyle.Fill;
        cbDatabase.FormattingEnabled = true;
        cbDatabase.Location = new System.Drawing.Point(0, 0);
        cbDatabase.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
        cbDatabase.Name = "cbDatabase";
        cbDatabase.Size = new System.Drawing.Size(324, 23);
        cbDatabase.TabIndex = 0;
        // 
        // btnRefreshDatabases
        // 
        btnRefreshDatabases.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btnRefreshDatabases.Image = Properties.Resources.Refresh;
        btnRefreshDatabases.Location = new System.Drawing.Point(328, 0);
        btnRefreshDatabases.Margin = new System.Windows.Forms.Padding(0);
        btnRefreshDatabases.Name = "btnRefreshDatabases";
        btnRefreshDatabases.Size = new System.Drawing.Size(28, 23);
        btnRefreshDatabases.TabIndex = 1;
        btnRefreshDatabases.UseVisualStyleBackColor = true;
        btnRefreshDatabases.Click += btnRefreshDatabases_Click;
        // 
        // MsSqlConnectionStringControl
        // 
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        Controls.Add(tlpMain);
        Name = "MsSqlConnectionStringControl";
        Size = new System.Drawing.Size(372, 350);
        tlpMain.ResumeLayout(false);
        tlpMain.PerformLayout();
        tlpHeader.ResumeLayout(false);
        tlpHeader.PerformLayout();
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        tlpAuth.ResumeLayout(false);
        tlpAuth.PerformLayout();
        groupBox2.ResumeLayout(false);
        groupBox2.PerformLayout();
        tlpDatabase.ResumeLayout(false);
        tlpDatabase.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private System.Windows.Forms.TableLayoutPanel tlpMain;
    private System.Windows.Forms.TableLayoutPanel tlpHeader;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox tbDataSource;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TableLayoutPanel tlpAuth;
    private System.Windows.Forms.RadioButton rbWindowsAuth;
    private System.Windows.Forms.RadioButton rbPasswordAuth;
    private System.Windows.Forms.Label lbUsername;
    private System.Windows.Forms.TextBox tbUsername;
    private System.Windows.Forms.Label lbPassword;
    private System.Windows.Forms.TextBox tbPassword;
    private System.Windows.Forms.CheckBox cbCertificateTrust;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.TableLayoutPanel tlpDatabase;
    private System.Windows.Forms.ComboBox cbDatabase;
    private System.Windows.Forms.Button btnRefreshDatabases;
}
