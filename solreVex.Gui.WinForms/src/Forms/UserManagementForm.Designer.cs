namespace solreVex.Gui.WinForms.Forms;

partial class UserManagementForm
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
        dgv_Users = new DataGridView();
        colUserName = new DataGridViewTextBoxColumn();
        colRoleName = new DataGridViewTextBoxColumn();
        btn_Edit = new Button();
        btn_Delete = new Button();
        gbNewUser = new GroupBox();
        lbUserName = new Label();
        tb_UserName = new TextBox();
        lbPassword = new Label();
        tb_Password = new TextBox();
        lbRole = new Label();
        cb_Roles = new ComboBox();
        btn_Create = new Button();
        lb_Error = new Label();
        btn_Close = new Button();
        ((System.ComponentModel.ISupportInitialize)dgv_Users).BeginInit();
        gbNewUser.SuspendLayout();
        SuspendLayout();
        // 
        // dgv_Users
        // 
        dgv_Users.AllowUserToAddRows = false;
        dgv_Users.AllowUserToDeleteRows = false;
        dgv_Users.AllowUserToResizeRows = false;
        dgv_Users.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        dgv_Users.AutoGenerateColumns = false;
        dgv_Users.Columns.AddRange(new DataGridViewColumn[] { colUserName, colRoleName });
        dgv_Users.Location = new Point(14, 14);
        dgv_Users.MultiSelect = false;
        dgv_Users.Name = "dgv_Users";
        dgv_Users.ReadOnly = true;
        dgv_Users.RowHeadersVisible = false;
        dgv_Users.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgv_Users.Size = new Size(324, 220);
        dgv_Users.TabIndex = 0;
        dgv_Users.CellDoubleClick += (_, _) => btn_Edit_Click(null, EventArgs.Empty);
        dgv_Users.SelectionChanged += dgv_Users_SelectionChanged;
        // 
        // colUserName
        // 
        colUserName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        colUserName.DataPropertyName = "UserName";
        colUserName.HeaderText = "Benutzername";
        colUserName.Name = "colUserName";
        // 
        // colRoleName
        // 
        colRoleName.DataPropertyName = "RoleName";
        colRoleName.HeaderText = "Benutzerrolle";
        colRoleName.Name = "colRoleName";
        colRoleName.Width = 120;
        // 
        // btn_Edit
        // 
        btn_Edit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btn_Edit.Enabled = false;
        btn_Edit.Location = new Point(344, 14);
        btn_Edit.Name = "btn_Edit";
        btn_Edit.Size = new Size(102, 28);
        btn_Edit.TabIndex = 1;
        btn_Edit.Text = "Bearbeiten";
        btn_Edit.UseVisualStyleBackColor = true;
        btn_Edit.Click += btn_Edit_Click;
        // 
        // btn_Delete
        // 
        btn_Delete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btn_Delete.Enabled = false;
        btn_Delete.Location = new Point(344, 48);
        btn_Delete.Name = "btn_Delete";
        btn_Delete.Size = new Size(102, 28);
        btn_Delete.TabIndex = 2;
        btn_Delete.Text = "Löschen";
        btn_Delete.UseVisualStyleBackColor = true;
        btn_Delete.Click += btn_Delete_Click;
        // 
        // gbNewUser
        // 
        gbNewUser.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        gbNewUser.Controls.Add(lbUserName);
        gbNewUser.Controls.Add(tb_UserName);
        gbNewUser.Controls.Add(lbPassword);
        gbNewUser.Controls.Add(tb_Password);
        gbNewUser.Controls.Add(lbRole);
        gbNewUser.Controls.Add(cb_Roles);
        gbNewUser.Controls.Add(btn_Create);
        gbNewUser.Location = new Point(14, 244);
        gbNewUser.Name = "gbNewUser";
        gbNewUser.Size = new Size(432, 124);
        gbNewUser.TabIndex = 3;
        gbNewUser.TabStop = false;
        gbNewUser.Text = "Neuer Benutzer";
        // 
        // lbUserName
        // 
        lbUserName.AutoSize = true;
        lbUserName.Location = new Point(16, 28);
        lbUserName.Name = "lbUserName";
        lbUserName.Text = "Benutzername:";
        // 
        // tb_UserName
        // 
        tb_UserName.Location = new Point(142, 25);
        tb_UserName.Name = "tb_UserName";
        tb_UserName.Size = new Size(274, 23);
        tb_UserName.TabIndex = 0;
        // 
        // lbPassword
        // 
        lbPassword.AutoSize = true;
        lbPassword.Location = new Point(16, 57);
        lbPassword.Name = "lbPassword";
        lbPassword.Text = "Passwort:";
        // 
        // tb_Password
        // 
        tb_Password.Location = new Point(142, 54);
        tb_Password.Name = "tb_Password";
        tb_Password.Size = new Size(274, 23);
        tb_Password.TabIndex = 1;
        tb_Password.UseSystemPasswordChar = true;
        // 
        // lbRole
        // 
        lbRole.AutoSize = true;
        lbRole.Location = new Point(16, 86);
        lbRole.Name = "lbRole";
        lbRole.Text = "Benutzerrolle:";
        // 
        // cb_Roles
        // 
        cb_Roles.DropDownStyle = ComboBoxStyle.DropDownList;
        cb_Roles.Location = new Point(142, 83);
        cb_Roles.Name = "cb_Roles";
        cb_Roles.Size = new Size(166, 23);
        cb_Roles.TabIndex = 2;
        // 
        // btn_Create
        // 
        btn_Create.Location = new Point(314, 81);
        btn_Create.Name = "btn_Create";
        btn_Create.Size = new Size(102, 28);
        btn_Create.TabIndex = 3;
        btn_Create.Text = "Anlegen";
        btn_Create.UseVisualStyleBackColor = true;
        btn_Create.Click += btn_Create_Click;
        // 
        // lb_Error
        // 
        lb_Error.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        lb_Error.ForeColor = Color.Firebrick;
        lb_Error.Location = new Point(14, 374);
        lb_Error.Name = "lb_Error";
        lb_Error.Size = new Size(324, 38);
        // 
        // btn_Close
        // 
        btn_Close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btn_Close.DialogResult = DialogResult.OK;
        btn_Close.Location = new Point(344, 378);
        btn_Close.Name = "btn_Close";
        btn_Close.Size = new Size(102, 28);
        btn_Close.TabIndex = 4;
        btn_Close.Text = "Schließen";
        btn_Close.UseVisualStyleBackColor = true;
        // 
        // UserManagementForm
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btn_Close;
        ClientSize = new Size(460, 420);
        Controls.Add(dgv_Users);
        Controls.Add(btn_Edit);
        Controls.Add(btn_Delete);
        Controls.Add(gbNewUser);
        Controls.Add(lb_Error);
        Controls.Add(btn_Close);
        Icon = Properties.Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(420, 360);
        Name = "UserManagementForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "favor.ID - Benutzerverwaltung";
        ((System.ComponentModel.ISupportInitialize)dgv_Users).EndInit();
        gbNewUser.ResumeLayout(false);
        gbNewUser.PerformLayout();
        ResumeLayout(false);
    }

    private DataGridView dgv_Users;
    private DataGridViewTextBoxColumn colUserName;
    private DataGridViewTextBoxColumn colRoleName;
    private Button btn_Edit;
    private Button btn_Delete;
    private GroupBox gbNewUser;
    private Label lbUserName;
    private TextBox tb_UserName;
    private Label lbPassword;
    private TextBox tb_Password;
    private Label lbRole;
    private ComboBox cb_Roles;
    private Button btn_Create;
    private Label lb_Error;
    private Button btn_Close;
}
