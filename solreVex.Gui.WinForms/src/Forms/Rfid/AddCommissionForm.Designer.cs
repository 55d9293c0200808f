using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Quanedex.UniC10.Shared.DataStructures;

namespace solreVex.Gui.WinForms.Forms.Rfid;

internal partial class AddCommissionForm
{
  private IContainer components;
  private Button btn_Abort;
  private Button btn_Save;
  private Label label18;
  private ListBox lb_CommTransponders;
  private DataGridView grid_VarData;
  private Label label11;
  private TextBox tb_FileName;
  private Button btn_Load;
  private BindingSource varDataBindingSource;
  private Label label1;
  private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
  private DataGridViewTextBoxColumn typeDataGridViewTextBoxColumn;
  private DataGridViewTextBoxColumn maxValueDataGridViewTextBoxColumn;

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();

    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    components = new Container();
    btn_Abort = new Button();
    btn_Save = new Button();
    label18 = new Label();
    lb_CommTransponders = new ListBox();
    grid_VarData = new DataGridView();
    nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
    typeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
    maxValueDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
    varDataBindingSource = new BindingSource(components);
    label11 = new Label();
    tb_FileName = new TextBox();
    btn_Load = new Button();
    label1 = new Label();
    ((ISupportInitialize)grid_VarData).BeginInit();
    ((ISupportInitialize)varDataBindingSource).BeginInit();
    SuspendLayout();
    // 
    // btn_Abort
    // 
    btn_Abort.Location = new Point(325, 303);
    btn_Abort.Name = "btn_Abort";
    btn_Abort.Size = new Size(75, 23);
    btn_Abort.TabIndex = 1;
    btn_Abort.Text = "Abbrechen";
    btn_Abort.UseVisualStyleBackColor = true;
    btn_Abort.Click += btn_Abort_Click;
    // 
    // btn_Save
    // 
    btn_Save.Location = new Point(244, 303);
    btn_Save.Name = "btn_Save";
    btn_Save.Size = new Size(75, 23);
    btn_Save.TabIndex = 2;
    btn_Save.Text = "Speichern";
    btn_Save.UseVisualStyleBackColor = true;
    btn_Save.Click += btn_Save_Click;
    // 
    // label18
    // 
    label18.AutoSize = true;
    label18.Location = new Point(12, 53);
    label18.Name = "label18";
    label18.Size = new Size(108, 15);
    label18.TabIndex = 31;
    label18.Text = "Transponder Typen";
    // 
    // lb_CommTransponders
    // 
    lb_CommTransponders.FormattingEnabled = true;
    lb_CommTransponders.ItemHeight = 15;
    lb_CommTransponders.Location = new Point(12, 71);
    lb_CommTransponders.Name = "lb_CommTransponders";
    lb_CommTransponders.Size = new Size(187, 79);
    lb_CommTransponders.TabIndex = 30;
    // 
    // grid_VarData
    // 
    grid_VarData.AllowUserToAddRows = false;
    grid_VarData.AllowUserToDeleteRows = false;
    grid_VarData.AllowUserToResizeColumns = false;
    grid_VarData.AllowUserToResizeRows = false;
    grid_VarData.AutoGenerateColumns = false;
    grid_VarData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
    grid_VarData.Columns.AddRange(new DataGridViewColumn[] { nameDataGridViewTextBoxColumn, typeDataGridViewTextBoxColumn, maxValueDataGridViewTextBoxColumn });
    grid_VarData.DataSource = varDataBindingSource;
    grid_VarData.Location = new Point(12, 171);
    grid_VarData.MultiSelect = false;
    grid_VarData.Name = "grid_VarData";
    grid_VarData.ReadOnly = true;
    grid_VarData.RowHeadersVisible = false;
    grid_VarData.ShowEditingIcon = false;
    grid_VarData.Size = new Size(388, 126);
    grid_VarData.TabIndex = 27;
    // 
    // nameDataGridViewTextBoxColumn
    // 
    nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
    nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
    nameDataGridViewTextBoxColumn.HeaderText = "Name";
    nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
    nameDataGridViewTextBoxColumn.ReadOnly = true;
    // 
    // typeDataGridViewTextBoxColumn
    // 
    typeDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
    typeDataGridViewTextBoxColumn.DataPropertyName = "Type";
    typeDataGridViewTextBoxColumn.HeaderText = "Type";
    typeDataGridViewTextBoxColumn.Name = "typeDataGridViewTextBoxColumn";
    typeDataGridViewTextBoxColumn.ReadOnly = true;
    typeDataGridViewTextBoxColumn.Width = 57;
    // 
    // maxValueDataGridViewTextBoxColumn
    // 
    maxValueDataGridViewTextBoxColumn.DataPropertyName = "MaxValue";
    maxValueDataGridViewTextBoxColumn.HeaderText = "MaxValue";
    maxValueDataGridViewTextBoxColumn.Name = "maxValueDataGridViewTextBoxColumn";
    maxValueDataGridViewTextBoxColumn.ReadOnly = true;
    // 
    // varDataBindingSource
    // 
    varDataBindingSource.DataSource = typeof(VarData);
    // 
    // label11
    // 
    label11.AutoSize = true;
    label11.Location = new Point(12, 9);
    label11.Name = "label11";
    label11.Size = new Size(39, 15);
    label11.TabIndex = 29;
    label11.Text = "Name";
    // 
    // tb_FileName
    // 
    tb_FileName.Location = new Point(12, 27);
    tb_FileName.Name = "tb_FileName";
    tb_FileName.Size = new Size(358, 23);
    tb_FileName.TabIndex = 28;
    // 
    // btn_Load
    // 
    btn_Load.Image = Properties.Resources.FolderOpened;
    btn_Load.Location = new Point(376, 27);
    btn_Load.Name = "btn_Load";
    btn_Load.Size = new Size(24, 23);
    btn_Load.TabIndex = 26;
    btn_Load.UseVisualStyleBackColor = true;
    btn_Load.Click += btn_Load_Click;
    // 
    // label1
    // 
    label1.AutoSize = true;
    label1.Location = new Point(12, 153);
    label1.Name = "label1";
    label1.Size = new Size(55, 15);
    label1.TabIndex = 32;
    label1.Text = "Variabeln";
    // 
    // AddCommissionForm
    // 
    AutoScaleDimensions = new SizeF(7F, 15F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(414, 341);
    Controls.Add(label1);
    Controls.Add(label18);
    Controls.Add(lb_CommTransponders);
    Controls.Add(grid_VarData);
    Controls.Add(label11);
    Controls.Add(tb_FileName);
    Controls.Add(btn_Load);
    Controls.Add(btn_Save);
    Controls.Add(btn_Abort);
    FormBorderStyle = FormBorderStyle.FixedSingle;
    Icon = Properties.Resources.Icon;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "AddCommissionForm";
    StartPosition = FormStartPosition.CenterParent;
    Text = "Kodierschema hinzufügen";
    ((ISupportInitialize)grid_VarData).EndInit();
    ((ISupportInitialize)varDataBindingSource).EndInit();
    ResumeLayout(false);
    PerformLayout();
  }
}
