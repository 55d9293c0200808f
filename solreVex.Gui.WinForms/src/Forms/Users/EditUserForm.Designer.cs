namespace solreVex.Gui.WinForms.Forms.Users;

partial class EditUserForm
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    // Header
    private Panel panelHeader;
    private Panel headerDivider;
    private PictureBox picHeaderIcon;
    private Label lbHeaderTitle;
    private Label lbHeaderSubtitle;

    private GroupBox gbAccount;
    private Label lbUser;
    private TextBox tb_User;
    private Label lbRole;
    private ComboBox cb_Roles;
    private GroupBox gbPassword;
    private Label lbPasswordHint;
    private Label lbPassword1;
    private TextBox tb_Password1;
    private Label lbPassword2;
    private TextBox tb_Password2;
    private Label lb_Error;
    private Button btn_Save;
    private Button btn_Abort;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        panelHeader = new Panel();
        headerDivider = new Panel();
        lbHeaderSubtitle = new Label();
        lbHeaderTitle = new Label();
        picHeaderIcon = new PictureBox();
        gbAccount = new GroupBox();
        cb_Roles = new ComboBox();
        lbRole = new Label();
        tb_User = new TextBox();
        lbUser = new Label();
        gbPassword = new GroupBox();
        lbPasswordHint = new Label();
        tb_Password2 = new TextBox();
        lbPassword2 = new Label();
        tb_Password1 = new TextBox();
        lbPassword1 = new Label();
        lb_Error = new Label();
        btn_Save = new Button();
        btn_Abort = new Button();
        panelHeader.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)picHeaderIcon).BeginInit();
        gbAccount.SuspendLayout();
        gbPassword.SuspendLayout();
        SuspendLayout();
        // 
        // panelHeader
        // 
        panelHeader.BackColor = Color.White;
        panelHeader.Controls.Add(headerDivider);
        panelHeader.Controls.Add(lbHeaderSubtitle);
        panelHeader.Controls.Add(lbHeaderTitle);
        panelHeader.Controls.Add(picHeaderIcon);
        panelHeader.Dock = DockStyle.Top;
        panelHeader.Location = new Point(0, 0);
        panelHeader.Name = "panelHeader";
        panelHeader.Size = new Size(460, 65);
        panelHeader.TabIndex = 0;
        // 
        // headerDivider
        // 
        headerDivider.BackColor = Color.FromArgb(220, 224, 230);
        headerDivider.Dock = DockStyle.Bottom;
        headerDivider.Location = new Point(0, 64);
        headerDivider.Name = "headerDivider";
        headerDivider.Size = new Size(460, 1);
        headerDivider.TabIndex = 3;
        // 
        // lbHeaderSubtitle
        // 
        lbHeaderSubtitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lbHeaderSubtitle.Font = new Font("Segoe UI", 9F);
        lbHeaderSubtitle.ForeColor = Color.FromArgb(100, 100, 100);
        lbHeaderSubtitle.Location = new Point(68, 34);
        lbHeaderSubtitle.Name = "lbHeaderSubtitle";
        lbHeaderSubtitle.Size = new Size(380, 20);
        lbHeaderSubtitle.TabIndex = 2;
        lbHeaderSubtitle.Text = "Benutzerdaten, Zugriffsrechte und Passwort anpassen";
        // 
        // lbHeaderTitle
        // 
        lbHeaderTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lbHeaderTitle.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold);
        lbHeaderTitle.ForeColor = Color.FromArgb(0, 102, 204);
        lbHeaderTitle.Location = new Point(68, 12);
        lbHeaderTitle.Name = "lbHeaderTitle";
        lbHeaderTitle.Size = new Size(380, 22);
        lbHeaderTitle.TabIndex = 1;
        lbHeaderTitle.Text = "Benutzer bearbeiten";
        // 
        // picHeaderIcon
        // 
        picHeaderIcon.Image = Properties.Resources.User;
        picHeaderIcon.Location = new Point(14, 11);
        picHeaderIcon.Name = "picHeaderIcon";
        picHeaderIcon.Size = new Size(44, 44);
        picHeaderIcon.SizeMode = PictureBoxSizeMode.Zoom;
        picHeaderIcon.TabIndex = 0;
        picHeaderIcon.TabStop = false;
        // 
        // gbAccount
        // 
        gbAccount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        gbAccount.Controls.Add(cb_Roles);
        gbAccount.Controls.Add(lbRole);
        gbAccount.Controls.Add(tb_User);
        gbAccount.Controls.Add(lbUser);
        gbAccount.Location = new Point(14, 75);
        gbAccount.Name = "gbAccount";
        gbAccount.Size = new Size(432, 98);
        gbAccount.TabIndex = 1;
        gbAccount.TabStop = false;
        gbAccount.Text = "Benutzerkonto";
        // 
        // cb_Roles
        // 
        cb_Roles.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        cb_Roles.DropDownStyle = ComboBoxStyle.DropDownList;
        cb_Roles.Font = new Font("Segoe UI", 9F);
        cb_Roles.FormattingEnabled = true;
        cb_Roles.Location = new Point(142, 58);
        cb_Roles.Name = "cb_Roles";
        cb_Roles.Size = new Size(274, 23);
        cb_Roles.TabIndex = 3;
        // 
        // lbRole
        // 
        lbRole.AutoSize = true;
        lbRole.Font = new Font("Segoe UI", 9F);
        lbRole.Location = new Point(16, 61);
        lbRole.Name = "lbRole";
        lbRole.Size = new Size(80, 15);
        lbRole.TabIndex = 2;
        lbRole.Text = "Benutzerrolle:";
        // 
        // tb_User
        // 
        tb_User.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tb_User.BackColor = SystemColors.Window;
        tb_User.Font = new Font("Segoe UI", 9F);
        tb_User.Location = new Point(142, 25);
        tb_User.Name = "tb_User";
        tb_User.ReadOnly = true;
        tb_User.Size = new Size(274, 23);
        tb_User.TabIndex = 1;
        // 
        // lbUser
        // 
        lbUser.AutoSize = true;
        lbUser.Font = new Font("Segoe UI", 9F);
        lbUser.Location = new Point(16, 28);
        lbUser.Name = "lbUser";
        lbUser.Size = new Size(85, 15);
        lbUser.TabIndex = 0;
        lbUser.Text = "Benutzername:";
        // 
        // gbPassword
        // 
        gbPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        gbPassword.Controls.Add(lbPasswordHint);
        gbPassword.Controls.Add(tb_Password2);
        gbPassword.Controls.Add(lbPassword2);
        gbPassword.Controls.Add(tb_Password1);
        gbPassword.Controls.Add(lbPassword1);
        gbPassword.Location = new Point(14, 182);
        gbPassword.Name = "gbPassword";
        gbPassword.Size = new Size(432, 122);
        gbPassword.TabIndex = 2;
        gbPassword.TabStop = false;
        gbPassword.Text = "Passwort ändern (optional)";
        // 
        // lbPasswordHint
        // 
        lbPasswordHint.AutoSize = true;
        lbPasswordHint.Font = new Font("Segoe UI", 8.25F);
        lbPasswordHint.ForeColor = Color.FromArgb(110, 110, 110);
        lbPasswordHint.Location = new Point(16, 22);
        lbPasswordHint.Name = "lbPasswordHint";
        lbPasswordHint.Size = new Size(328, 13);
        lbPasswordHint.TabIndex = 0;
        lbPasswordHint.Text = "Leer lassen, um das bestehende Passwort nicht zu verändern.";
        // 
        // tb_Password2
        // 
        tb_Password2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tb_Password2.Font = new Font("Segoe UI", 9F);
        tb_Password2.Location = new Point(142, 78);
        tb_Password2.Name = "tb_Password2";
        tb_Password2.PasswordChar = '*';
        tb_Password2.Size = new Size(274, 23);
        tb_Password2.TabIndex = 4;
        // 
        // lbPassword2
        // 
        lbPassword2.AutoSize = true;
        lbPassword2.Font = new Font("Segoe UI", 9F);
        lbPassword2.Location = new Point(16, 81);
        lbPassword2.Name = "lbPassword2";
        lbPassword2.Size = new Size(81, 15);
        lbPassword2.TabIndex = 3;
        lbPassword2.Text = "Wiederholen:";
        // 
        // tb_Password1
        // 
        tb_Password1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tb_Password1.Font = new Font("Segoe UI", 9F);
        tb_Password1.Location = new Point(142, 45);
        tb_Password1.Name = "tb_Password1";
        tb_Password1.PasswordChar = '*';
        tb_Password1.Size = new Size(274, 23);
        tb_Password1.TabIndex = 2;
        // 
        // lbPassword1
        // 
        lbPassword1.AutoSize = true;
        lbPassword1.Font = new Font("Segoe UI", 9F);
        lbPassword1.Location = new Point(16, 48);
        lbPassword1.Name = "lbPassword1";
        lbPassword1.Size = new Size(93, 15);
        lbPassword1.TabIndex = 1;
        lbPassword1.Text = "Neues Passwort:";
        // 
        // lb_Error
        // 
        lb_Error.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        lb_Error.Font = new Font("Segoe UI", 9F);
        lb_Error.ForeColor = Color.Firebrick;
        lb_Error.Location = new Point(14, 312);
        lb_Error.Name = "lb_Error";
        lb_Error.Size = new Size(432, 38);
        lb_Error.TabIndex = 3;
        lb_Error.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // btn_Save
        // 
        btn_Save.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btn_Save.Font = new Font("Segoe UI", 9F);
        btn_Save.Location = new Point(236, 358);
        btn_Save.Name = "btn_Save";
        btn_Save.Size = new Size(102, 28);
        btn_Save.TabIndex = 4;
        btn_Save.Text = "Speichern";
        btn_Save.UseVisualStyleBackColor = true;
        btn_Save.Click += btn_Save_Click;
        // 
        // btn_Abort
        // 
        btn_Abort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btn_Abort.DialogResult = DialogResult.Cancel;
        btn_Abort.Font = new Font("Segoe UI", 9F);
        btn_Abort.Location = new Point(344, 358);
        btn_Abort.Name = "btn_Abort";
        btn_Abort.Size = new Size(102, 28);
        btn_Abort.TabIndex = 5;
        btn_Abort.Text = "Abbrechen";
        btn_Abort.UseVisualStyleBackColor = true;
        btn_Abort.Click += btn_Abort_Click;
        // 
        // EditUserForm
        // 
        AcceptButton = btn_Save;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btn_Abort;
        ClientSize = new Size(460, 400);
        Controls.Add(btn_Abort);
        Controls.Add(btn_Save);
        Controls.Add(lb_Error);
        Controls.Add(gbPassword);
        Controls.Add(gbAccount);
        Controls.Add(panelHeader);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Icon = Properties.Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "EditUserForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "favor.ID - Benutzer bearbeiten";
        Load += EditUserForm_Load;
        panelHeader.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)picHeaderIcon).EndInit();
        gbAccount.ResumeLayout(false);
        gbAccount.PerformLayout();
        gbPassword.ResumeLayout(false);
        gbPassword.PerformLayout();
        ResumeLayout(false);
    }

    #endregion
}
