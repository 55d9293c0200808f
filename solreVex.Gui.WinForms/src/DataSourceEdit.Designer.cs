namespace solreVex.Gui.WinForms
{
    partial class DataSourceEdit
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSourceEdit));
            this.lb_DataSourceName = new System.Windows.Forms.Label();
            this.tb_EntityName = new System.Windows.Forms.TextBox();
            this.lb_Schema = new System.Windows.Forms.Label();
            this.lb_TableName = new System.Windows.Forms.Label();
            this.cb_ReadOnly = new System.Windows.Forms.CheckBox();
            this.columnDefinitionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lb_ConnectionName = new System.Windows.Forms.Label();
            this.tb_ConnectionName = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lb_PrimaryKey = new System.Windows.Forms.Label();
            this.cbPrimaryKey = new System.Windows.Forms.ComboBox();
            this.tb_TableName = new System.Windows.Forms.ComboBox();
            this.tb_Schema = new System.Windows.Forms.ComboBox();
            this.tbQueryText = new System.Windows.Forms.TextBox();
            this.btOk = new System.Windows.Forms.Button();
            this.btAbort = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.dataSourceGrid1 = new solreVex.Gui.WinForms.Controls.DataSourceGrid();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.filterConditionControl1 = new solreVex.Gui.WinForms.Controls.FilterConditionControl();
            ((System.ComponentModel.ISupportInitialize)(this.columnDefinitionBindingSource)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // lb_DataSourceName
            // 
            this.lb_DataSourceName.AutoSize = true;
            this.lb_DataSourceName.Location = new System.Drawing.Point(6, 19);
            this.lb_DataSourceName.Name = "lb_DataSourceName";
            this.lb_DataSourceName.Size = new System.Drawing.Size(39, 15);
            this.lb_DataSourceName.TabIndex = 0;
            this.lb_DataSourceName.Text = "Name";
            // 
            // tb_EntityName
            // 
            this.tb_EntityName.Location = new System.Drawing.Point(6, 39);
            this.tb_EntityName.MaxLength = 64;
            this.tb_EntityName.Name = "tb_EntityName";
            this.tb_EntityName.Size = new System.Drawing.Size(250, 23);
            this.tb_EntityName.TabIndex = 1;
            // 
            // lb_Schema
            // 
            this.lb_Schema.AutoSize = true;
            this.lb_Schema.Location = new System.Drawing.Point(6, 65);
            this.lb_Schema.Name = "lb_Schema";
            this.lb_Schema.Size = new System.Drawing.Size(49, 15);
            this.lb_Schema.TabIndex = 0;
            this.lb_Schema.Text = "Schema";
            // 
            // lb_TableName
            // 
            this.lb_TableName.AutoSize = true;
            this.lb_TableName.Location = new System.Drawing.Point(182, 65);
            this.lb_TableName.Name = "lb_TableName";
            this.lb_TableName.Size = new System.Drawing.Size(80, 15);
            this.lb_TableName.TabIndex = 0;
            this.lb_TableName.Text = "Tabelle / View";
            // 
            // cb_ReadOnly
            // 
            this.cb_ReadOnly.AutoSize = true;
            this.cb_ReadOnly.Location = new System.Drawing.Point(518, 41);
            this.cb_ReadOnly.Name = "cb_ReadOnly";
            this.cb_ReadOnly.Size = new System.Drawing.Size(79, 19);
            this.cb_ReadOnly.TabIndex = 4;
            this.cb_ReadOnly.Text = "Nur Lesen";
            this.cb_ReadOnly.UseVisualStyleBackColor = true;
            // 
            // columnDefinitionBindingSource
            // 
            this.columnDefinitionBindingSource.DataSource = typeof(solreVex.Shared.Entities.ColumnDefinition);
            // 
            // lb_ConnectionName
            // 
            this.lb_ConnectionName.AutoSize = true;
            this.lb_ConnectionName.Location = new System.Drawing.Point(262, 21);
            this.lb_ConnectionName.Name = "lb_ConnectionName";
            this.lb_ConnectionName.Size = new System.Drawing.Size(103, 15);
            this.lb_ConnectionName.TabIndex = 7;
            this.lb_ConnectionName.Text = "Verbindungsname";
            // 
            // tb_ConnectionName
            // 
            this.tb_ConnectionName.Location = new System.Drawing.Point(262, 39);
            this.tb_ConnectionName.Name = "tb_ConnectionName";
            this.tb_ConnectionName.ReadOnly = true;
            this.tb_ConnectionName.Size = new System.Drawing.Size(250, 23);
            this.tb_ConnectionName.TabIndex = 8;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.lb_PrimaryKey);
            this.groupBox2.Controls.Add(this.cbPrimaryKey);
            this.groupBox2.Controls.Add(this.tb_TableName);
            this.groupBox2.Controls.Add(this.tb_Schema);
            this.groupBox2.Controls.Add(this.lb_ConnectionName);
            this.groupBox2.Controls.Add(this.tb_ConnectionName);
            this.groupBox2.Controls.Add(this.cb_ReadOnly);
            this.groupBox2.Controls.Add(this.tb_EntityName);
            this.groupBox2.Controls.Add(this.lb_DataSourceName);
            this.groupBox2.Controls.Add(this.lb_Schema);
            this.groupBox2.Controls.Add(this.lb_TableName);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(768, 117);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Tabelle";
            // 
            // lb_PrimaryKey
            // 
            this.lb_PrimaryKey.AutoSize = true;
            this.lb_PrimaryKey.Location = new System.Drawing.Point(358, 65);
            this.lb_PrimaryKey.Name = "lb_PrimaryKey";
            this.lb_PrimaryKey.Size = new System.Drawing.Size(89, 15);
            this.lb_PrimaryKey.TabIndex = 12;
            this.lb_PrimaryKey.Text = "Primärschlüssel";
            // 
            // cbPrimaryKey
            // 
            this.cbPrimaryKey.FormattingEnabled = true;
            this.cbPrimaryKey.Location = new System.Drawing.Point(358, 83);
            this.cbPrimaryKey.Name = "cbPrimaryKey";
            this.cbPrimaryKey.Size = new System.Drawing.Size(154, 23);
            this.cbPrimaryKey.TabIndex = 11;
            this.cbPrimaryKey.DropDown += cbPrimaryKey_DropDown;
            // 
            // tb_TableName
            // 
            this.tb_TableName.FormattingEnabled = true;
            this.tb_TableName.Location = new System.Drawing.Point(182, 83);
            this.tb_TableName.MaxLength = 64;
            this.tb_TableName.Name = "tb_TableName";
            this.tb_TableName.Size = new System.Drawing.Size(170, 23);
            this.tb_TableName.TabIndex = 10;
            this.tb_TableName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tb_TableName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            // 
            // tb_Schema
            // 
            this.tb_Schema.FormattingEnabled = true;
            this.tb_Schema.Location = new System.Drawing.Point(6, 83);
            this.tb_Schema.MaxLength = 64;
            this.tb_Schema.Name = "tb_Schema";
            this.tb_Schema.Size = new System.Drawing.Size(170, 23);
            this.tb_Schema.TabIndex = 9;
            // 
            // tbQueryText
            // 
            this.tbQueryText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbQueryText.Location = new System.Drawing.Point(3, 3);
            this.tbQueryText.Multiline = true;
            this.tbQueryText.Name = "tbQueryText";
            this.tbQueryText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbQueryText.Size = new System.Drawing.Size(754, 434);
            this.tbQueryText.TabIndex = 13;
            // 
            // btOk
            // 
            this.btOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOk.Location = new System.Drawing.Point(620, 609);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(75, 23);
            this.btOk.TabIndex = 11;
            this.btOk.Text = "Speichern";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btAbort
            // 
            this.btAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btAbort.Location = new System.Drawing.Point(701, 609);
            this.btAbort.Name = "btAbort";
            this.btAbort.Size = new System.Drawing.Size(75, 23);
            this.btAbort.TabIndex = 12;
            this.btAbort.Text = "Abbrechen";
            this.btAbort.UseVisualStyleBackColor = true;
            this.btAbort.Click += new System.EventHandler(this.btAbort_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.Location = new System.Drawing.Point(12, 135);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(768, 468);
            this.tabControl1.TabIndex = 13;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dataSourceGrid1);
            this.tabPage1.ImageIndex = 0;
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(760, 440);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Spalten";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // dataSourceGrid1
            // 
            this.dataSourceGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataSourceGrid1.Location = new System.Drawing.Point(3, 3);
            this.dataSourceGrid1.Name = "dataSourceGrid1";
            this.dataSourceGrid1.Size = new System.Drawing.Size(754, 434);
            this.dataSourceGrid1.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.filterConditionControl1);
            this.tabPage2.ImageIndex = 1;
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(760, 440);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Filter";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.tbQueryText);
            this.tabPage3.ImageIndex = 2;
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(760, 440);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Query";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Table.png");
            this.imageList1.Images.SetKeyName(1, "Filter.png");
            this.imageList1.Images.SetKeyName(2, "SQLDatabase.png");
            // 
            // DataSourceEdit
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btAbort);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.groupBox2);
            this.MinimumSize = new System.Drawing.Size(790, 540);
            this.Name = "DataSourceEdit";
            this.Size = new System.Drawing.Size(790, 641);
            ((System.ComponentModel.ISupportInitialize)(this.columnDefinitionBindingSource)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox tbQueryText;
        private System.Windows.Forms.Label lb_DataSourceName;
        private System.Windows.Forms.TextBox tb_EntityName;
        private System.Windows.Forms.Label lb_Schema;
        private System.Windows.Forms.Label lb_TableName;
        private System.Windows.Forms.CheckBox cb_ReadOnly;
        private System.Windows.Forms.BindingSource columnDefinitionBindingSource;
        private System.Windows.Forms.Label lb_ConnectionName;
        private System.Windows.Forms.TextBox tb_ConnectionName;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox tb_TableName;
        private System.Windows.Forms.ComboBox tb_Schema;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Button btAbort;
        private System.Windows.Forms.Label lb_PrimaryKey;
        private System.Windows.Forms.ComboBox cbPrimaryKey;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.ImageList imageList1;
        private Controls.DataSourceGrid dataSourceGrid1;
        private Controls.FilterConditionControl filterConditionControl1;
    }
}
