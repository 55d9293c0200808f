namespace solreVex.Gui.WinForms.Forms
{
    partial class TriggerForm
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
            components = new System.ComponentModel.Container();
            btAbort = new Button();
            btSave = new Button();
            cbContinueOnError = new CheckBox();
            label1 = new Label();
            cbDataSource = new ComboBox();
            cbLayout = new ComboBox();
            cbPrinter = new ComboBox();
            tbName = new TextBox();
            tbLastExecution = new TextBox();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label6 = new Label();
            btRefreshExecTime = new Button();
            cbWorker = new ComboBox();
            label7 = new Label();
            cbActive = new CheckBox();
            numInterval = new NumericUpDown();
            label8 = new Label();
            label9 = new Label();
            groupBox1 = new GroupBox();
            groupBox2 = new GroupBox();
            btn_Reset = new Button();
            toolTip1 = new ToolTip(components);
            panel1 = new Panel();
            ((System.ComponentModel.ISupportInitialize)numInterval).BeginInit();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // btAbort
            // 
            btAbort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btAbort.Location = new Point(492, 506);
            btAbort.Name = "btAbort";
            btAbort.Size = new Size(75, 23);
            btAbort.TabIndex = 0;
            btAbort.Text = "Abbrechen";
            btAbort.Click += btAbort_Click;
            // 
            // btSave
            // 
            btSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btSave.Location = new Point(411, 506);
            btSave.Name = "btSave";
            btSave.Size = new Size(75, 23);
            btSave.TabIndex = 1;
            btSave.Text = "Speichern";
            btSave.UseVisualStyleBackColor = true;
            btSave.Click += btSave_Click;
            // 
            // cbContinueOnError
            // 
            cbContinueOnError.AutoSize = true;
            cbContinueOnError.Location = new Point(6, 56);
            cbContinueOnError.Name = "cbContinueOnError";
            cbContinueOnError.Size = new Size(126, 19);
            cbContinueOnError.TabIndex = 2;
            cbContinueOnError.Text = "Abbruch bei Fehler";
            cbContinueOnError.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 15);
            label1.Name = "label1";
            label1.Size = new Size(39, 15);
            label1.TabIndex = 3;
            label1.Text = "Name";
            // 
            // cbDataSource
            // 
            cbDataSource.DropDownStyle = ComboBoxStyle.DropDownList;
            cbDataSource.FormattingEnabled = true;
            cbDataSource.Location = new Point(15, 37);
            cbDataSource.Name = "cbDataSource";
            cbDataSource.Size = new Size(253, 23);
            cbDataSource.TabIndex = 4;
            cbDataSource.SelectedIndexChanged += cbDataSource_SelectedIndexChanged;
            // 
            // cbLayout
            // 
            cbLayout.DropDownStyle = ComboBoxStyle.DropDownList;
            cbLayout.FormattingEnabled = true;
            cbLayout.Location = new Point(286, 83);
            cbLayout.Name = "cbLayout";
            cbLayout.Size = new Size(261, 23);
            cbLayout.TabIndex = 5;
            cbLayout.SelectedIndexChanged += cbLayout_SelectedIndexChanged;
            // 
            // cbPrinter
            // 
            cbPrinter.FormattingEnabled = true;
            cbPrinter.Location = new Point(12, 83);
            cbPrinter.Name = "cbPrinter";
            cbPrinter.Size = new Size(261, 23);
            cbPrinter.TabIndex = 6;
            // 
            // tbName
            // 
            tbName.Location = new Point(12, 33);
            tbName.MaxLength = 128;
            tbName.Name = "tbName";
            tbName.Size = new Size(261, 23);
            tbName.TabIndex = 7;
            // 
            // tbLastExecution
            // 
            tbLastExecution.Location = new Point(285, 33);
            tbLastExecution.Name = "tbLastExecution";
            tbLastExecution.ReadOnly = true;
            tbLastExecution.Size = new Size(226, 23);
            tbLastExecution.TabIndex = 9;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(286, 15);
            label2.Name = "label2";
            label2.Size = new Size(104, 15);
            label2.TabIndex = 10;
            label2.Text = "Letzte Ausführung";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(14, 19);
            label3.Name = "label3";
            label3.Size = new Size(70, 15);
            label3.TabIndex = 11;
            label3.Text = "Datenquelle";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(286, 65);
            label4.Name = "label4";
            label4.Size = new Size(43, 15);
            label4.TabIndex = 12;
            label4.Text = "Layout";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(12, 65);
            label6.Name = "label6";
            label6.Size = new Size(48, 15);
            label6.TabIndex = 14;
            label6.Text = "Drucker";
            // 
            // btRefreshExecTime
            // 
            btRefreshExecTime.Enabled = false;
            btRefreshExecTime.Image = Properties.Resources.Refresh;
            btRefreshExecTime.Location = new Point(516, 33);
            btRefreshExecTime.Name = "btRefreshExecTime";
            btRefreshExecTime.Size = new Size(29, 23);
            btRefreshExecTime.TabIndex = 16;
            btRefreshExecTime.UseVisualStyleBackColor = true;
            btRefreshExecTime.Click += btRefreshExecTime_Click;
            // 
            // cbWorker
            // 
            cbWorker.DropDownStyle = ComboBoxStyle.DropDownList;
            cbWorker.FormattingEnabled = true;
            cbWorker.Location = new Point(274, 37);
            cbWorker.Name = "cbWorker";
            cbWorker.Size = new Size(253, 23);
            cbWorker.TabIndex = 17;
            cbWorker.SelectedIndexChanged += cbWorker_SelectedIndexChanged;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(272, 19);
            label7.Name = "label7";
            label7.Size = new Size(45, 15);
            label7.TabIndex = 18;
            label7.Text = "Worker";
            // 
            // cbActive
            // 
            cbActive.AutoSize = true;
            cbActive.Location = new Point(6, 31);
            cbActive.Name = "cbActive";
            cbActive.Size = new Size(91, 19);
            cbActive.TabIndex = 19;
            cbActive.Text = "Trigger aktiv";
            cbActive.UseVisualStyleBackColor = true;
            // 
            // numInterval
            // 
            numInterval.Location = new Point(280, 37);
            numInterval.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            numInterval.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            numInterval.Name = "numInterval";
            numInterval.Size = new Size(137, 23);
            numInterval.TabIndex = 21;
            numInterval.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(280, 19);
            label8.Name = "label8";
            label8.Size = new Size(94, 15);
            label8.TabIndex = 22;
            label8.Text = "Abfrage Intervall";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(423, 40);
            label9.Name = "label9";
            label9.Size = new Size(59, 15);
            label9.TabIndex = 23;
            label9.Text = "Sekunden";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(panel1);
            groupBox1.Controls.Add(label9);
            groupBox1.Controls.Add(cbDataSource);
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(numInterval);
            groupBox1.Controls.Add(label3);
            groupBox1.Location = new Point(12, 112);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(552, 279);
            groupBox1.TabIndex = 24;
            groupBox1.TabStop = false;
            groupBox1.Text = "Auslöser";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(btn_Reset);
            groupBox2.Controls.Add(label7);
            groupBox2.Controls.Add(cbWorker);
            groupBox2.Controls.Add(cbActive);
            groupBox2.Controls.Add(cbContinueOnError);
            groupBox2.Location = new Point(12, 397);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(552, 96);
            groupBox2.TabIndex = 27;
            groupBox2.TabStop = false;
            groupBox2.Text = "Worker";
            // 
            // btn_Reset
            // 
            btn_Reset.Location = new Point(390, 66);
            btn_Reset.Name = "btn_Reset";
            btn_Reset.Size = new Size(137, 23);
            btn_Reset.TabIndex = 20;
            btn_Reset.Text = "Zurücksetzen";
            toolTip1.SetToolTip(btn_Reset, "Der Trigger vergisst die gedruckten Datensätze und druckt alle Datensätze erneut, die dem Auslöser entsprechen.");
            btn_Reset.UseVisualStyleBackColor = true;
            btn_Reset.Click += btnReset_Click;
            // 
            // panel1
            // 
            panel1.Location = new Point(15, 66);
            panel1.Name = "panel1";
            panel1.Size = new Size(520, 207);
            panel1.TabIndex = 24;
            // 
            // TriggerForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(579, 541);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(btRefreshExecTime);
            Controls.Add(label6);
            Controls.Add(label4);
            Controls.Add(label2);
            Controls.Add(tbLastExecution);
            Controls.Add(tbName);
            Controls.Add(cbPrinter);
            Controls.Add(cbLayout);
            Controls.Add(label1);
            Controls.Add(btSave);
            Controls.Add(btAbort);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = Properties.Resources.Icon;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(595, 580);
            Name = "TriggerForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Drucktrigger bearbeiten";
            Load += TriggerForm_Load;
            ((System.ComponentModel.ISupportInitialize)numInterval).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private Button btAbort;
        private Button btSave;
        private CheckBox cbContinueOnError;
        private Label label1;
        private ComboBox cbDataSource;
        private ComboBox cbLayout;
        private ComboBox cbPrinter;
        private TextBox tbName;
        private TextBox tbLastExecution;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label6;
        private Button btRefreshExecTime;
        private ComboBox cbWorker;
        private Label label7;
        private CheckBox cbActive;
        private NumericUpDown numInterval;
        private Label label8;
        private Label label9;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Button btn_Reset;
        private ToolTip toolTip1;
        private Panel panel1;
    }
}
