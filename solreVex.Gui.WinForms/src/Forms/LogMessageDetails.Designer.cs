namespace solreVex.Gui.WinForms.Forms
{
    partial class LogMessageDetails
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;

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
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            panelHeader = new Panel();
            headerDivider = new Panel();
            lbHeaderSubtitle = new Label();
            lbHeaderTitle = new Label();
            picIcon = new PictureBox();
            gbDetails = new GroupBox();
            lb_Key = new Label();
            tb_Key = new TextBox();
            lb_Datasource = new Label();
            tb_Datasource = new TextBox();
            lb_Printer = new Label();
            tb_Printer = new TextBox();
            lb_Layout = new Label();
            tb_Layout = new TextBox();
            lb_Hostname = new Label();
            tb_Hostname = new TextBox();
            lb_Username = new Label();
            tb_Username = new TextBox();
            lb_JobNo = new Label();
            tb_JobNo = new TextBox();
            lb_Timestamp = new Label();
            tb_Timestamp = new TextBox();
            lb_Level = new Label();
            tb_Level = new TextBox();
            lb_Message = new Label();
            tb_Message = new TextBox();
            gbJobLogs = new GroupBox();
            dataGrid_JobLogs = new DataGridView();
            colJobTimeStamp = new DataGridViewTextBoxColumn();
            colJobLevel = new DataGridViewTextBoxColumn();
            colJobMessage = new DataGridViewTextBoxColumn();
            btn_Copy = new Button();
            btn_Ok = new Button();
            panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picIcon).BeginInit();
            gbDetails.SuspendLayout();
            gbJobLogs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGrid_JobLogs).BeginInit();
            SuspendLayout();
            // 
            // panelHeader
            // 
            panelHeader.BackColor = Color.White;
            panelHeader.Controls.Add(headerDivider);
            panelHeader.Controls.Add(lbHeaderSubtitle);
            panelHeader.Controls.Add(lbHeaderTitle);
            panelHeader.Controls.Add(picIcon);
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Location = new Point(0, 0);
            panelHeader.Name = "panelHeader";
            panelHeader.Size = new Size(684, 65);
            panelHeader.TabIndex = 0;
            // 
            // headerDivider
            // 
            headerDivider.BackColor = Color.FromArgb(220, 224, 230);
            headerDivider.Dock = DockStyle.Bottom;
            headerDivider.Location = new Point(0, 64);
            headerDivider.Name = "headerDivider";
            headerDivider.Size = new Size(684, 1);
            headerDivider.TabIndex = 3;
            // 
            // lbHeaderSubtitle
            // 
            lbHeaderSubtitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lbHeaderSubtitle.Font = new Font("Segoe UI", 9F);
            lbHeaderSubtitle.ForeColor = Color.FromArgb(100, 100, 100);
            lbHeaderSubtitle.Location = new Point(68, 34);
            lbHeaderSubtitle.Name = "lbHeaderSubtitle";
            lbHeaderSubtitle.Size = new Size(604, 20);
            lbHeaderSubtitle.TabIndex = 2;
            lbHeaderSubtitle.Text = "Detaillierte Informationen zum Protokolleintrag und Druckauftrag";
            // 
            // lbHeaderTitle
            // 
            lbHeaderTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lbHeaderTitle.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold);
            lbHeaderTitle.ForeColor = Color.FromArgb(0, 102, 204);
            lbHeaderTitle.Location = new Point(68, 12);
            lbHeaderTitle.Name = "lbHeaderTitle";
            lbHeaderTitle.Size = new Size(604, 22);
            lbHeaderTitle.TabIndex = 1;
            lbHeaderTitle.Text = "Protokolleintrag Details";
            // 
            // picIcon
            // 
            picIcon.Image = Properties.Resources.icon_64;
            picIcon.Location = new Point(14, 11);
            picIcon.Name = "picIcon";
            picIcon.Size = new Size(44, 44);
            picIcon.SizeMode = PictureBoxSizeMode.Zoom;
            picIcon.TabIndex = 0;
            picIcon.TabStop = false;
            // 
            // gbDetails
            // 
            gbDetails.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbDetails.Controls.Add(lb_Key);
            gbDetails.Controls.Add(tb_Key);
            gbDetails.Controls.Add(lb_Datasource);
            gbDetails.Controls.Add(tb_Datasource);
            gbDetails.Controls.Add(lb_Printer);
            gbDetails.Controls.Add(tb_Printer);
            gbDetails.Controls.Add(lb_Layout);
            gbDetails.Controls.Add(tb_Layout);
            gbDetails.Controls.Add(lb_Hostname);
            gbDetails.Controls.Add(tb_Hostname);
            gbDetails.Controls.Add(lb_Username);
            gbDetails.Controls.Add(tb_Username);
            gbDetails.Controls.Add(lb_JobNo);
            gbDetails.Controls.Add(tb_JobNo);
            gbDetails.Controls.Add(lb_Timestamp);
            gbDetails.Controls.Add(tb_Timestamp);
            gbDetails.Controls.Add(lb_Level);
            gbDetails.Controls.Add(tb_Level);
            gbDetails.Controls.Add(lb_Message);
            gbDetails.Controls.Add(tb_Message);
            gbDetails.Location = new Point(14, 75);
            gbDetails.Name = "gbDetails";
            gbDetails.Size = new Size(656, 215);
            gbDetails.TabIndex = 1;
            gbDetails.TabStop = false;
            gbDetails.Text = "Eintragsdetails";
            // 
            // lb_Key
            // 
            lb_Key.AutoSize = true;
            lb_Key.Font = new Font("Segoe UI", 9F);
            lb_Key.Location = new Point(497, 158);
            lb_Key.Name = "lb_Key";
            lb_Key.Size = new Size(92, 15);
            lb_Key.TabIndex = 19;
            lb_Key.Text = "Primärschlüssel:";
            // 
            // tb_Key
            // 
            tb_Key.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tb_Key.BackColor = SystemColors.Window;
            tb_Key.Font = new Font("Segoe UI", 9F);
            tb_Key.Location = new Point(497, 176);
            tb_Key.Name = "tb_Key";
            tb_Key.ReadOnly = true;
            tb_Key.Size = new Size(145, 23);
            tb_Key.TabIndex = 18;
            // 
            // lb_Datasource
            // 
            lb_Datasource.AutoSize = true;
            lb_Datasource.Font = new Font("Segoe UI", 9F);
            lb_Datasource.Location = new Point(350, 158);
            lb_Datasource.Name = "lb_Datasource";
            lb_Datasource.Size = new Size(73, 15);
            lb_Datasource.TabIndex = 17;
            lb_Datasource.Text = "Datenquelle:";
            // 
            // tb_Datasource
            // 
            tb_Datasource.BackColor = SystemColors.Window;
            tb_Datasource.Font = new Font("Segoe UI", 9F);
            tb_Datasource.Location = new Point(350, 176);
            tb_Datasource.Name = "tb_Datasource";
            tb_Datasource.ReadOnly = true;
            tb_Datasource.Size = new Size(135, 23);
            tb_Datasource.TabIndex = 16;
            // 
            // lb_Printer
            // 
            lb_Printer.AutoSize = true;
            lb_Printer.Font = new Font("Segoe UI", 9F);
            lb_Printer.Location = new Point(198, 158);
            lb_Printer.Name = "lb_Printer";
            lb_Printer.Size = new Size(51, 15);
            lb_Printer.TabIndex = 15;
            lb_Printer.Text = "Drucker:";
            // 
            // tb_Printer
            // 
            tb_Printer.BackColor = SystemColors.Window;
            tb_Printer.Font = new Font("Segoe UI", 9F);
            tb_Printer.Location = new Point(198, 176);
            tb_Printer.Name = "tb_Printer";
            tb_Printer.ReadOnly = true;
            tb_Printer.Size = new Size(140, 23);
            tb_Printer.TabIndex = 14;
            // 
            // lb_Layout
            // 
            lb_Layout.AutoSize = true;
            lb_Layout.Font = new Font("Segoe UI", 9F);
            lb_Layout.Location = new Point(14, 158);
            lb_Layout.Name = "lb_Layout";
            lb_Layout.Size = new Size(74, 15);
            lb_Layout.TabIndex = 13;
            lb_Layout.Text = "Drucklayout:";
            // 
            // tb_Layout
            // 
            tb_Layout.BackColor = SystemColors.Window;
            tb_Layout.Font = new Font("Segoe UI", 9F);
            tb_Layout.Location = new Point(14, 176);
            tb_Layout.Name = "tb_Layout";
            tb_Layout.ReadOnly = true;
            tb_Layout.Size = new Size(172, 23);
            tb_Layout.TabIndex = 12;
            // 
            // lb_Hostname
            // 
            lb_Hostname.AutoSize = true;
            lb_Hostname.Font = new Font("Segoe UI", 9F);
            lb_Hostname.Location = new Point(527, 108);
            lb_Hostname.Name = "lb_Hostname";
            lb_Hostname.Size = new Size(35, 15);
            lb_Hostname.TabIndex = 11;
            lb_Hostname.Text = "Host:";
            // 
            // tb_Hostname
            // 
            tb_Hostname.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tb_Hostname.BackColor = SystemColors.Window;
            tb_Hostname.Font = new Font("Segoe UI", 9F);
            tb_Hostname.Location = new Point(527, 126);
            tb_Hostname.Name = "tb_Hostname";
            tb_Hostname.ReadOnly = true;
            tb_Hostname.Size = new Size(115, 23);
            tb_Hostname.TabIndex = 10;
            // 
            // lb_Username
            // 
            lb_Username.AutoSize = true;
            lb_Username.Font = new Font("Segoe UI", 9F);
            lb_Username.Location = new Point(400, 108);
            lb_Username.Name = "lb_Username";
            lb_Username.Size = new Size(56, 15);
            lb_Username.TabIndex = 9;
            lb_Username.Text = "Benutzer:";
            // 
            // tb_Username
            // 
            tb_Username.BackColor = SystemColors.Window;
            tb_Username.Font = new Font("Segoe UI", 9F);
            tb_Username.Location = new Point(400, 126);
            tb_Username.Name = "tb_Username";
            tb_Username.ReadOnly = true;
            tb_Username.Size = new Size(115, 23);
            tb_Username.TabIndex = 8;
            // 
            // lb_JobNo
            // 
            lb_JobNo.AutoSize = true;
            lb_JobNo.Font = new Font("Segoe UI", 9F);
            lb_JobNo.Location = new Point(298, 108);
            lb_JobNo.Name = "lb_JobNo";
            lb_JobNo.Size = new Size(69, 15);
            lb_JobNo.TabIndex = 7;
            lb_JobNo.Text = "Auftragsnr.:";
            // 
            // tb_JobNo
            // 
            tb_JobNo.BackColor = SystemColors.Window;
            tb_JobNo.Font = new Font("Segoe UI", 9F);
            tb_JobNo.Location = new Point(298, 126);
            tb_JobNo.Name = "tb_JobNo";
            tb_JobNo.ReadOnly = true;
            tb_JobNo.Size = new Size(90, 23);
            tb_JobNo.TabIndex = 6;
            // 
            // lb_Timestamp
            // 
            lb_Timestamp.AutoSize = true;
            lb_Timestamp.Font = new Font("Segoe UI", 9F);
            lb_Timestamp.Location = new Point(146, 108);
            lb_Timestamp.Name = "lb_Timestamp";
            lb_Timestamp.Size = new Size(61, 15);
            lb_Timestamp.TabIndex = 5;
            lb_Timestamp.Text = "Zeitpunkt:";
            // 
            // tb_Timestamp
            // 
            tb_Timestamp.BackColor = SystemColors.Window;
            tb_Timestamp.Font = new Font("Segoe UI", 9F);
            tb_Timestamp.Location = new Point(146, 126);
            tb_Timestamp.Name = "tb_Timestamp";
            tb_Timestamp.ReadOnly = true;
            tb_Timestamp.Size = new Size(140, 23);
            tb_Timestamp.TabIndex = 4;
            // 
            // lb_Level
            // 
            lb_Level.AutoSize = true;
            lb_Level.Font = new Font("Segoe UI", 9F);
            lb_Level.Location = new Point(14, 108);
            lb_Level.Name = "lb_Level";
            lb_Level.Size = new Size(37, 15);
            lb_Level.TabIndex = 3;
            lb_Level.Text = "Level:";
            // 
            // tb_Level
            // 
            tb_Level.BackColor = SystemColors.Window;
            tb_Level.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            tb_Level.Location = new Point(14, 126);
            tb_Level.Name = "tb_Level";
            tb_Level.ReadOnly = true;
            tb_Level.Size = new Size(120, 23);
            tb_Level.TabIndex = 2;
            // 
            // lb_Message
            // 
            lb_Message.AutoSize = true;
            lb_Message.Font = new Font("Segoe UI", 9F);
            lb_Message.Location = new Point(14, 22);
            lb_Message.Name = "lb_Message";
            lb_Message.Size = new Size(62, 15);
            lb_Message.TabIndex = 1;
            lb_Message.Text = "Nachricht:";
            // 
            // tb_Message
            // 
            tb_Message.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tb_Message.BackColor = SystemColors.Window;
            tb_Message.Font = new Font("Segoe UI", 9F);
            tb_Message.Location = new Point(14, 40);
            tb_Message.Multiline = true;
            tb_Message.Name = "tb_Message";
            tb_Message.ReadOnly = true;
            tb_Message.ScrollBars = ScrollBars.Vertical;
            tb_Message.Size = new Size(628, 60);
            tb_Message.TabIndex = 0;
            // 
            // gbJobLogs
            // 
            gbJobLogs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gbJobLogs.Controls.Add(dataGrid_JobLogs);
            gbJobLogs.Location = new Point(14, 298);
            gbJobLogs.Name = "gbJobLogs";
            gbJobLogs.Padding = new Padding(8, 6, 8, 8);
            gbJobLogs.Size = new Size(656, 212);
            gbJobLogs.TabIndex = 2;
            gbJobLogs.TabStop = false;
            gbJobLogs.Text = "Alle Protokolleinträge zu diesem Auftrag";
            // 
            // dataGrid_JobLogs
            // 
            dataGrid_JobLogs.AllowUserToAddRows = false;
            dataGrid_JobLogs.AllowUserToDeleteRows = false;
            dataGrid_JobLogs.AllowUserToResizeRows = false;
            dataGrid_JobLogs.AutoGenerateColumns = false;
            dataGrid_JobLogs.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGrid_JobLogs.Columns.AddRange(new DataGridViewColumn[] { colJobTimeStamp, colJobLevel, colJobMessage });
            dataGrid_JobLogs.Dock = DockStyle.Fill;
            dataGrid_JobLogs.Location = new Point(8, 22);
            dataGrid_JobLogs.MultiSelect = false;
            dataGrid_JobLogs.Name = "dataGrid_JobLogs";
            dataGrid_JobLogs.ReadOnly = true;
            dataGrid_JobLogs.RowHeadersVisible = false;
            dataGrid_JobLogs.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGrid_JobLogs.Size = new Size(640, 182);
            dataGrid_JobLogs.TabIndex = 0;
            dataGrid_JobLogs.CellFormatting += dataGrid_JobLogs_CellFormatting;
            dataGrid_JobLogs.SelectionChanged += dataGrid_JobLogs_SelectionChanged;
            // 
            // colJobTimeStamp
            // 
            colJobTimeStamp.DataPropertyName = "TimeStamp";
            dataGridViewCellStyle1.Format = "G";
            colJobTimeStamp.DefaultCellStyle = dataGridViewCellStyle1;
            colJobTimeStamp.HeaderText = "Zeitpunkt";
            colJobTimeStamp.Name = "colJobTimeStamp";
            colJobTimeStamp.ReadOnly = true;
            colJobTimeStamp.Width = 140;
            // 
            // colJobLevel
            // 
            colJobLevel.DataPropertyName = "Level";
            colJobLevel.HeaderText = "Level";
            colJobLevel.Name = "colJobLevel";
            colJobLevel.ReadOnly = true;
            colJobLevel.Width = 80;
            // 
            // colJobMessage
            // 
            colJobMessage.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colJobMessage.DataPropertyName = "Message";
            colJobMessage.HeaderText = "Nachricht";
            colJobMessage.Name = "colJobMessage";
            colJobMessage.ReadOnly = true;
            // 
            // btn_Copy
            // 
            btn_Copy.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_Copy.Font = new Font("Segoe UI", 9F);
            btn_Copy.Location = new Point(398, 520);
            btn_Copy.Name = "btn_Copy";
            btn_Copy.Size = new Size(144, 28);
            btn_Copy.TabIndex = 3;
            btn_Copy.Text = "Details kopieren";
            btn_Copy.UseVisualStyleBackColor = true;
            btn_Copy.Click += btn_Copy_Click;
            // 
            // btn_Ok
            // 
            btn_Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_Ok.DialogResult = DialogResult.OK;
            btn_Ok.Font = new Font("Segoe UI", 9F);
            btn_Ok.Location = new Point(550, 520);
            btn_Ok.Name = "btn_Ok";
            btn_Ok.Size = new Size(120, 28);
            btn_Ok.TabIndex = 4;
            btn_Ok.Text = "Schließen";
            btn_Ok.UseVisualStyleBackColor = true;
            // 
            // LogMessageDetails
            // 
            AcceptButton = btn_Ok;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btn_Ok;
            ClientSize = new Size(684, 560);
            Controls.Add(btn_Copy);
            Controls.Add(btn_Ok);
            Controls.Add(gbJobLogs);
            Controls.Add(gbDetails);
            Controls.Add(panelHeader);
            Icon = Properties.Resources.Icon;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(640, 520);
            Name = "LogMessageDetails";
            StartPosition = FormStartPosition.CenterParent;
            Text = "favor.ID - Log-Details";
            Load += LogMessageDetails_Load;
            panelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)picIcon).EndInit();
            gbDetails.ResumeLayout(false);
            gbDetails.PerformLayout();
            gbJobLogs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGrid_JobLogs).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private Panel panelHeader;
        private Panel headerDivider;
        private PictureBox picIcon;
        private Label lbHeaderTitle;
        private Label lbHeaderSubtitle;
        private GroupBox gbDetails;
        private Label lb_Message;
        private TextBox tb_Message;
        private Label lb_Level;
        private TextBox tb_Level;
        private Label lb_Timestamp;
        private TextBox tb_Timestamp;
        private Label lb_JobNo;
        private TextBox tb_JobNo;
        private Label lb_Username;
        private TextBox tb_Username;
        private Label lb_Hostname;
        private TextBox tb_Hostname;
        private Label lb_Layout;
        private TextBox tb_Layout;
        private Label lb_Printer;
        private TextBox tb_Printer;
        private Label lb_Datasource;
        private TextBox tb_Datasource;
        private Label lb_Key;
        private TextBox tb_Key;
        private GroupBox gbJobLogs;
        private DataGridView dataGrid_JobLogs;
        private DataGridViewTextBoxColumn colJobTimeStamp;
        private DataGridViewTextBoxColumn colJobLevel;
        private DataGridViewTextBoxColumn colJobMessage;
        private Button btn_Copy;
        private Button btn_Ok;
    }
}
