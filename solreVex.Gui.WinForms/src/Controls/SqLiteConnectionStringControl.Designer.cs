using System.ComponentModel;
namespace solreVex.Gui.WinForms.Controls;

partial class SqLiteConnectionStringControl
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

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

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        tlpMain = new TableLayoutPanel();
        tlpHeader = new TableLayoutPanel();
        label1 = new Label();
        label2 = new Label();
        tlpPath = new TableLayoutPanel();
        tbDataSource = new TextBox();
        btn_Load = new Button();
        groupBox1 = new GroupBox();
        tlpProperties = new TableLayoutPanel();
        lbPassword = new Label();
        tbPassword = new TextBox();
        tlpMain.SuspendLayout();
        tlpHeader.SuspendLayout();
        tlpPath.SuspendLayout();
        groupBox1.SuspendLayout();
        tlpProperties.SuspendLayout();
        this.SuspendLayout();
        // 
        // tlpMain
        // 
        tlpMain.AutoSize = true;
        tlpMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        tlpMain.ColumnCount = 1;
        tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tlpMain.Controls.Add(tlpHeader, 0, 0);
        tlpMain.Controls.Add(tlpPath, 0, 1);
        tlpMain.Controls.Add(groupBox1, 0, 2);
        tlpMain.Dock = DockStyle.Top;
        tlpMain.Location = new Point(0, 0);
        tlpMain.Name = "tlpMain";
        tlpMain.RowCount = 3;
        tlpMain.RowStyles.Add(new RowStyle());
        tlpMain.RowStyles.Add(new RowStyle());
        tlpMain.RowStyles.Add(new RowStyle());
        tlpMain.Size = new Size(372, 125);
        tlpMain.TabIndex = 0;
        // 
        // tlpHeader
        // 
        tlpHeader.AutoSize = true;
        tlpHeader.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        tlpHeader.ColumnCount = 2;
        tlpHeader.ColumnStyles.Add(new ColumnStyle());
        tlpHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tlpHeader.Controls.Add(label1, 0, 0);
        tlpHeader.Controls.Add(label2, 1, 0);
        tlpHeader.Dock = DockStyle.Fill;
        tlpHeader.Location = new Point(0, 0);
        tlpHeader.Margin = new Padding(0, 0, 0, 2);
        tlpHeader.Name = "tlpHeader";
        tlpHeader.RowCount = 1;
        tlpHeader.RowStyles.Add(new RowStyle());
        tlpHeader.Size = new Size(372, 15);
        tlpHeader.TabIndex = 0;
        // 
        // label1
        // 
        label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        label1.AutoSize = true;
        label1.Location = new Point(0, 0);
        label1.Margin = new Padding(0, 0, 3, 0);
        label1.Name = "label1";
        label1.Size = new Size(31, 15);
        label1.TabIndex = 0;
        label1.Text = "Pfad";
        // 
        // label2
        // 
        label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        label2.AutoSize = true;
        label2.Font = new Font("Segoe UI", 8F, FontStyle.Italic);
        label2.Location = new Point(238, 2);
        label2.Margin = new Padding(3, 0, 0, 0);
        label2.Name = "label2";
        label2.Size = new Size(134, 13);
        label2.TabIndex = 1;
        label2.Text = "Dateipfad zur SQLite Datei";
        label2.TextAlign = ContentAlignment.TopRight;
        // 
        // tlpPath
        // 
        tlpPath.AutoSize = true;
        tlpPath.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        tlpPath.ColumnCount = 2;
        tlpPath.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tlpPath.ColumnStyles.Add(new ColumnStyle());
        tlpPath.Controls.Add(tbDataSource, 0, 0);
        tlpPath.Controls.Add(btn_Load, 1, 0);
        tlpPath.Dock = DockStyle.Fill;
        tlpPath.Location = new Point(0, 17);
        tlpPath.Margin = new Padding(0, 0, 0, 6);
        tlpPath.Name = "tlpPath";
        tlpPath.RowCount = 1;
        tlpPath.RowStyles.Add(new RowStyle());
        tlpPath.Size = new Size(372, 29);
        tlpPath.TabIndex = 1;
        // 
        // tbDataSource
        // 
        tbDataSource.Dock = DockStyle.Fill;
        tbDataSource.Location = new Point(0, 0);
        tbDataSource.Margin = new Padding(0, 0, 4, 0);
        tbDataSource.Name = "tbDataSource";
        tbDataSource.Size = new Size(340, 23);
        tbDataSource.TabIndex = 0;
        // 
        // btn_Load
        // 
        btn_Load.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btn_Load.Image = Properties.Resources.FolderOpened;
        btn_Load.Location = new Point(344, 0);
        btn_Load.Margin = new Padding(0);
        btn_Load.Name = "btn_Load";
        btn_Load.Size = new Size(28, 23);
        btn_Load.TabIndex = 1;
        btn_Load.UseVisualStyleBackColor = true;
        btn_Load.Click += btn_Load_Click;
        // 
        // groupBox1
        // 
        groupBox1.AutoSize = true;
        groupBox1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        groupBox1.Controls.Add(tlpProperties);
        groupBox1.Dock = DockStyle.Top;
        groupBox1.Location = new Point(0, 56);
        groupBox1.Margin = new Padding(0, 4, 0, 0);
        groupBox1.Name = "groupBox1";
        groupBox1.Padding = new Padding(8, 6, 8, 8);
        groupBox1.Size = new Size(372, 63);
        groupBox1.TabIndex = 2;
        groupBox1.TabStop = false;
        groupBox1.Text = "Eigenschaften";
        // 
        // tlpProperties
        // 
        tlpProperties.AutoSize = true;
        tlpProperties.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        tlpProperties.ColumnCount = 2;
        tlpProperties.ColumnStyles.Add(new ColumnStyle());
        tlpProperties.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tlpProperties.Controls.Add(lbPassword, 0, 0);
        tlpProperties.Controls.Add(tbPassword, 1, 0);
        tlpProperties.Dock = DockStyle.Fill;
        tlpProperties.Location = new Point(8, 22);
        tlpProperties.Name = "tlpProperties";
        tlpProperties.RowCount = 1;
        tlpProperties.RowStyles.Add(new RowStyle());
        tlpProperties.Size = new Size(356, 29);
        tlpProperties.TabIndex = 0;
        // 
        // lbPassword
        // 
        lbPassword.Anchor = AnchorStyles.Left;
        lbPassword.AutoSize = true;
        lbPassword.Location = new Point(0, 7);
        lbPassword.Margin = new Padding(0, 0, 6, 0);
        lbPassword.Name = "lbPassword";
        lbPassword.Size = new Size(57, 15);
        lbPassword.TabIndex = 0;
        lbPassword.Text = "Passwort:";
        // 
        // tbPassword
        // 
        tbPassword.Dock = DockStyle.Fill;
        tbPassword.Location = new Point(63, 0);
        tbPassword.Margin = new Padding(0);
        tbPassword.Name = "tbPassword";
        tbPassword.PasswordChar = '*';
        tbPassword.Size = new Size(293, 23);
        tbPassword.TabIndex = 1;
        // 
        // SqLiteConnectionStringControl
        // 
        this.AutoScaleMode = AutoScaleMode.Inherit;
        this.Controls.Add(tlpMain);
        this.Name = "SqLiteConnectionStringControl";
        this.Size = new Size(372, 300);
        tlpMain.ResumeLayout(false);
        tlpMain.PerformLayout();
        tlpHeader.ResumeLayout(false);
        tlpHeader.PerformLayout();
        tlpPath.ResumeLayout(false);
        tlpPath.PerformLayout();
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        tlpProperties.ResumeLayout(false);
        tlpProperties.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
    private TableLayoutPanel tlpMain;
    private TableLayoutPanel tlpHeader;
    private Label label1;
    private Label label2;
    private TableLayoutPanel tlpPath;
    private TextBox tbDataSource;
    private Button btn_Load;
    private GroupBox groupBox1;
    private TableLayoutPanel tlpProperties;
    private Label lbPassword;
    private TextBox tbPassword;
}
