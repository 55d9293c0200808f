namespace solreVex.Gui.WinForms.Forms;

partial class ConnectionForm
{
    private System.ComponentModel.IContainer? components = null;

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
        btOk = new Button();
        btAbort = new Button();
        tbName = new TextBox();
        label2 = new Label();
        cbProviderName = new ComboBox();
        gb1 = new GroupBox();
        label1 = new Label();
        tbMessage = new TextBox();
        btTestConnection = new Button();
        panel1 = new Panel();
        gb1.SuspendLayout();
        SuspendLayout();
        // 
        // btOk
        // 
        btOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btOk.Location = new Point(230, 482);
        btOk.Name = "btOk";
        btOk.Size = new Size(75, 23);
        btOk.TabIndex = 10;
        btOk.Text = "OK";
        btOk.UseVisualStyleBackColor = true;
        btOk.Click += btOk_Click;
        // 
        // btAbort
        // 
        btAbort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btAbort.Location = new Point(311, 482);
        btAbort.Name = "btAbort";
        btAbort.Size = new Size(75, 23);
        btAbort.TabIndex = 11;
        btAbort.Text = "Abbrechen";
        btAbort.UseVisualStyleBackColor = true;
        btAbort.Click += btAbort_Click;
        // 
        // tbName
        // 
        tbName.Location = new Point(135, 22);
        tbName.Name = "tbName";
        tbName.Size = new Size(233, 23);
        tbName.TabIndex = 0;
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new Point(6, 26);
        label2.Name = "label2";
        label2.Size = new Size(108, 15);
        label2.TabIndex = 5;
        label2.Text = "Verbindungs Name";
        // 
        // cbProviderName
        // 
        cbProviderName.DropDownStyle = ComboBoxStyle.DropDownList;
        cbProviderName.FormattingEnabled = true;
        cbProviderName.Location = new Point(135, 51);
        cbProviderName.Name = "cbProviderName";
        cbProviderName.Size = new Size(233, 23);
        cbProviderName.TabIndex = 12;
        // 
        // gb1
        // 
        gb1.Controls.Add(label1);
        gb1.Controls.Add(label2);
        gb1.Controls.Add(cbProviderName);
        gb1.Controls.Add(tbName);
        gb1.Location = new Point(12, 12);
        gb1.Name = "gb1";
        gb1.Size = new Size(374, 86);
        gb1.TabIndex = 13;
        gb1.TabStop = false;
        gb1.Text = "Verbindung";
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new Point(6, 54);
        label1.Name = "label1";
        label1.Size = new Size(26, 15);
        label1.TabIndex = 13;
        label1.Text = "Typ";
        // 
        // tbMessage
        // 
        tbMessage.Location = new Point(14, 411);
        tbMessage.Multiline = true;
        tbMessage.Name = "tbMessage";
        tbMessage.ReadOnly = true;
        tbMessage.ScrollBars = ScrollBars.Vertical;
        tbMessage.Size = new Size(372, 65);
        tbMessage.TabIndex = 21;
        // 
        // btTestConnection
        // 
        btTestConnection.Image = Properties.Resources.QuestionMark;
        btTestConnection.ImageAlign = ContentAlignment.MiddleLeft;
        btTestConnection.Location = new Point(14, 482);
        btTestConnection.Name = "btTestConnection";
        btTestConnection.Size = new Size(147, 23);
        btTestConnection.TabIndex = 20;
        btTestConnection.Text = "Verbindung testen";
        btTestConnection.UseVisualStyleBackColor = true;
        btTestConnection.Click += btTestConnection_Click;
        // 
        // panel1
        // 
        panel1.Location = new Point(12, 104);
        panel1.Name = "panel1";
        panel1.Size = new Size(374, 301);
        panel1.TabIndex = 22;
        // 
        // ConnectionForm
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(398, 517);
        Controls.Add(panel1);
        Controls.Add(tbMessage);
        Controls.Add(btTestConnection);
        Controls.Add(gb1);
        Controls.Add(btAbort);
        Controls.Add(btOk);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Icon = Properties.Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ConnectionForm";
        ShowIcon = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Verbindung";
        TopMost = true;
        gb1.ResumeLayout(false);
        gb1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private Button btOk;
    private Button btAbort;
    private TextBox tbName;
    private Label label2;
    private ComboBox cbProviderName;
    private GroupBox gb1;
    private Label label1;
    private TextBox tbMessage;
    private Button btTestConnection;
    private Panel panel1;
}
