namespace solreVex.Gui.WinForms.Controls
{
	partial class LayoutTreeView
	{
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutTreeView));
			treeView = new System.Windows.Forms.TreeView();
			ctxMenuLayout = new System.Windows.Forms.ContextMenuStrip(components);
			miNewLayout = new System.Windows.Forms.ToolStripMenuItem();
			menu_Duplicate = new System.Windows.Forms.ToolStripMenuItem();
			menu_Edit = new System.Windows.Forms.ToolStripMenuItem();
			menu_Delete = new System.Windows.Forms.ToolStripMenuItem();
			treeNodeImageList = new System.Windows.Forms.ImageList(components);
			toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			toolStrip_Layouts = new System.Windows.Forms.ToolStrip();
			button_New = new System.Windows.Forms.ToolStripButton();
			button_Duplicate = new System.Windows.Forms.ToolStripButton();
			button_Edit = new System.Windows.Forms.ToolStripButton();
			button_Delete = new System.Windows.Forms.ToolStripButton();
			toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			tbSearchLayouts = new System.Windows.Forms.ToolStripTextBox();
			btn_ClearSearch = new System.Windows.Forms.ToolStripButton();
			ctxMenuLayout.SuspendLayout();
			toolStripContainer1.ContentPanel.SuspendLayout();
			toolStripContainer1.TopToolStripPanel.SuspendLayout();
			toolStripContainer1.SuspendLayout();
			toolStrip_Layouts.SuspendLayout();
			SuspendLayout();
			// 
			// treeView
			// 
			treeView.AllowDrop = true;
			treeView.ContextMenuStrip = ctxMenuLayout;
			treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			treeView.ImageIndex = 0;
			treeView.ImageList = treeNodeImageList;
			treeView.Location = new System.Drawing.Point(0, 0);
			treeView.Name = "treeView";
			treeView.SelectedImageIndex = 0;
			treeView.Size = new System.Drawing.Size(429, 410);
			treeView.TabIndex = 0;
			treeView.ItemDrag += treeView_ItemDrag;
			treeView.AfterSelect += tvLayouts_AfterSelect;
			treeView.DragDrop += treeView_DragDrop;
			treeView.DragEnter += treeView_DragEnter;
			treeView.MouseDown += treeView_MouseDown;
			// 
			// ctxMenuLayout
			// 
			ctxMenuLayout.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { miNewLayout, menu_Duplicate, menu_Edit, menu_Delete });
			ctxMenuLayout.Name = "contextMenuStrip1";
			ctxMenuLayout.Size = new System.Drawing.Size(172, 92);
			// 
			// miNewLayout
			// 
			miNewLayout.Image = solreVex.Gui.WinForms.Properties.Resources.AddTextFile;
			miNewLayout.Name = "miNewLayout";
			miNewLayout.Size = new System.Drawing.Size(171, 22);
			miNewLayout.Text = "Layout erstellen";
			miNewLayout.Click += NewClick;
			// 
			// menu_Duplicate
			// 
			menu_Duplicate.Enabled = false;
			menu_Duplicate.Image = solreVex.Gui.WinForms.Properties.Resources.Copy;
			menu_Duplicate.Name = "menu_Duplicate";
			menu_Duplicate.Size = new System.Drawing.Size(171, 22);
			menu_Duplicate.Text = "Layout duplizieren";
			menu_Duplicate.Click += DuplicateClick;
			// 
			// menu_Edit
			// 
			menu_Edit.Enabled = false;
			menu_Edit.Image = solreVex.Gui.WinForms.Properties.Resources.Edit;
			menu_Edit.Name = "menu_Edit";
			menu_Edit.Size = new System.Drawing.Size(171, 22);
			menu_Edit.Text = "Layout bearbeiten";
			menu_Edit.Click += EditClick;
			// 
			// menu_Delete
			// 
			menu_Delete.Enabled = false;
			menu_Delete.Image = solreVex.Gui.WinForms.Properties.Resources.Trash;
			menu_Delete.Name = "menu_Delete";
			menu_Delete.Size = new System.Drawing.Size(171, 22);
			menu_Delete.Text = "Layout löschen";
			menu_Delete.Click += DeleteClick;
			// 
			// treeNodeImageList
			// 
			treeNodeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			treeNodeImageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("treeNodeImageList.ImageStream");
			treeNodeImageList.TransparentColor = System.Drawing.Color.Transparent;
			treeNodeImageList.Images.SetKeyName(0, "FolderClosed.png");
			treeNodeImageList.Images.SetKeyName(1, "IdBadge.png");
			treeNodeImageList.Images.SetKeyName(2, "IdBadgeRfid.png");
			// 
			// toolStripContainer1
			// 
			toolStripContainer1.ContentPanel.Controls.Add(treeView);
			toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(429, 410);
			toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			toolStripContainer1.Name = "toolStripContainer1";
			toolStripContainer1.Size = new System.Drawing.Size(429, 435);
			toolStripContainer1.TabIndex = 1;
			toolStripContainer1.Text = "toolStripContainer1";
			toolStripContainer1.TopToolStripPanel.Controls.Add(toolStrip_Layouts);
			toolStripContainer1.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// toolStrip_Layouts
			// 
			toolStrip_Layouts.BackColor = System.Drawing.Color.Transparent;
			toolStrip_Layouts.Dock = System.Windows.Forms.DockStyle.None;
			toolStrip_Layouts.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			toolStrip_Layouts.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { button_New, button_Duplicate, button_Edit, button_Delete, toolStripSeparator5, toolStripLabel1, tbSearchLayouts, btn_ClearSearch });
			toolStrip_Layouts.Location = new System.Drawing.Point(3, 0);
			toolStrip_Layouts.Name = "toolStrip_Layouts";
			toolStrip_Layouts.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			toolStrip_Layouts.Size = new System.Drawing.Size(318, 25);
			toolStrip_Layouts.TabIndex = 1;
			// 
			// button_New
			// 
			button_New.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			button_New.Image = solreVex.Gui.WinForms.Properties.Resources.AddTextFile;
			button_New.ImageTransparentColor = System.Drawing.Color.Magenta;
			button_New.Name = "button_New";
			button_New.Size = new System.Drawing.Size(23, 22);
			button_New.Text = "Neues Layout";
			button_New.ToolTipText = "Layout erstellen";
			button_New.Click += NewClick;
			// 
			// button_Duplicate
			// 
			button_Duplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			button_Duplicate.Enabled = false;
			button_Duplicate.Image = solreVex.Gui.WinForms.Properties.Resources.Copy;
			button_Duplicate.ImageTransparentColor = System.Drawing.Color.Magenta;
			button_Duplicate.Name = "button_Duplicate";
			button_Duplicate.Size = new System.Drawing.Size(23, 22);
			button_Duplicate.Text = "Layout duplizieren";
			button_Duplicate.Click += DuplicateClick;
			// 
			// button_Edit
			// 
			button_Edit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			button_Edit.Enabled = false;
			button_Edit.Image = solreVex.Gui.WinForms.Properties.Resources.Edit;
			button_Edit.ImageTransparentColor = System.Drawing.Color.Magenta;
			button_Edit.Name = "button_Edit";
			button_Edit.Size = new System.Drawing.Size(23, 22);
			button_Edit.Text = "Layout bearbeiten";
			button_Edit.Click += EditClick;
			// 
			// button_Delete
			// 
			button_Delete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			button_Delete.Enabled = false;
			button_Delete.Image = solreVex.Gui.WinForms.Properties.Resources.Trash;
			button_Delete.ImageTransparentColor = System.Drawing.Color.Magenta;
			button_Delete.Name = "button_Delete";
			button_Delete.Size = new System.Drawing.Size(23, 22);
			button_Delete.Text = "Layout löschen";
			button_Delete.Click += DeleteClick;
			// 
			// toolStripSeparator5
			// 
			toolStripSeparator5.Name = "toolStripSeparator5";
			toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripLabel1
			// 
			toolStripLabel1.Name = "toolStripLabel1";
			toolStripLabel1.Size = new System.Drawing.Size(42, 22);
			toolStripLabel1.Text = "Suche:";
			// 
			// tbSearchLayouts
			// 
			tbSearchLayouts.Name = "tbSearchLayouts";
			tbSearchLayouts.Size = new System.Drawing.Size(150, 25);
			tbSearchLayouts.TextChanged += tbSearchLayouts_TextChanged;
			// 
			// btn_ClearSearch
			// 
			btn_ClearSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btn_ClearSearch.Enabled = false;
			btn_ClearSearch.Image = solreVex.Gui.WinForms.Properties.Resources.StatusOffline;
			btn_ClearSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
			btn_ClearSearch.Name = "btn_ClearSearch";
			btn_ClearSearch.Size = new System.Drawing.Size(23, 22);
			btn_ClearSearch.Text = "toolStripButton1";
			btn_ClearSearch.Click += btn_ClearSearch_Click;
			// 
			// LayoutTreeView
			// 
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			Controls.Add(toolStripContainer1);
			Name = "LayoutTreeView";
			Size = new System.Drawing.Size(429, 435);
			ctxMenuLayout.ResumeLayout(false);
			toolStripContainer1.ContentPanel.ResumeLayout(false);
			toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			toolStripContainer1.TopToolStripPanel.PerformLayout();
			toolStripContainer1.ResumeLayout(false);
			toolStripContainer1.PerformLayout();
			toolStrip_Layouts.ResumeLayout(false);
			toolStrip_Layouts.PerformLayout();
			ResumeLayout(false);
		}

		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.ToolStrip toolStrip_Layouts;
		private System.Windows.Forms.ToolStripButton button_New;
		private System.Windows.Forms.ToolStripButton button_Edit;
		private System.Windows.Forms.ToolStripButton button_Delete;
		private System.Windows.Forms.ContextMenuStrip ctxMenuLayout;
		private System.Windows.Forms.ToolStripMenuItem miNewLayout;
		private System.Windows.Forms.ToolStripMenuItem menu_Duplicate;
		private System.Windows.Forms.ToolStripMenuItem menu_Edit;
		private System.Windows.Forms.ToolStripMenuItem menu_Delete;
		private System.Windows.Forms.ImageList treeNodeImageList;
		private System.Windows.Forms.ToolStripButton button_Duplicate;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripTextBox tbSearchLayouts;
		private System.Windows.Forms.ToolStripButton btn_ClearSearch;
	}
}
