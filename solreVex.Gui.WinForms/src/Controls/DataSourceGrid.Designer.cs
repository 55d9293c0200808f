namespace solreVex.Gui.WinForms.Controls
{
    partial class DataSourceGrid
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
            if(disposing && (components != null))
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
            components = new System.ComponentModel.Container();
            toolStripContainer1 = new ToolStripContainer();
            statusStrip1 = new StatusStrip();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            toolStripStatusLabel3 = new ToolStripStatusLabel();
            toolStripStatusLabel4 = new ToolStripStatusLabel();
            toolStripStatusLabel2 = new ToolStripStatusLabel();
            lbChangedTableWarning = new Label();
            dataGrid = new DataGridView();
            colIndex = new DataGridViewTextBoxColumn();
            colColumnName = new DataGridViewTextBoxColumn();
            colAlias = new DataGridViewTextBoxColumn();
            colFunction = new DataGridViewComboBoxColumn();
            colColumnTypeName = new DataGridViewTextBoxColumn();
            colCustomFormat = new DataGridViewTextBoxColumn();
            colIsHidden = new DataGridViewCheckBoxColumn();
            colIgnore = new DataGridViewCheckBoxColumn();
            colIsReadOnly = new DataGridViewCheckBoxColumn();
            colIsPrimaryKey = new DataGridViewCheckBoxColumn();
            columnDefinitionBindingSource = new BindingSource(components);
            toolStrip1 = new ToolStrip();
            btRefresh = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            tbSearch = new ToolStripTextBox();
            btClearSearch = new ToolStripButton();
            btSearch = new ToolStripButton();
            toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            toolStripContainer1.ContentPanel.SuspendLayout();
            toolStripContainer1.TopToolStripPanel.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGrid).BeginInit();
            toolStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            toolStripContainer1.BottomToolStripPanel.Controls.Add(statusStrip1);
            // 
            // toolStripContainer1.ContentPanel
            // 
            toolStripContainer1.ContentPanel.Controls.Add(lbChangedTableWarning);
            toolStripContainer1.ContentPanel.Controls.Add(dataGrid);
            toolStripContainer1.ContentPanel.Size = new Size(646, 392);
            toolStripContainer1.Dock = DockStyle.Fill;
            toolStripContainer1.LeftToolStripPanelVisible = false;
            toolStripContainer1.Location = new Point(0, 0);
            toolStripContainer1.Name = "toolStripContainer1";
            toolStripContainer1.RightToolStripPanelVisible = false;
            toolStripContainer1.Size = new Size(646, 439);
            toolStripContainer1.TabIndex = 8;
            toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            toolStripContainer1.TopToolStripPanel.Controls.Add(toolStrip1);
            toolStripContainer1.TopToolStripPanel.RenderMode = ToolStripRenderMode.System;
            // 
            // statusStrip1
            // 
            statusStrip1.BackColor = Color.Transparent;
            statusStrip1.Dock = DockStyle.None;
            statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1, toolStripStatusLabel3, toolStripStatusLabel4, toolStripStatusLabel2 });
            statusStrip1.Location = new Point(0, 0);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new Size(646, 22);
            statusStrip1.SizingGrip = false;
            statusStrip1.TabIndex = 0;
            // 
            // toolStripStatusLabel1
            // 
            toolStripStatusLabel1.AutoSize = false;
            toolStripStatusLabel1.BackColor = PrimaryKeyCellBackColor;
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.Size = new Size(17, 17);
            // 
            // toolStripStatusLabel3
            // 
            toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            toolStripStatusLabel3.Size = new Size(100, 17);
            toolStripStatusLabel3.Text = "= Primärschlüssel";
            // 
            // toolStripStatusLabel4
            // 
            toolStripStatusLabel4.AutoSize = false;
            toolStripStatusLabel4.BackColor = FrozenCellBackColor;
            toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            toolStripStatusLabel4.Size = new Size(17, 17);
            // 
            // toolStripStatusLabel2
            // 
            toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            toolStripStatusLabel2.Size = new Size(102, 17);
            toolStripStatusLabel2.Text = "= gesperrte Spalte";
            // 
            // lbChangedTableWarning
            // 
            lbChangedTableWarning.BackColor = SystemColors.ControlDark;
            lbChangedTableWarning.BorderStyle = BorderStyle.FixedSingle;
            lbChangedTableWarning.Dock = DockStyle.Fill;
            lbChangedTableWarning.Location = new Point(0, 0);
            lbChangedTableWarning.Name = "lbChangedTableWarning";
            lbChangedTableWarning.Size = new Size(646, 392);
            lbChangedTableWarning.TabIndex = 9;
            lbChangedTableWarning.Text = "Der Tabellenname oder der Viewname wurden geändert. Bitte die Spalten neu einlesen.";
            lbChangedTableWarning.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // dataGrid
            // 
            dataGrid.AllowUserToAddRows = false;
            dataGrid.AllowUserToDeleteRows = false;
            dataGrid.AllowUserToOrderColumns = false;
            dataGrid.AllowUserToResizeRows = false;
            dataGrid.AutoGenerateColumns = false;
            dataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGrid.Columns.AddRange(new DataGridViewColumn[] { colIndex, colColumnName, colAlias, colFunction, colColumnTypeName, colCustomFormat, colIsHidden, colIgnore, colIsReadOnly, colIsPrimaryKey });
            dataGrid.DataSource = columnDefinitionBindingSource;
            dataGrid.Dock = DockStyle.Fill;
            dataGrid.Location = new Point(0, 0);
            dataGrid.Name = "dataGrid";
            dataGrid.RowHeadersVisible = false;
            dataGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGrid.Size = new Size(646, 392);
            dataGrid.TabIndex = 6;
            // 
            // colIndex
            // 
            colIndex.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            colIndex.DataPropertyName = "ColIndex";
            colIndex.HeaderText = "Sortierung";
            colIndex.Name = "colIndex";
            colIndex.ReadOnly = true;
            colIndex.Resizable = DataGridViewTriState.True;
            colIndex.Visible = false;
            // 
            // colColumnName
            // 
            colColumnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colColumnName.DataPropertyName = "ColumnName";
            colColumnName.HeaderText = "Spaltenname";
            colColumnName.Name = "colColumnName";
            colColumnName.ReadOnly = true;
            colColumnName.ToolTipText = "Der Name der Spalte in der Datenquelle.";
            // 
            // colAlias
            // 
            colAlias.DataPropertyName = "AliasName";
            colAlias.HeaderText = "Alias";
            colAlias.Name = "colAlias";
            colAlias.ToolTipText = "Ein Alias für die Spalte, wird in der Datenübersicht als Spaltenüberschrift benutzt.";
            // 
            // colFunction
            // 
            colFunction.DataPropertyName = "Function";
            colFunction.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            colFunction.DropDownWidth = 150;
            colFunction.HeaderText = "Funktion";
            colFunction.MinimumWidth = 100;
            colFunction.Name = "colFunction";
            colFunction.ToolTipText = "Bestimmt eine spezille Funktion für diese Spalte.";
            // 
            // colColumnTypeName
            // 
            colColumnTypeName.DataPropertyName = "ColumnTypeDisplayName";
            colColumnTypeName.HeaderText = "Datentyp";
            colColumnTypeName.MinimumWidth = 100;
            colColumnTypeName.Name = "colColumnTypeName";
            colColumnTypeName.ReadOnly = true;
            // 
            // colCustomFormat
            // 
            colCustomFormat.DataPropertyName = "CustomFormat";
            colCustomFormat.HeaderText = "Format";
            colCustomFormat.MinimumWidth = 100;
            colCustomFormat.Name = "colCustomFormat";
            // 
            // colIsHidden
            // 
            colIsHidden.DataPropertyName = "IsHidden";
            colIsHidden.HeaderText = "Versteckt";
            colIsHidden.Name = "colIsHidden";
            colIsHidden.ToolTipText = "Verstecke Spalten werden nicht in der Datenübersicht angezeigt, sind aber im Layout verfügbar.";
            // 
            // colIgnore
            // 
            colIgnore.DataPropertyName = "Ignore";
            colIgnore.HeaderText = "Ignorieren";
            colIgnore.Name = "colIgnore";
            colIgnore.ToolTipText = "Ignorierte Spalten sind weder in der Datenübersicht sichtbar noch sind Sie im Layout verfügbar.";
            // 
            // colIsReadOnly
            // 
            colIsReadOnly.DataPropertyName = "IsReadOnly";
            colIsReadOnly.HeaderText = "Nur Lesen";
            colIsReadOnly.Name = "colIsReadOnly";
            colIsReadOnly.ReadOnly = true;
            colIsReadOnly.Visible = false;
            // 
            // colIsPrimaryKey
            // 
            colIsPrimaryKey.DataPropertyName = "IsPrimaryKey";
            colIsPrimaryKey.HeaderText = "Schlüssel";
            colIsPrimaryKey.Name = "colIsPrimaryKey";
            colIsPrimaryKey.ReadOnly = true;
            colIsPrimaryKey.Visible = false;
            // 
            // toolStrip1
            // 
            toolStrip1.BackColor = Color.Transparent;
            toolStrip1.Dock = DockStyle.None;
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new ToolStripItem[] { btRefresh, toolStripSeparator1, tbSearch, btClearSearch, btSearch });
            toolStrip1.Location = new Point(3, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.RenderMode = ToolStripRenderMode.System;
            toolStrip1.Size = new Size(255, 25);
            toolStrip1.TabIndex = 0;
            // 
            // btRefresh
            // 
            btRefresh.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btRefresh.Image = Properties.Resources.Refresh;
            btRefresh.ImageTransparentColor = Color.Magenta;
            btRefresh.Name = "btRefresh";
            btRefresh.Size = new Size(23, 22);
            btRefresh.Text = "Spalten einlesen";
            btRefresh.Click += btRefresh_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 25);
            // 
            // tbSearch
            // 
            tbSearch.Name = "tbSearch";
            tbSearch.Size = new Size(175, 25);
            tbSearch.KeyDown += tbSearch_KeyDown;
            // 
            // btClearSearch
            // 
            btClearSearch.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btClearSearch.Enabled = false;
            btClearSearch.Image = Properties.Resources.StatusOffline;
            btClearSearch.ImageTransparentColor = Color.Magenta;
            btClearSearch.Name = "btClearSearch";
            btClearSearch.Size = new Size(23, 22);
            btClearSearch.Text = "Suche löschen";
            btClearSearch.Click += btClearSearch_Click;
            // 
            // btSearch
            // 
            btSearch.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btSearch.Image = Properties.Resources.Search;
            btSearch.ImageTransparentColor = Color.Magenta;
            btSearch.Name = "btSearch";
            btSearch.Size = new Size(23, 22);
            btSearch.Text = "Suchen";
            btSearch.Click += btSearch_Click;
            // 
            // DataSourceGrid
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(toolStripContainer1);
            Name = "DataSourceGrid";
            Size = new Size(646, 439);
            toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            toolStripContainer1.BottomToolStripPanel.PerformLayout();
            toolStripContainer1.ContentPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGrid).EndInit();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private ToolStripContainer toolStripContainer1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private ToolStripStatusLabel toolStripStatusLabel4;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private Label lbChangedTableWarning;
        private DataGridView dataGrid;
        private BindingSource columnDefinitionBindingSource;
        private ToolStrip toolStrip1;
        private ToolStripButton btRefresh;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripTextBox tbSearch;
        private ToolStripButton btClearSearch;
        private ToolStripButton btSearch;
        private DataGridViewTextBoxColumn colIndex;
        private DataGridViewTextBoxColumn colColumnName;
        private DataGridViewTextBoxColumn colAlias;
        private DataGridViewComboBoxColumn colFunction;
        private DataGridViewTextBoxColumn colColumnTypeName;
        private DataGridViewTextBoxColumn colCustomFormat;
        private DataGridViewCheckBoxColumn colIsHidden;
        private DataGridViewCheckBoxColumn colIgnore;
        private DataGridViewCheckBoxColumn colIsReadOnly;
        private DataGridViewCheckBoxColumn colIsPrimaryKey;
    }
}
