/*
 * Shows external functions as a flat list of tree nodes and lets the user create, edit and delete
 * them from a toolbar or a context menu. ReloadDataAsync reads id/name pairs from a newly built
 * system database context and rebuilds the nodes through CreateNode. The edit and delete actions
 * read the selected node's ModelName. After a successful dialog or deletion the tree is patched in
 * place instead of reloaded, so node text and ModelName must stay in step. Selection changes,
 * right-clicks included, go through UpdateTreeViewLayoutSelection, which enables or disables the
 * edit and delete commands.
 */
using solreVex.Data.System;
using solreVex.Gui.WinForms.Models;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared;
using solreVex.Shared.Entities;
using TreeView = System.Windows.Forms.TreeView;
using TreeViewEventArgs = System.Windows.Forms.TreeViewEventArgs;

namespace solreVex.Gui.WinForms.Controls
{
    /// <summary>
    /// Zeigt den Baum der externen Funktionen an
    /// </summary>
    internal class ExtFunctionTreeView : TreeViewControlBase
    {
        public ExtFunctionTreeView()
        {
            // Must run first, since the style calls below and all handlers use the controls it
            // creates.
            InitializeComponent();

            TreeViewUtils.ApplyStyle(treeView);
            ToolStripUtils.ApplyStyle(toolStrip);
        }

        private void NewClick(object sender, EventArgs e)
        {
            // The toolbar button and the context menu item share this handler, as wired in
            // InitializeComponent; edit and delete work the same way.
            FormUtils.SafeInvokeAsync(this, NewExtFunctionAsync, ControlCancellationSource.Token);
        }

        private void EditClick(object sender, EventArgs e)
        {
            FormUtils.SafeInvokeAsync(this, EditExtFunctionAsync, ControlCancellationSource.Token);
        }

        private void DeleteClick(object sender, EventArgs e)
        {
            FormUtils.SafeInvokeAsync(this, DeleteExtFunctionAsync, ControlCancellationSource.Token);
        }

        protected override async ValueTask ReloadDataAsync(CancellationToken ct)
        {
            AddInfoText("Lade ...", toolStripContainer1.ContentPanel);

            Dictionary<int, string> items;
            // The context is disposed once the list is read, before the tree is touched.
            await using (var ctx = SystemDbContextFactory.Build())
            {
                items = await ctx.GetExternalFunctionListAsync(ct);
            }

            // Dies verbessert die Performance bei der Anzeige
            treeView.BeginUpdate();
            // Clearing drops the old selection, so it is reset explicitly below.
            treeView.Nodes.Clear();

            // Nodes are added in the dictionary's enumeration order; nothing here sorts them.
            foreach (var pair in items)
            {
                var node = CreateNode(pair.Key, pair.Value);
                treeView.Nodes.Add(node);
            }

            treeView.ExpandAll();
            treeView.EndUpdate();

            // Passing null deselects and disables edit and delete until the user picks a node
            // again.
            UpdateTreeViewLayoutSelection(null);

            // An empty result replaces the loading text with a hint; otherwise the info text is
            // removed.
            if (items.Count > 0)
            {
                RemoveInfoText();
            }
            else
            {
                AddInfoText("Es sind keine externen Funktionen definiert", toolStripContainer1.ContentPanel);
            }
        }

        private static ModelTreeNode CreateNode(int id, string name)
        {
            // Text and ModelName both start as the name; EditExtFunctionAsync keeps them equal
            // after a rename.
            return new ModelTreeNode(name, ModelTreeNodeType.ExternalFunction)
            {
                ModelId = id,
                ModelName = name
            };
        }

        private void UpdateTreeViewLayoutSelection(TreeNode? selectedNode)
        {
            treeView.SelectedNode = selectedNode;

            var nodeDataLogger = selectedNode as ModelTreeNode;
            // A null node or a node of another type disables both commands.
            var itemsEnabled = nodeDataLogger != null && nodeDataLogger.ModelType == ModelTreeNodeType.ExternalFunction;

            button_Edit.Enabled = itemsEnabled;
            button_Delete.Enabled = itemsEnabled;

            menu_Delete.Enabled = itemsEnabled;
            menu_Edit.Enabled = itemsEnabled;
        }

        private void treeView_MouseDown(object sender, MouseEventArgs e)
        {
            if (sender is not TreeView tv)
                return;

            // Wenn der rechte Mausknopf gedrückt wird, wird kurz vor dem Anzeigen des ContextMenu der Knoten
            // unter dem Mauszeiger als selektiert gesetzt. Die danach abgeleiteten Ereignissen bekommen
            // so den korrekten Knoten im SelectedNode.
            if (e.Button == MouseButtons.Right)
            {
                // GetNodeAt returns null over empty space, so a right-click there clears the
                // selection and disables edit and delete before the menu opens.
                tv.SelectedNode = tv.GetNodeAt(e.X, e.Y);
                UpdateTreeViewLayoutSelection(tv.SelectedNode);
            }
        }

        private void tvLayouts_AfterSelect(object? sender, TreeViewEventArgs e)
        {
            UpdateTreeViewLayoutSelection(treeView.SelectedNode);
        }

        private async ValueTask NewExtFunctionAsync(CancellationToken ct)
        {
            var funcResult = await FormUtils.EditExternalFunctionAsync("", ct);
            // Without a value nothing is added.
            if (!funcResult.HasValue)
            {
                return;
            }

            var func = funcResult.Value;
            var node = CreateNode(func.Id, func.Name);
            // The new node is appended at the end and is not selected, so the command states stay
            // unchanged until the user selects it.
            treeView.Nodes.Add(node);
        }

        private async ValueTask EditExtFunctionAsync(CancellationToken ct)
        {
            if (treeView.SelectedNode is not ModelTreeNode node || node.ModelType != ModelTreeNodeType.ExternalFunction)
            {
                return;
            }

            // The editor is looked up by the stored name, which follows a rename below.
            var funcResult = await FormUtils.EditExternalFunctionAsync(node.ModelName, ct);
            if (!funcResult.HasValue)
            {
                return;
            }

            // Both fields are updated so that the tree shows the new name and later edits or
            // deletes look it up; ModelId is left unchanged.
            node.Text = funcResult.Value.Name;
            node.ModelName = funcResult.Value.Name;
        }

        private async ValueTask DeleteExtFunctionAsync(CancellationToken ct)
        {
            if (treeView.SelectedNode is not ModelTreeNode node || node.ModelType != ModelTreeNodeType.ExternalFunction)
            {
                return;
            }

            // Deletion is keyed by this name, not by ModelId.
            string funcName = node.ModelName;
            string message = $"Soll die externe Funktion '{funcName}' wirklich gelöscht werden?";
            var result =
                await FormUtils.AskAndDeleteEntityAsync<ExternalFunction>(funcName, message, "Funktion löschen?", ct);
            // The node is removed only when deletion reports success; otherwise the tree stays
            // unchanged.
            if (result.IsSuccess)
            {
                treeView.Nodes.Remove(node);
            }
        }

        #region Designer

        /// <summary>
        /// The context menu and the image list receive this container in their constructors, so
        /// Dispose releases them through it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private TreeView treeView;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton button_New;
        private System.Windows.Forms.ToolStripButton button_Edit;
        private System.Windows.Forms.ToolStripButton button_Delete;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem menu_New;
        private System.Windows.Forms.ToolStripMenuItem menu_Edit;
        private System.Windows.Forms.ToolStripMenuItem menu_Delete;
        /// <summary>
        /// Index 0 serves as both normal and selected image for every node, since CreateNode sets
        /// no image index.
        /// </summary>
        private System.Windows.Forms.ImageList treeNodeImageList;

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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtFunctionTreeView));
            treeView = new TreeView();
            contextMenu = new System.Windows.Forms.ContextMenuStrip(components);
            menu_New = new System.Windows.Forms.ToolStripMenuItem();
            menu_Edit = new System.Windows.Forms.ToolStripMenuItem();
            menu_Delete = new System.Windows.Forms.ToolStripMenuItem();
            treeNodeImageList = new System.Windows.Forms.ImageList(components);
            toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            toolStrip = new System.Windows.Forms.ToolStrip();
            button_New = new System.Windows.Forms.ToolStripButton();
            button_Edit = new System.Windows.Forms.ToolStripButton();
            button_Delete = new System.Windows.Forms.ToolStripButton();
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
            treeView.MouseDown += treeView_MouseDown;
            //
            // contextMenu
            //
            contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                menu_New,
                menu_Edit,
                menu_Delete,
            });
            contextMenu.Name = "contextMenuStrip1";
            contextMenu.Size = new System.Drawing.Size(181, 70);
            //
            // menu_New
            //
            menu_New.Image = Properties.Resources.New;
            menu_New.Name = "menu_New";
            menu_New.Size = new System.Drawing.Size(180, 22);
            menu_New.Text = "Neue Funktion";
            menu_New.Click += NewClick;
            //
            // menu_Edit
            //
            menu_Edit.Enabled = false;
            menu_Edit.Image = Properties.Resources.Edit;
            menu_Edit.Name = "menu_Edit";
            menu_Edit.Size = new System.Drawing.Size(180, 22);
            menu_Edit.Text = "Funktion bearbeiten";
            menu_Edit.Click += EditClick;
            //
            // menu_Delete
            //
            menu_Delete.Enabled = false;
            menu_Delete.Image = Properties.Resources.Trash;
            menu_Delete.Name = "menu_Delete";
            menu_Delete.Size = new System.Drawing.Size(180, 22);
            menu_Delete.Text = "Funktion löschen";
            menu_Delete.Click += DeleteClick;
            //
            // treeNodeImageList
            //
            treeNodeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            treeNodeImageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("treeNodeImageList.ImageStream");
            treeNodeImageList.TransparentColor = System.Drawing.Color.Transparent;
            treeNodeImageList.Images.SetKeyName(0, "Database.png");
            treeNodeImageList.Images.SetKeyName(1, "Table.png");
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
            toolStripContainer1.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            //
            // toolStrip
            //
            toolStrip.BackColor = System.Drawing.Color.Transparent;
            toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                button_New,
                button_Edit,
                button_Delete,
            });
            toolStrip.Location = new System.Drawing.Point(3, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            toolStrip.Size = new System.Drawing.Size(103, 25);
            toolStrip.TabIndex = 1;
            //
            // button_New
            //
            button_New.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            button_New.Image = Properties.Resources.New;
            button_New.ImageTransparentColor = System.Drawing.Color.Magenta;
            button_New.Name = "button_New";
            button_New.Size = new System.Drawing.Size(23, 22);
            button_New.Text = "Neue Funktion";
            button_New.ToolTipText = "Neue Funktion";
            button_New.Click += NewClick;
            //
            // button_Edit
            //
            button_Edit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            button_Edit.Enabled = false;
            button_Edit.Image = Properties.Resources.Edit;
            button_Edit.ImageTransparentColor = System.Drawing.Color.Magenta;
            button_Edit.Name = "button_Edit";
            button_Edit.Size = new System.Drawing.Size(23, 22);
            button_Edit.Text = "Layout bearbeiten";
            button_Edit.ToolTipText = "Funktion bearbeiten";
            button_Edit.Click += EditClick;
            //
            // button_Delete
            //
            button_Delete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            button_Delete.Enabled = false;
            button_Delete.Image = Properties.Resources.Trash;
            button_Delete.ImageTransparentColor = System.Drawing.Color.Magenta;
            button_Delete.Name = "button_Delete";
            button_Delete.Size = new System.Drawing.Size(23, 22);
            button_Delete.Text = "Layout löschen";
            button_Delete.ToolTipText = "Funktion löschen";
            button_Delete.Click += DeleteClick;
            //
            // ExtFunctionTreeView
            //
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(toolStripContainer1);
            Name = "ExtFunctionTreeView";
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
        #endregion
    }
}
