namespace solreVex.Gui.WinForms.Controls;

partial class DataSourceTreeView
{
    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    ///  Clean up any resources being used.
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
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSourceTreeView));
        treeView = new System.Windows.Forms.TreeView();
        contextMenu = new System.Windows.Forms.ContextMenuStrip(components);
        menu_NewConnection = new System.Windows.Forms.ToolStripMenuItem();
        menu_EditConnection = new System.Windows.Forms.ToolStripMenuItem();
        menu_DeleteConnection = new System.Windows.Forms.ToolStripMenuItem();
        toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        menu_NewDataSource = new System.Windows.Forms.ToolStripMenuItem();
        menu_PreviewData = new System.Windows.Forms.ToolStripMenuItem();
        menu_EditDataSource = new System.Windows.Forms.ToolStripMenuItem();
        menu_DeleteDataSource = new System.Windows.Forms.ToolStripMenuItem();
        treeNodeImageList = new System.Windows.Forms.ImageList(components);
        toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
        toolStrip = new System.Windows.Forms.ToolStrip();
        button_NewConnection = new System.Windows.Forms.ToolStripButton();
        button_EditConnection = new System.Windows.Forms.ToolStripButton();
        button_DeleteConnection = new System.Windows.Forms.ToolStripButton();
        toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        button_NewDataSource = new System.Windows.Forms.ToolStripButton();
        button_ViewData = new System.Windows.Forms.ToolStripButton();
        button_EditDataSource = new System.Windows.Forms.ToolStripButton();
        button_DeleteDataSource = new System.Windows.Forms.ToolStripButton();
        contextMenu.SuspendLayout();
        toolStripContainer1.ContentPanel.SuspendLayout();
        toolStripContainer1.TopToolStripPanel.SuspendLayout();
        toolStripContainer1.SuspendLayout();
        toolStrip.SuspendLayout();
        SuspendLayout();
        // 
        // treeView
        // 
        treeView.ContextMenuStrip = contextMenu;
        treeView.Dock = System.Windows.Forms.DockStyle.Fill;
        treeView.ImageIndex = 0;
        treeView.ImageList = treeNodeImageList;
        treeView.Location = new System.Drawing.Point(0, 0);
        treeView.Name = "treeView";
        treeView.SelectedImageIndex = 0;
        treeView.Size = new System.Drawing.Size(429, 410);
        treeView.TabIndex = 0;
        treeView.AfterSelect += tvLayouts_AfterSelect;
        treeView.MouseDoubleClick += treeView_MouseDoubleClick;
        treeView.MouseDown += treeView_MouseDown;
        // 
        // contextMenu
        // 
        contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menu_NewConnection, menu_EditConnection, menu_DeleteConnection, toolStripSeparator1, menu_NewDataSource, menu_PreviewData, menu_EditDataSource, menu_DeleteDataSource });
        contextMenu.Name = "contextMenuStrip1";
        contextMenu.Size = new System.Drawing.Size(197, 164);
        // 
        // menu_NewConnection
        // 
        menu_NewConnection.Image = solreVex.Gui.WinForms.Properties.Resources.AddDatabase;
        menu_NewConnection.Name = "menu_NewConnection";
        menu_NewConnection.Size = new System.Drawing.Size(196, 22);
        menu_NewConnection.Text = "Neue Verbindung";
        menu_NewConnection.Click += NewConnectionClick;
        // 
        // menu_EditConnection
        // 
        menu_EditConnection.Enabled = false;
        menu_EditConnection.Image = solreVex.Gui.WinForms.Properties.Resources.Edit;
        menu_EditConnection.Name = "menu_EditConnection";
        menu_EditConnection.Size = new System.Drawing.Size(196, 22);
        menu_EditConnection.Text = "Verbindung bearbeiten";
        menu_EditConnection.Click += EditConnectionClick;
        // 
        // menu_DeleteConnection
        // 
        menu_DeleteConnection.Enabled = false;
        menu_DeleteConnection.Image = solreVex.Gui.WinForms.Properties.Resources.Trash;
        menu_DeleteConnection.Name = "menu_DeleteConnection";
        menu_DeleteConnection.Size = new System.Drawing.Size(196, 22);
        menu_DeleteConnection.Text = "Verbindung löschen";
        menu_DeleteConnection.Click += DeleteConnectionClick;
        // 
        // toolStripSeparator1
        // 
        toolStripSeparator1.Name = "toolStripSeparator1";
        toolStripSeparator1.Size = new System.Drawing.Size(193, 6);
        // 
        // menu_NewDataSource
        // 
        menu_NewDataSource.Enabled = false;
        menu_NewDataSource.Image = solreVex.Gui.WinForms.Properties.Resources.AddNestedTable;
        menu_NewDataSource.Name = "menu_NewDataSource";
        menu_NewDataSource.Size = new System.Drawing.Size(196, 22);
        menu_NewDataSource.Text = "Neue Datenquelle";
        menu_NewDataSource.Click += NewDataSourceClick;
        // 
        // menu_PreviewData
        // 
        menu_PreviewData.Enabled = false;
        menu_PreviewData.Image = solreVex.Gui.WinForms.Properties.Resources.ShowDataPreview;
        menu_PreviewData.Name = "menu_PreviewData";
        menu_PreviewData.Size = new System.Drawing.Size(196, 22);
        menu_PreviewData.Text = "Datenvorschau";
        menu_PreviewData.Click += menu_ViewData_Click;
        // 
        // menu_EditDataSource
        // 
        menu_EditDataSource.Enabled = false;
        menu_EditDataSource.Image = solreVex.Gui.WinForms.Properties.Resources.Edit;
        menu_EditDataSource.Name = "menu_EditDataSource";
        menu_EditDataSource.Size = new System.Drawing.Size(196, 22);
        menu_EditDataSource.Text = "Datenquelle bearbeiten";
        menu_EditDataSource.Click += EditDataSourceClick;
        // 
        // menu_DeleteDataSource
        // 
        menu_DeleteDataSource.Enabled = false;
        menu_DeleteDataSource.Image = solreVex.Gui.WinForms.Properties.Resources.Trash;
        menu_DeleteDataSource.Name = "menu_DeleteDataSource";
        menu_DeleteDataSource.Size = new System.Drawing.Size(196, 22);
        menu_DeleteDataSource.Text = "Datenquelle löschen";
        menu_DeleteDataSource.Click += DeleteDataSourceClick;
        // 
        // treeNodeImageList
        // 
        treeNodeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
        treeNodeImageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("treeNodeImageList.ImageStream");
        treeNodeImageList.TransparentColor = System.Drawing.Color.Transparent;
        treeNodeImageList.Images.SetKeyName(0, "Database.png");
        treeNodeImageList.Images.SetKeyName(1, "Table.png");
        treeNodeImageList.Images.SetKeyName(2, "TableFiltered.png");
        // 
        // toolStripContainer1
        // 
        // 
        // toolStripContainer1.ContentPanel
        // 
        toolStripContainer1.ContentPanel.Controls.Add(treeView);
        toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(429, 410);
        toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
        toolStripContainer1.Location = new System.Drawing.Point(0, 0);
        toolStripContainer1.Name = "toolStripContainer1";
        toolStripContainer1.Size = new System.Drawing.Size(429, 435);
        toolStripContainer1.TabIndex = 1;
        toolStripContainer1.Text = "toolStripContainer1";
        // 
        // toolStripContainer1.TopToolStripPanel
        // 
        toolStripContainer1.TopToolStripPanel.Controls.Add(toolStrip);
        toolStripContainer1.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
        // 
        // toolStrip
        // 
        toolStrip.BackColor = System.Drawing.Color.Transparent;
        toolStrip.Dock = System.Windows.Forms.DockStyle.None;
        toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { button_NewConnection, button_EditConnection, button_DeleteConnection, toolStripSeparator2, button_NewDataSource, button_ViewData, button_EditDataSource, button_DeleteDataSource });
        toolStrip.Location = new System.Drawing.Point(3, 0);
        toolStrip.Name = "toolStrip";
        toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
        toolStrip.Size = new System.Drawing.Size(170, 25);
        toolStrip.TabIndex = 1;
        // 
        // button_NewConnection
        // 
        button_NewConnection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        button_NewConnection.Image = solreVex.Gui.WinForms.Properties.Resources.AddDatabase;
        button_NewConnection.ImageTransparentColor = System.Drawing.Color.Magenta;
        button_NewConnection.Name = "button_NewConnection";
        button_NewConnection.Size = new System.Drawing.Size(23, 22);
        button_NewConnection.Text = "Neue Verbindung";
        button_NewConnection.Click += NewConnectionClick;
        // 
        // button_EditConnection
        // 
        button_EditConnection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        button_EditConnection.Enabled = false;
        button_EditConnection.Image = solreVex.Gui.WinForms.Properties.Resources.Edit;
        button_EditConnection.ImageTransparentColor = System.Drawing.Color.Magenta;
        button_EditConnection.Name = "button_EditConnection";
        button_EditConnection.Size = new System.Drawing.Size(23, 22);
        button_EditConnection.Text = "Verbindung bearbeiten";
        button_EditConnection.Click += EditConnectionClick;
        // 
        // button_DeleteConnection
        // 
        button_DeleteConnection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        button_DeleteConnection.Enabled = false;
        button_DeleteConnection.Image = solreVex.Gui.WinForms.Properties.Resources.Trash;
        button_DeleteConnection.ImageTransparentColor = System.Drawing.Color.Magenta;
        button_DeleteConnection.Name = "button_DeleteConnection";
        button_DeleteConnection.Size = new System.Drawing.Size(23, 22);
        button_DeleteConnection.Text = "Verbindung löschen";
        button_DeleteConnection.Click += DeleteConnectionClick;
        // 
        // toolStripSeparator2
        // 
        toolStripSeparator2.Name = "toolStripSeparator2";
        toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
        // 
        // button_NewDataSource
        // 
        button_NewDataSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        button_NewDataSource.Enabled = false;
        button_NewDataSource.Image = solreVex.Gui.WinForms.Properties.Resources.AddNestedTable;
        button_NewDataSource.ImageTransparentColor = System.Drawing.Color.Magenta;
        button_NewDataSource.Name = "button_NewDataSource";
        button_NewDataSource.Size = new System.Drawing.Size(23, 22);
        button_NewDataSource.Text = "Neue Datenquelle";
        button_NewDataSource.Click += NewDataSourceClick;
        // 
        // button_ViewData
        // 
        button_ViewData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        button_ViewData.Enabled = false;
        button_ViewData.Image = solreVex.Gui.WinForms.Properties.Resources.ShowDataPreview;
        button_ViewData.ImageTransparentColor = System.Drawing.Color.Magenta;
        button_ViewData.Name = "button_ViewData";
        button_ViewData.Size = new System.Drawing.Size(23, 22);
        button_ViewData.Text = "Datenvorschau";
        button_ViewData.Click += menu_ViewData_Click;
        // 
        // button_EditDataSource
        // 
        button_EditDataSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        button_EditDataSource.Enabled = false;
        button_EditDataSource.Image = solreVex.Gui.WinForms.Properties.Resources.Edit;
        button_EditDataSource.ImageTransparentColor = System.Drawing.Color.Magenta;
        button_EditDataSource.Name = "button_EditDataSource";
        button_EditDataSource.Size = new System.Drawing.Size(23, 22);
        button_EditDataSource.Text = "Datenquelle bearbeiten";
        button_EditDataSource.Click += EditDataSourceClick;
        // 
        // button_DeleteDataSource
        // 
        button_DeleteDataSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        button_DeleteDataSource.Enabled = false;
        button_DeleteDataSource.Image = solreVex.Gui.WinForms.Properties.Resources.DeleteTable;
        button_DeleteDataSource.ImageTransparentColor = System.Drawing.Color.Magenta;
        button_DeleteDataSource.Name = "button_DeleteDataSource";
        button_DeleteDataSource.Size = new System.Drawing.Size(23, 22);
        button_DeleteDataSource.Text = "Datenquelle löschen";
        button_DeleteDataSource.Click += DeleteDataSourceClick;
        // 
        // DataSourceTreeView
        // 
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(toolStripContainer1);
        Name = "DataSourceTreeView";
        Size = new System.Drawing.Size(429, 435);
        contextMenu.ResumeLayout(false);
        toolStripContainer1.ContentPanel.ResumeLayout(false);
        toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
        toolStripContainer1.TopToolStripPanel.PerformLayout();
        toolStripContainer1.ResumeLayout(false);
        toolStripContainer1.PerformLayout();
        toolStrip.ResumeLayout(false);
        toolStrip.PerformLayout();
        ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.TreeView treeView;
    private System.Windows.Forms.ToolStripContainer toolStripContainer1;
    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.ToolStripButton button_NewConnection;
    private System.Windows.Forms.ToolStripButton button_EditConnection;
    private System.Windows.Forms.ToolStripButton button_DeleteConnection;
    private System.Windows.Forms.ContextMenuStrip contextMenu;
    private System.Windows.Forms.ToolStripMenuItem menu_NewConnection;
    private System.Windows.Forms.ToolStripMenuItem menu_EditConnection;
    private System.Windows.Forms.ToolStripMenuItem menu_DeleteConnection;
    private System.Windows.Forms.ImageList treeNodeImageList;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem menu_NewDataSource;
    private System.Windows.Forms.ToolStripMenuItem menu_EditDataSource;
    private System.Windows.Forms.ToolStripMenuItem menu_DeleteDataSource;
    private System.Windows.Forms.ToolStripButton button_NewDataSource;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton button_EditDataSource;
    private System.Windows.Forms.ToolStripButton button_DeleteDataSource;
    private System.Windows.Forms.ToolStripButton button_ViewData;
    private System.Windows.Forms.ToolStripMenuItem menu_PreviewData;
}
