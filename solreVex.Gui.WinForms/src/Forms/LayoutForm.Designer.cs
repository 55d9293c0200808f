namespace solreVex.Gui.WinForms.Forms
{
    partial class LayoutForm
    {
        private System.ComponentModel.IContainer components = null!;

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
            btAbort = new System.Windows.Forms.Button();
            btnOk = new System.Windows.Forms.Button();
            cbEntity = new System.Windows.Forms.ComboBox();
            tbName = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            btnOpenDesigner = new System.Windows.Forms.Button();
            label3 = new System.Windows.Forms.Label();
            btnExport = new System.Windows.Forms.Button();
            btnImport = new System.Windows.Forms.Button();
            grp_Encoding = new System.Windows.Forms.GroupBox();
            dataGrid_Variables = new System.Windows.Forms.DataGridView();
            fieldNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            fieldTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            fieldValueDataGridViewTextBoxColumn = new FastReport.DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
            isFixedDataDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            InputDataType = new FastReport.DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
            ReverseInput = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            encodeVariableBindingSource = new System.Windows.Forms.BindingSource(components);
            cl_Commissions = new System.Windows.Forms.CheckedListBox();
            btn_AddCommission = new System.Windows.Forms.Button();
            tbDescription = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            gb_Thumbnail = new System.Windows.Forms.GroupBox();
            picture_Layout = new System.Windows.Forms.PictureBox();
            cb_Category = new System.Windows.Forms.ComboBox();
            grp_Encoding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGrid_Variables).BeginInit();
            ((System.ComponentModel.ISupportInitialize)encodeVariableBindingSource).BeginInit();
            gb_Thumbnail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picture_Layout).BeginInit();
            SuspendLayout();
            // 
            // btAbort
            // 
            btAbort.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btAbort.Location = new System.Drawing.Point(656, 412);
            btAbort.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            btAbort.Name = "btAbort";
            btAbort.Size = new System.Drawing.Size(82, 23);
            btAbort.TabIndex = 0;
            btAbort.Text = "Abbrechen";
            btAbort.UseVisualStyleBackColor = true;
            btAbort.Click += btAbort_Click;
            // 
            // btnOk
            // 
            btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnOk.Enabled = false;
            btnOk.Location = new System.Drawing.Point(568, 412);
            btnOk.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(82, 23);
            btnOk.TabIndex = 1;
            btnOk.Text = "Speichern";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += OkButtonClick;
            // 
            // cbEntity
            // 
            cbEntity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbEntity.FormattingEnabled = true;
            cbEntity.Location = new System.Drawing.Point(10, 66);
            cbEntity.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            cbEntity.Name = "cbEntity";
            cbEntity.Size = new System.Drawing.Size(226, 23);
            cbEntity.TabIndex = 2;
            cbEntity.DropDown += cbDatabase_DropDown;
            cbEntity.SelectedValueChanged += cbEntity_SelectedValueChanged;
            // 
            // tbName
            // 
            tbName.Location = new System.Drawing.Point(10, 24);
            tbName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            tbName.Name = "tbName";
            tbName.Size = new System.Drawing.Size(226, 23);
            tbName.TabIndex = 3;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(10, 7);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(42, 15);
            label1.TabIndex = 4;
            label1.Text = "Name:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(10, 49);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(73, 15);
            label2.TabIndex = 5;
            label2.Text = "Datenquelle:";
            // 
            // btnOpenDesigner
            // 
            btnOpenDesigner.Image = Properties.Resources.EditDocument;
            btnOpenDesigner.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnOpenDesigner.Location = new System.Drawing.Point(10, 171);
            btnOpenDesigner.Name = "btnOpenDesigner";
            btnOpenDesigner.Size = new System.Drawing.Size(170, 23);
            btnOpenDesigner.TabIndex = 6;
            btnOpenDesigner.Text = "Layout bearbeiten";
            btnOpenDesigner.UseVisualStyleBackColor = true;
            btnOpenDesigner.Click += btnOpenDesigner_Click;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(242, 6);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(60, 15);
            label3.TabIndex = 9;
            label3.Text = "Kategorie:";
            // 
            // btnExport
            // 
            btnExport.Enabled = false;
            btnExport.Image = Properties.Resources.Export;
            btnExport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnExport.Location = new System.Drawing.Point(186, 171);
            btnExport.Name = "btnExport";
            btnExport.Size = new System.Drawing.Size(110, 23);
            btnExport.TabIndex = 10;
            btnExport.Text = "Exportieren";
            btnExport.UseVisualStyleBackColor = true;
            btnExport.Click += btnExport_Click;
            // 
            // btnImport
            // 
            btnImport.Enabled = false;
            btnImport.Image = Properties.Resources.Import;
            btnImport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnImport.Location = new System.Drawing.Point(302, 171);
            btnImport.Name = "btnImport";
            btnImport.Size = new System.Drawing.Size(110, 23);
            btnImport.TabIndex = 11;
            btnImport.Text = "Importieren";
            btnImport.UseVisualStyleBackColor = true;
            btnImport.Click += btnImport_Click;
            // 
            // grp_Encoding
            // 
            grp_Encoding.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grp_Encoding.Controls.Add(dataGrid_Variables);
            grp_Encoding.Controls.Add(cl_Commissions);
            grp_Encoding.Controls.Add(btn_AddCommission);
            grp_Encoding.Location = new System.Drawing.Point(10, 200);
            grp_Encoding.Name = "grp_Encoding";
            grp_Encoding.Size = new System.Drawing.Size(728, 206);
            grp_Encoding.TabIndex = 14;
            grp_Encoding.TabStop = false;
            grp_Encoding.Text = "RFID Kodierung";
            // 
            // dataGrid_Variables
            // 
            dataGrid_Variables.AllowUserToAddRows = false;
            dataGrid_Variables.AllowUserToDeleteRows = false;
            dataGrid_Variables.AllowUserToResizeColumns = false;
            dataGrid_Variables.AllowUserToResizeRows = false;
            dataGrid_Variables.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dataGrid_Variables.AutoGenerateColumns = false;
            dataGrid_Variables.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
            dataGrid_Variables.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGrid_Variables.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { fieldNameDataGridViewTextBoxColumn, fieldTypeDataGridViewTextBoxColumn, fieldValueDataGridViewTextBoxColumn, isFixedDataDataGridViewCheckBoxColumn, InputDataType, ReverseInput });
            dataGrid_Variables.DataSource = encodeVariableBindingSource;
            dataGrid_Variables.Location = new System.Drawing.Point(194, 22);
            dataGrid_Variables.Name = "dataGrid_Variables";
            dataGrid_Variables.RowHeadersVisible = false;
            dataGrid_Variables.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            dataGrid_Variables.Size = new System.Drawing.Size(527, 177);
            dataGrid_Variables.TabIndex = 4;
            // 
            // fieldNameDataGridViewTextBoxColumn
            // 
            fieldNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            fieldNameDataGridViewTextBoxColumn.DataPropertyName = "FieldName";
            fieldNameDataGridViewTextBoxColumn.HeaderText = "Name";
            fieldNameDataGridViewTextBoxColumn.Name = "fieldNameDataGridViewTextBoxColumn";
            fieldNameDataGridViewTextBoxColumn.ReadOnly = true;
            fieldNameDataGridViewTextBoxColumn.Width = 64;
            // 
            // fieldTypeDataGridViewTextBoxColumn
            // 
            fieldTypeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            fieldTypeDataGridViewTextBoxColumn.DataPropertyName = "FieldType";
            fieldTypeDataGridViewTextBoxColumn.HeaderText = "Typ";
            fieldTypeDataGridViewTextBoxColumn.Name = "fieldTypeDataGridViewTextBoxColumn";
            fieldTypeDataGridViewTextBoxColumn.ReadOnly = true;
            fieldTypeDataGridViewTextBoxColumn.Width = 51;
            // 
            // fieldValueDataGridViewTextBoxColumn
            // 
            fieldValueDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            fieldValueDataGridViewTextBoxColumn.DataPropertyName = "FieldValue";
            fieldValueDataGridViewTextBoxColumn.DropDownHeight = 106;
            fieldValueDataGridViewTextBoxColumn.DropDownWidth = 121;
            fieldValueDataGridViewTextBoxColumn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            fieldValueDataGridViewTextBoxColumn.HeaderText = "Wert";
            fieldValueDataGridViewTextBoxColumn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            fieldValueDataGridViewTextBoxColumn.IntegralHeight = false;
            fieldValueDataGridViewTextBoxColumn.ItemHeight = 18;
            fieldValueDataGridViewTextBoxColumn.Name = "fieldValueDataGridViewTextBoxColumn";
            fieldValueDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            fieldValueDataGridViewTextBoxColumn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            // 
            // isFixedDataDataGridViewCheckBoxColumn
            // 
            isFixedDataDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            isFixedDataDataGridViewCheckBoxColumn.DataPropertyName = "IsFixedData";
            isFixedDataDataGridViewCheckBoxColumn.HeaderText = "Fixwert";
            isFixedDataDataGridViewCheckBoxColumn.Name = "isFixedDataDataGridViewCheckBoxColumn";
            isFixedDataDataGridViewCheckBoxColumn.Width = 50;
            // 
            // InputDataType
            // 
            InputDataType.DataPropertyName = "InputDataType";
            InputDataType.DropDownHeight = 106;
            InputDataType.DropDownWidth = 121;
            InputDataType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            InputDataType.HeaderText = "Eingabe Datentyp";
            InputDataType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            InputDataType.IntegralHeight = false;
            InputDataType.ItemHeight = 18;
            InputDataType.Name = "InputDataType";
            InputDataType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            // 
            // ReverseInput
            // 
            ReverseInput.DataPropertyName = "ReverseInput";
            ReverseInput.HeaderText = "Eingabe Spiegeln";
            ReverseInput.Name = "ReverseInput";
            // 
            // encodeVariableBindingSource
            // 
            encodeVariableBindingSource.DataSource = typeof(solreVex.Shared.Models.EncodeVariable);
            // 
            // cl_Commissions
            // 
            cl_Commissions.CheckOnClick = true;
            cl_Commissions.FormattingEnabled = true;
            cl_Commissions.Location = new System.Drawing.Point(6, 22);
            cl_Commissions.Name = "cl_Commissions";
            cl_Commissions.ScrollAlwaysVisible = true;
            cl_Commissions.Size = new System.Drawing.Size(182, 148);
            cl_Commissions.TabIndex = 3;
            // 
            // btn_AddCommission
            // 
            btn_AddCommission.Location = new System.Drawing.Point(6, 176);
            btn_AddCommission.Name = "btn_AddCommission";
            btn_AddCommission.Size = new System.Drawing.Size(118, 23);
            btn_AddCommission.TabIndex = 1;
            btn_AddCommission.Text = "Hinzufügen";
            btn_AddCommission.UseVisualStyleBackColor = true;
            btn_AddCommission.Click += btn_AddCommission_Click;
            // 
            // tbDescription
            // 
            tbDescription.Location = new System.Drawing.Point(10, 109);
            tbDescription.Multiline = true;
            tbDescription.Name = "tbDescription";
            tbDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            tbDescription.Size = new System.Drawing.Size(458, 56);
            tbDescription.TabIndex = 15;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(10, 91);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(105, 15);
            label5.TabIndex = 16;
            label5.Text = "Kurzbeschreibung:";
            // 
            // gb_Thumbnail
            // 
            gb_Thumbnail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            gb_Thumbnail.Controls.Add(picture_Layout);
            gb_Thumbnail.Location = new System.Drawing.Point(475, 7);
            gb_Thumbnail.Name = "gb_Thumbnail";
            gb_Thumbnail.Size = new System.Drawing.Size(263, 180);
            gb_Thumbnail.TabIndex = 17;
            gb_Thumbnail.TabStop = false;
            gb_Thumbnail.Text = "Vorschau";
            // 
            // picture_Layout
            // 
            picture_Layout.Image = Properties.Resources.BlancoCard;
            picture_Layout.Location = new System.Drawing.Point(6, 17);
            picture_Layout.Name = "picture_Layout";
            picture_Layout.Size = new System.Drawing.Size(250, 157);
            picture_Layout.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            picture_Layout.TabIndex = 0;
            picture_Layout.TabStop = false;
            // 
            // cb_Category
            // 
            cb_Category.FormattingEnabled = true;
            cb_Category.Location = new System.Drawing.Point(242, 24);
            cb_Category.Name = "cb_Category";
            cb_Category.Size = new System.Drawing.Size(226, 23);
            cb_Category.TabIndex = 18;
            // 
            // LayoutForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(750, 446);
            Controls.Add(cb_Category);
            Controls.Add(gb_Thumbnail);
            Controls.Add(label5);
            Controls.Add(tbDescription);
            Controls.Add(grp_Encoding);
            Controls.Add(btnImport);
            Controls.Add(btnExport);
            Controls.Add(label3);
            Controls.Add(btnOpenDesigner);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(tbName);
            Controls.Add(cbEntity);
            Controls.Add(btnOk);
            Controls.Add(btAbort);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = Properties.Resources.Icon;
            Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Drucklayout bearbeiten";
            FormClosing += LayoutForm_FormClosing;
            Load += OnFormLoad;
            grp_Encoding.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGrid_Variables).EndInit();
            ((System.ComponentModel.ISupportInitialize)encodeVariableBindingSource).EndInit();
            gb_Thumbnail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)picture_Layout).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Button btAbort = null!;
        private System.Windows.Forms.Button btnOk = null!;
        private System.Windows.Forms.ComboBox cbEntity = null!;
        private System.Windows.Forms.TextBox tbName = null!;
        private System.Windows.Forms.Label label1 = null!;
        private System.Windows.Forms.Label label2 = null!;
        private System.Windows.Forms.Button btnOpenDesigner = null!;
        private System.Windows.Forms.Label label3 = null!;
        private System.Windows.Forms.Button btnExport = null!;
        private System.Windows.Forms.Button btnImport = null!;
        private System.Windows.Forms.GroupBox grp_Encoding = null!;
        private System.Windows.Forms.TextBox tbDescription = null!;
        private System.Windows.Forms.Label label5 = null!;
        private System.Windows.Forms.Button btn_AddCommission = null!;
        private System.Windows.Forms.GroupBox gb_Thumbnail = null!;
        private System.Windows.Forms.PictureBox picture_Layout = null!;
        private System.Windows.Forms.ComboBox cb_Category = null!;
        private System.Windows.Forms.CheckedListBox cl_Commissions = null!;
        private System.Windows.Forms.DataGridView dataGrid_Variables = null!;
        private System.Windows.Forms.BindingSource encodeVariableBindingSource = null!;
        private System.Windows.Forms.DataGridViewTextBoxColumn fieldNameDataGridViewTextBoxColumn = null!;
        private System.Windows.Forms.DataGridViewTextBoxColumn fieldTypeDataGridViewTextBoxColumn = null!;
        private FastReport.DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn fieldValueDataGridViewTextBoxColumn = null!;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isFixedDataDataGridViewCheckBoxColumn = null!;
        private FastReport.DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn InputDataType = null!;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ReverseInput = null!;
    }
}
