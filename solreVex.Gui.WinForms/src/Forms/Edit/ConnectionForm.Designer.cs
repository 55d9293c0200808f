namespace solreVex.Gui.WinForms.Forms.Edit;

partial class ConnectionForm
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
        panelHeader = new System.Windows.Forms.Panel();
        headerDivider = new System.Windows.Forms.Panel();
        lbHeaderSubtitle = new System.Windows.Forms.Label();
        lbHeaderTitle = new System.Windows.Forms.Label();
        picHeader = new System.Windows.Forms.PictureBox();
        btOk = new System.Windows.Forms.Button();
        btAbort = new System.Windows.Forms.Button();
        tbName = new System.Windows.Forms.TextBox();
        label2 = new System.Windows.Forms.Label();
        cbProviderName = new System.Windows.Forms.ComboBox();
        gb1 = new System.Windows.Forms.GroupBox();
        label1 = new System.Windows.Forms.Label();
        tbMessage = new System.Windows.Forms.TextBox();
        btTestConnection = new System.Windows.Forms.Button();
        panel1 = new System.Windows.Forms.Panel();
        panelHeader.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)picHeader).BeginInit();
        gb1.SuspendLayout();
        SuspendLayout();
        // 
        // panelHeader
        // 
        panelHeader.BackColor = System.Drawing.Color.White;
        panelHeader.Controls.Add(headerDivider);
        panelHeader.Controls.Add(lbHeaderSubtitle);
        panelHeader.Controls.Add(lbHeaderTitle);
        panelHeader.Controls.Add(picHeader);
        panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
        panelHeader.Location = new System.Drawing.Point(0, 0);
        panelHeader.Name = "panelHeader";
        panelHeader.Size = new System.Drawing.Size(398, 68);
        panelHeader.TabIndex = 23;
        // 
        // headerDivider
        // 
        headerDivider.BackColor = System.Drawing.Color.FromArgb(220, 224, 230);
        headerDivider.Dock = System.Windows.Forms.DockStyle.Bottom;
        headerDivider.Location = new System.Drawing.Point(0, 67);
        headerDivider.Name = "headerDivider";
        headerDivider.Size = new System.Drawing.Size(398, 1);
        headerDivider.TabIndex = 3;
        // 
        // lbHeaderSubtitle
        // 
        lbHeaderSubtitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lbHeaderSubtitle.Font = new System.Drawing.Font("Segoe UI", 9F);
        lbHeaderSubtitle.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
        lbHeaderSubtitle.Location = new System.Drawing.Point(68, 36);
        lbHeaderSubtitle.Name = "lbHeaderSubtitle";
        lbHeaderSubtitle.Size = new System.Drawing.Size(318, 20);
        lbHeaderSubtitle.TabIndex = 2;
        lbHeaderSubtitle.Text = "Verbindungsdaten und Verbindungstyp konfigurieren";
        // 
        // lbHeaderTitle
        // 
        lbHeaderTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lbHeaderTitle.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold);
        lbHeaderTitle.ForeColor = System.Drawing.Color.FromArgb(0, 102, 204);
        lbHeaderTitle.Location = new System.Drawing.Point(68, 14);
        lbHeaderTitle.Name = "lbHeaderTitle";
        lbHeaderTitle.Size = new System.Drawing.Size(318, 22);
        lbHeaderTitle.TabIndex = 1;
        lbHeaderTitle.Text = "Verbindung bearbeiten";
        // 
        // picHeader
        // 
        picHeader.Image = Properties.Resources.ConnectToDatabase;
        picHeader.Location = new System.Drawing.Point(14, 12);
        picHeader.Name = "picHeader";
        picHeader.Size = new System.Drawing.Size(44, 44);
        picHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
        picHeader.TabIndex = 0;
        picHeader.TabStop = false;
        // 
        // btOk
        // 
        btOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        btOk.Location = new System.Drawing.Point(230, 550);
        btOk.Name = "btOk";
        btOk.Size = new System.Drawing.Size(75, 23);
        btOk.TabIndex = 10;
        btOk.Text = "OK";
        btOk.UseVisualStyleBackColor = true;
        btOk.Click += btOk_Click;
        // 
        // btAbort
        // 
        btAbort.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        btAbort.Location = new System.Drawing.Point(311, 550);
        btAbort.Name = "btAbort";
        btAbort.Size = new System.Drawing.Size(75, 23);
        btAbort.TabIndex = 11;
        btAbort.Text = "Abbrechen";
        btAbort.UseVisualStyleBackColor = true;
        btAbort.Click += btAbort_Click;
        // 
        // tbName
        // 
        tbName.Location = new System.Drawing.Point(135, 22);
        tbName.Name = "tbName";
        tbName.Size = new System.Drawing.Size(233, 23);
        tbName.TabIndex = 0;
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new System.Drawing.Point(6, 26);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(108, 15);
        label2.TabIndex = 5;
        label2.Text = "Verbindungs Name";
        // 
        // cbProviderName
        // 
        cbProviderName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cbProviderName.FormattingEnabled = true;
        cbProviderName.Location = new System.Drawing.Point(135, 51);
        cbProviderName.Name = "cbProviderName";
        cbProviderName.Size = new System.Drawing.Size(233, 23);
        cbProviderName.TabIndex = 12;
        // 
        // gb1
        // 
        gb1.Controls.Add(label1);
        gb1.Controls.Add(label2);
        gb1.Controls.Add(cbProviderName);
        gb1.Controls.Add(tbName);
        gb1.Location = new System.Drawing.Point(12, 80);
        gb1.Name = "gb1";
        gb1.Size = new System.Drawing.Size(374, 86);
        gb1.TabIndex = 13;
        gb1.TabStop = false;
        gb1.Text = "Verbindung";
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(6, 54);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(26, 15);
        label1.TabIndex = 13;
        label1.Text = "Typ";
        // 
        // tbMessage
        // 
        tbMessage.Location = new System.Drawing.Point(14, 479);
        tbMessage.Multiline = true;
        tbMessage.Name = "tbMessage";
        tbMessage.ReadOnly = true;
        tbMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        tbMessage.Size = new System.Drawing.Size(372, 65);
        tbMessage.TabIndex = 21;
        // 
        // btTestConnection
        // 
        btTestConnection.Image = Properties.Resources.QuestionMark;
        btTestConnection.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        btTestConnection.Location = new System.Drawing.Point(14, 550);
        btTestConnection.Name = "btTestConnection";
        btTestConnection.Size = new System.Drawing.Size(147, 23);
        btTestConnection.TabIndex = 20;
        btTestConnection.Text = "Verbindung testen";
        btTestConnection.UseVisualStyleBackColor = true;
        btTestConnection.Click += btTestConnection_Click;
        // 
        // panel1
        // 
        panel1.Location = new System.Drawing.Point(12, 172);
        panel1.Name = "panel1";
        panel1.Size = new System.Drawing.Size(374, 301);
        panel1.TabIndex = 22;
        // 
        // ConnectionForm
        // 
        AcceptButton = btOk;
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        CancelButton = btAbort;
        ClientSize = new System.Drawing.Size(398, 585);
        Controls.Add(panel1);
        Controls.Add(tbMessage);
        Controls.Add(btTestConnection);
        Controls.Add(gb1);
        Controls.Add(btAbort);
        Controls.Add(btOk);
        Controls.Add(panelHeader);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        Icon = Properties.Resources.Icon;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ConnectionForm";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "favor.ID - Verbindung bearbeiten";
        TopMost = true;
        panelHeader.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)picHeader).EndInit();
        gb1.ResumeLayout(false);
        gb1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private System.Windows.Forms.Panel panelHeader;
    private System.Windows.Forms.Panel headerDivider;
    private System.Windows.Forms.PictureBox picHeader;
    private System.Windows.Forms.Label lbHeaderTitle;
    private System.Windows.Forms.Label lbHeaderSubtitle;
    private System.Windows.Forms.Button btOk;
    private System.Windows.Forms.Button btAbort;
    private System.Windows.Forms.TextBox tbName;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ComboBox cbProviderName;
    private System.Windows.Forms.GroupBox gb1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox tbMessage;
    private System.Windows.Forms.Button btTestConnection;
    private System.Windows.Forms.Panel panel1;
}
