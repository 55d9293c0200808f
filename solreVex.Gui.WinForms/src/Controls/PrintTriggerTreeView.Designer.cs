using solreVex.Shared.Entities;

namespace solreVex.Gui.WinForms.Controls;

partial class PrintTriggerTreeView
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
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintTriggerTreeView));
        contextMenu = new ContextMenuStrip(components);
        menu_New = new ToolStripMenuItem();
        menu_Edit = new ToolStripMenuItem();
        menu_Delete = new ToolStripMenuItem();
        treeNodeImageList = new ImageList(components);
        toolStripContainer1 = new ToolStripContainer();
        dataGridView1 = new DataGridView();
        colName = new DataGridViewTextBoxColumn();
        colActive = new DataGridViewCheckBoxColumn();
        colHostname = new DataGridViewTextBoxColumn();
        colPrinter = new DataGridViewTextBoxColumn();
        colPollingIntervall = new DataGridViewTextBoxColumn();
        colLastExec = new DataGridViewTextBoxColumn();
        bindingSource = new BindingSource(components);
        toolStrip = new ToolStrip();
        button_New = new ToolStripButton();
        button_Edit = new ToolStripButton();
        button_Delete = new ToolStripButton();
        contextMenu.SuspendLayout();
        toolStripContainer1.ContentPanel.SuspendLayout();
        toolStripContainer1.TopToolStripPanel.SuspendLayout();
        toolStripContainer1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)bindingSource).BeginInit();
        toolStrip.SuspendLayout();
        SuspendLayout();
        // 
        // contextMenu
        // 
        contextMenu.Items.AddRange(new ToolStripItem[] { menu_New, menu_Edit, menu_Delete });
        contextMenu.Name = "contextMenuStrip1";
        contextMenu.Size = new Size(176, 70);
        // 
        // menu_New
        // 
        menu_New.Image = Properties.Resources.New;
        menu_New.Name = "menu_New";
        menu_New.Size = new Size(175, 22);
        menu_New.Text = "Neuer Drucktrigger";
        menu_New.Click += NewClick;
        // 
        // menu_Edit
        // 
        menu_Edit.Enabled = false;
        menu_Edit.Image = Properties.Resources.Edit;
        menu_Edit.Name = "menu_Edit";
        menu_Edit.Size = new Size(175, 22);
        menu_Edit.Text = "Trigger bearbeiten";
        menu_Edit.Click += EditClick;
        // 
        // menu_Delete
        // 
        menu_Delete.Enabled = false;
        menu_Delete.Image = Properties.Resources.Trash;
        menu_Delete.Name = "menu_Delete";
        menu_Delete.Size = new Size(175, 22);
        menu_Delete.Text = "Trigger löschen";
        menu_Delete.Click += DeleteClick;
        // 
        // treeNodeImageList
        // 
        treeNodeImageList.ColorDepth = ColorDepth.Depth32Bit;
        treeNodeImageList.ImageStream = (ImageListStreamer)resources.GetObject("treeNodeImageList.ImageStream");
        treeNodeImageList.TransparentColor = Color.Transparent;
        treeNodeImageList.Images.SetKeyName(0, "Trigger.png");
        // 
        // toolStripContainer1
        // 
        // 
        // toolStripContainer1.ContentPanel
        // 
        toolStripContainer1.ContentPanel.Controls.Add(dataGridView1);
        toolStripContainer1.ContentPanel.Size = new Size(429, 410);
        toolStripContainer1.Dock = DockStyle.Fill;
        toolStripContainer1.Location = new Point(0, 0);
        toolStripContainer1.Name = "toolStripContainer1";
        toolStripContainer1.Size = new Size(429, 435);
        toolStripContainer1.TabIndex = 1;
        toolStripContainer1.Text = "toolStripContainer1";
        // 
        // toolStripContainer1.TopToolStripPanel
        // 
        toolStripContainer1.TopToolStripPanel.Controls.Add(toolStrip);
        toolStripContainer1.TopToolStripPanel.RenderMode = ToolStripRenderMode.System;
        // 
        // dataGridView1
        // 
        dataGridView1.AllowUserToAddRows = false;
        dataGridView1.AllowUserToDeleteRows = false;
        dataGridView1.AllowUserToResizeRows = false;
        dataGridView1.AutoGenerateColumns = false;
        dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dataGridView1.Columns.AddRange(new DataGridViewColumn[] { colName, colActive, colHostname, colPrinter, colPollingIntervall, colLastExec });
        dataGridView1.ContextMenuStrip = contextMenu;
        dataGridView1.DataSource = bindingSource;
        dataGridView1.Dock = DockStyle.Fill;
        dataGridView1.EditMode = DataGridViewEditMode.EditProgrammatically;
        dataGridView1.Location = new Point(0, 0);
        dataGridView1.MultiSelect = false;
        dataGridView1.Name = "dataGridView1";
        dataGridView1.ReadOnly = true;
        dataGridView1.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
        dataGridView1.RowHeadersVisible = false;
        dataGridView1.RowTemplate.Height = 21;
        dataGridView1.RowTemplate.ReadOnly = true;
        dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dataGridView1.Size = new Size(429, 410);
        dataGridView1.TabIndex = 0;
        dataGridView1.CellDoubleClick += dataGridView1_CellDoubleClick;
        dataGridView1.CellMouseDown += dataGridView1_CellMouseDown;
        dataGridView1.SelectionChanged += dataGridView1_SelectionChanged;
        // 
        // colName
        // 
        colName.DataPropertyName = "Name";
        colName.HeaderText = "Name";
        colName.Name = "colName";
        colName.ReadOnly = true;
        // 
        // colActive
        // 
        colActive.DataPropertyName = "Active";
        colActive.HeaderText = "Aktiv";
        colActive.Name = "colActive";
        colActive.ReadOnly = true;
        colActive.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
        // 
        // colHostname
        // 
        colHostname.DataPropertyName = "ServiceWorker";
        colHostname.HeaderText = "Hostname";
        colHostname.Name = "colHostname";
        colHostname.ReadOnly = true;
        colHostname.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
        // 
        // colPrinter
        // 
        colPrinter.DataPropertyName = "PrinterName";
        colPrinter.HeaderText = "Drucker";
        colPrinter.Name = "colPrinter";
        colPrinter.ReadOnly = true;
        colPrinter.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
        // 
        // colPollingIntervall
        // 
        colPollingIntervall.DataPropertyName = "PollingIntervall";
        colPollingIntervall.HeaderText = "Intervall";
        colPollingIntervall.Name = "colPollingIntervall";
        colPollingIntervall.ReadOnly = true;
        colPollingIntervall.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
        // 
        // colLastExec
        // 
        colLastExec.DataPropertyName = "LastExecution";
        colLastExec.HeaderText = "Letzte Ausführung";
        colLastExec.Name = "colLastExec";
        colLastExec.ReadOnly = true;
        colLastExec.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        // 
        // bindingSource
        // 
        bindingSource.DataSource = typeof(PrintTrigger);
        // 
        // toolStrip
        // 
        toolStrip.BackColor = Color.Transparent;
        toolStrip.Dock = DockStyle.None;
        toolStrip.GripStyle = ToolStripGripStyle.Hidden;
        toolStrip.Items.AddRange(new ToolStripItem[] { button_New, button_Edit, button_Delete });
        toolStrip.Location = new Point(3, 0);
        toolStrip.Name = "toolStrip";
        toolStrip.RenderMode = ToolStripRenderMode.System;
        toolStrip.Size = new Size(72, 25);
        toolStrip.TabIndex = 1;
        // 
        // button_New
        // 
        button_New.DisplayStyle = ToolStripItemDisplayStyle.Image;
        button_New.Image = Properties.Resources.New;
        button_New.ImageTransparentColor = Color.Magenta;
        button_New.Name = "button_New";
        button_New.Size = new Size(23, 22);
        button_New.Text = "Neues Layout";
        button_New.ToolTipText = "Neuer Drucktrigger";
        button_New.Click += NewClick;  
        // 
        // button_Edit
        // 
        button_Edit.DisplayStyle = ToolStripItemDisplayStyle.Image;
        button_Edit.Enabled = false;
        button_Edit.Image = Properties.Resources.Edit;
        button_Edit.ImageTransparentColor = Color.Magenta;
        button_Edit.Name = "button_Edit";
        button_Edit.Size = new Size(23, 22);
        button_Edit.Text = "Layout bearbeiten";
        button_Edit.ToolTipText = "Trigger bearbeiten";
        button_Edit.Click += EditClick;
        // 
        // button_Delete
        // 
        button_Delete.DisplayStyle = ToolStripItemDisplayStyle.Image;
        button_Delete.Enabled = false;
        button_Delete.Image = Properties.Resources.Trash;
        button_Delete.ImageTransparentColor = Color.Magenta;
        button_Delete.Name = "button_Delete";
        button_Delete.Size = new Size(23, 22);
        button_Delete.Text = "Layout löschen";
        button_Delete.ToolTipText = "Trigger löschen";
        button_Delete.Click += DeleteClick;
        // 
        // PrintTriggerTreeView
        // 
        AutoScaleMode = AutoScaleMode.Inherit;
        Controls.Add(toolStripContainer1);
        Name = "PrintTriggerTreeView";
        Size = new Size(429, 435);
        contextMenu.ResumeLayout(false);
        toolStripContainer1.ContentPanel.ResumeLayout(false);
        toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
        toolStripContainer1.TopToolStripPanel.PerformLayout();
        toolStripContainer1.ResumeLayout(false);
        toolStripContainer1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
        ((System.ComponentModel.ISupportInitialize)bindingSource).EndInit();
        toolStrip.ResumeLayout(false);
        toolStrip.PerformLayout();
        ResumeLayout(false);
    }

    #endregion

    private ToolStripContainer toolStripContainer1;
    private ToolStrip toolStrip;
    private ToolStripButton button_New;
    private ToolStripButton button_Edit;
    private ToolStripButton button_Delete;
    private ContextMenuStrip contextMenu;
    private ToolStripMenuItem menu_New;
    private ToolStripMenuItem menu_Edit;
    private ToolStripMenuItem menu_Delete;
    private ImageList treeNodeImageList;
    private DataGridView dataGridView1;
    private DataGridViewTextBoxColumn colName;
    private DataGridViewCheckBoxColumn colActive;
    private DataGridViewTextBoxColumn colHostname;
    private DataGridViewTextBoxColumn colPrinter;
    private DataGridViewTextBoxColumn colPollingIntervall;
    private DataGridViewTextBoxColumn colLastExec;
    private BindingSource bindingSource;
}
