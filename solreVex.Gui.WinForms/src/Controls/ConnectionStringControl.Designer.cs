using solreVex.Gui.WinForms.Properties;

namespace solreVex.Gui.WinForms.Controls;

partial class ConnectionStringControl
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
        tbMessage = new TextBox();
        label1 = new Label();
        groupBox2 = new GroupBox();
        cbDatabase = new ComboBox();
        tbServer = new TextBox();
        btTestConnection = new Button();
        groupBox1 = new GroupBox();
        lbPassword = new Label();
        lbUsername = new Label();
        cbCertificateTrust = new CheckBox();
        tbPassword = new TextBox();
        tbUsername = new TextBox();
        rbPasswordAuth = new RadioButton();
        rbWindowsAuth = new RadioButton();
        label2 = new Label();
        groupBox2.SuspendLayout();
        groupBox1.SuspendLayout();
        SuspendLayout();
        // 
        // tbMessage
        // 
        tbMessage.Location = new Point(0, 306);
        tbMessage.Multiline = true;
        tbMessage.Name = "tbMessage";
        tbMessage.ReadOnly = true;
        tbMessage.ScrollBars = ScrollBars.Vertical;
        tbMessage.Size = new Size(372, 65);
        tbMessage.TabIndex = 19;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new Point(3, 0);
        label1.Name = "label1";
        label1.Size = new Size(39, 15);
        label1.TabIndex = 17;
        label1.Text = "Server";
        // 
        // groupBox2
        // 
        groupBox2.Controls.Add(cbDatabase);
        groupBox2.Location = new Point(0, 241);
        groupBox2.Name = "groupBox2";
        groupBox2.Size = new Size(372, 59);
        groupBox2.TabIndex = 18;
        groupBox2.TabStop = false;
        groupBox2.Text = "Datenbank";
        // 
        // cbDatabase
        // 
        cbDatabase.FormattingEnabled = true;
        cbDatabase.Location = new Point(6, 22);
        cbDatabase.Name = "cbDatabase";
        cbDatabase.Size = new Size(239, 23);
        cbDatabase.TabIndex = 7;
        cbDatabase.DropDown += cbDatabase_DropDown;
        // 
        // tbServer
        // 
        tbServer.Location = new Point(3, 18);
        tbServer.Name = "tbServer";
        tbServer.Size = new Size(360, 23);
        tbServer.TabIndex = 1;
        // 
        // btTestConnection
        // 
        btTestConnection.Image = Resources.QuestionMark;
        btTestConnection.ImageAlign = ContentAlignment.MiddleLeft;
        btTestConnection.Location = new Point(0, 377);
        btTestConnection.Name = "btTestConnection";
        btTestConnection.Size = new Size(147, 23);
        btTestConnection.TabIndex = 8;
        btTestConnection.Text = "Verbindung testen";
        btTestConnection.UseVisualStyleBackColor = true;
        btTestConnection.Click += btTestConnection_Click;
        // 
        // groupBox1
        // 
        groupBox1.Controls.Add(lbPassword);
        groupBox1.Controls.Add(lbUsername);
        groupBox1.Controls.Add(cbCertificateTrust);
        groupBox1.Controls.Add(tbPassword);
        groupBox1.Controls.Add(tbUsername);
        groupBox1.Controls.Add(rbPasswordAuth);
        groupBox1.Controls.Add(rbWindowsAuth);
        groupBox1.Location = new Point(0, 47);
        groupBox1.Name = "groupBox1";
        groupBox1.Size = new Size(372, 188);
        groupBox1.TabIndex = 16;
        groupBox1.TabStop = false;
        groupBox1.Text = "Anmelden am Server";
        // 
        // lbPassword
        // 
        lbPassword.AutoSize = true;
        lbPassword.Location = new Point(60, 122);
        lbPassword.Name = "lbPassword";
        lbPassword.Size = new Size(57, 15);
        lbPassword.TabIndex = 6;
        lbPassword.Text = "Passwort:";
        // 
        // lbUsername
        // 
        lbUsername.AutoSize = true;
        lbUsername.Location = new Point(31, 93);
        lbUsername.Name = "lbUsername";
        lbUsername.Size = new Size(86, 15);
        lbUsername.TabIndex = 5;
        lbUsername.Text = "Benutzername:";
        // 
        // cbCertificateTrust
        // 
        cbCertificateTrust.AutoSize = true;
        cbCertificateTrust.Location = new Point(6, 163);
        cbCertificateTrust.Name = "cbCertificateTrust";
        cbCertificateTrust.Size = new Size(174, 19);
        cbCertificateTrust.TabIndex = 6;
        cbCertificateTrust.Text = "Server Zertifikaten vertrauen";
        cbCertificateTrust.UseVisualStyleBackColor = true;
        // 
        // tbPassword
        // 
        tbPassword.Location = new Point(123, 119);
        tbPassword.Name = "tbPassword";
        tbPassword.PasswordChar = '*';
        tbPassword.Size = new Size(222, 23);
        tbPassword.TabIndex = 5;
        // 
        // tbUsername
        // 
        tbUsername.Location = new Point(123, 90);
        tbUsername.Name = "tbUsername";
        tbUsername.Size = new Size(222, 23);
        tbUsername.TabIndex = 4;
        // 
        // rbPasswordAuth
        // 
        rbPasswordAuth.AutoSize = true;
        rbPasswordAuth.Location = new Point(6, 47);
        rbPasswordAuth.Name = "rbPasswordAuth";
        rbPasswordAuth.Size = new Size(217, 19);
        rbPasswordAuth.TabIndex = 3;
        rbPasswordAuth.Text = "SQL-Server Authentifizierung nutzen";
        rbPasswordAuth.UseVisualStyleBackColor = true;
        // 
        // rbWindowsAuth
        // 
        rbWindowsAuth.AutoSize = true;
        rbWindowsAuth.Checked = true;
        rbWindowsAuth.Location = new Point(6, 22);
        rbWindowsAuth.Name = "rbWindowsAuth";
        rbWindowsAuth.Size = new Size(208, 19);
        rbWindowsAuth.TabIndex = 2;
        rbWindowsAuth.TabStop = true;
        rbWindowsAuth.Text = "Windows Authentifizierung nutzen";
        rbWindowsAuth.UseVisualStyleBackColor = true;
        rbWindowsAuth.CheckedChanged += rbWindowsAuth_CheckedChanged;
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Font = new Font("Segoe UI", 8F, FontStyle.Italic);
        label2.Location = new Point(184, 2);
        label2.Name = "label2";
        label2.Size = new Size(179, 13);
        label2.TabIndex = 20;
        label2.Text = "IP Adresse, Port oder Hostname, Port";
        label2.TextAlign = ContentAlignment.TopRight;
        // 
        // ConnectionStringControl
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(label2);
        Controls.Add(tbMessage);
        Controls.Add(label1);
        Controls.Add(groupBox2);
        Controls.Add(tbServer);
        Controls.Add(btTestConnection);
        Controls.Add(groupBox1);
        Name = "ConnectionStringControl";
        Size = new Size(372, 402);
        groupBox2.ResumeLayout(false);
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private TextBox tbMessage;
    private Label label1;
    private GroupBox groupBox2;
    private ComboBox cbDatabase;
    private TextBox tbServer;
    private Button btTestConnection;
    private GroupBox groupBox1;
    private Label lbPassword;
    private Label lbUsername;
    private CheckBox cbCertificateTrust;
    private TextBox tbPassword;
    private TextBox tbUsername;
    private RadioButton rbPasswordAuth;
    private RadioButton rbWindowsAuth;
    private Label label2;
}
