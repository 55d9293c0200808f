/*
 * Shows the print layouts from the system database as a searchable tree and lets the user create,
 * duplicate, edit, delete and drag layouts into categories. ReloadDataAsync fills _models, adding
 * a category entry with Id 0 the first time each non-empty category appears, then RefreshTreeView
 * rebuilds the nodes from _models using the search text. Every rebuild and selection change goes
 * through UpdateTreeViewLayoutSelection, which turns the layout actions on only while a layout
 * node is selected. Database actions run through FormUtils.SafeInvokeAsync with the control's
 * cancellation token.
 */
using solreVex.Data.System;
using solreVex.Gui.WinForms.Forms.Edit;
using solreVex.Gui.WinForms.Models;
using solreVex.Gui.WinForms.Properties;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared;
using solreVex.Shared.Entities;
using solreVex.Shared.ViewModels;

using Microsoft.EntityFrameworkCore;
using System.ComponentModel;

namespace solreVex.Gui.WinForms.Controls;

internal partial class LayoutTreeView : TreeViewControlBase
{
	/// <summary>
	/// Holds category entries (Id 0, name is the category) and layout entries in load order;
	/// RefreshTreeView reads only this list.
	/// </summary>
	private readonly BindingList<PrintLayoutViewModel> _models = [];

	public LayoutTreeView() : base()
	{
		InitializeComponent();

		TreeViewUtils.ApplyStyle(treeView);
		ToolStripUtils.ApplyStyle(toolStrip_Layouts);
	}

	private void DeleteClick(object sender, EventArgs e)
	{
		FormUtils.SafeInvokeAsync(this, DeletePrintLayoutAsync, ControlCancellationSource.Token);
	}

	private void treeView_DragDrop(object sender, DragEventArgs e)
	{
		FormUtils.SafeInvokeAsync(this, ct => DragDropAsync(e, ct), ControlCancellationSource.Token);
	}

	protected override async ValueTask ReloadDataAsync(CancellationToken ct)
	{
		AddInfoText("Lade ...", toolStripContainer1.ContentPanel);

		await using var systemDb = SystemDbContextFactory.Build();

		PrintLayoutViewModel[] layouts = await systemDb.GetPrintLayoutListAsync(ct);

		// display printLayout categories
		var usedCategories = new HashSet<string>();
		// Clearing first stops reloads from piling up entries; usedCategories adds each category
		// once, so layouts in categories A, A, B give entries A, L1, L2, B, L3.
		_models.Clear();

		foreach (var printLayout in layouts)
		{
			if (!string.IsNullOrEmpty(printLayout.Category) && usedCategories.Add(printLayout.Category))
			{
				_models.Add(new PrintLayoutViewModel(0, printLayout.Category));
			}

			_models.Add(new PrintLayoutViewModel(printLayout.Id, printLayout.Name)
			{
				Category = printLayout.Category,
				Description = printLayout.Description,
				DataSourceId = printLayout.DataSourceId,
				HasEncodings = printLayout.HasEncodings
			});
		}

		RefreshTreeView();

		// An empty result keeps a notice in the content panel instead of an empty tree.
		if (layouts.Length != 0)
		{
			RemoveInfoText();
		}
		else
		{
			AddInfoText("Es sind keine Layouts definiert", toolStripContainer1.ContentPanel);
		}
	}

	private void RefreshTreeView()
	{
		treeView.BeginUpdate();
		treeView.Nodes.Clear();

		// Whitespace-only search text counts as no filter, so every layout is shown.
		bool hasFilter = !string.IsNullOrWhiteSpace(tbSearchLayouts.Text);

		foreach (var layoutModel in _models)
		{
			// Category entries get no node here.
			if (layoutModel.Id == 0)
			{   // category root
				continue;            
			}
			if (!hasFilter || FilterLayout(layoutModel, tbSearchLayouts.Text))
			{
				treeView.AddPrintLayoutNode(layoutModel, ctxMenuLayout);
			}
		}

		treeView.ExpandAll();
		treeView.EndUpdate();

		// Ensures that treeView.SelectedNode is set correctly
		UpdateTreeViewLayoutSelection(null);
	}

	private bool FilterLayout(PrintLayoutViewModel printLayout, string filter)
	{
		// Matches name or category case-insensitively; a null category never matches, e.g. filter
		// "tag" matches a layout named "Name Tag".
		return printLayout.Name.Contains(filter, StringComparison.InvariantCultureIgnoreCase)
			|| (printLayout.Category?.Contains(filter, StringComparison.InvariantCultureIgnoreCase) ?? false);
	}

	/// <summary>
	/// Passing null clears the selection and disables all six edit, duplicate and delete items.
	/// </summary>
	private void UpdateTreeViewLayoutSelection(TreeNode? selectedNode)
	{
		treeView.SelectedNode = selectedNode;

		// Determine if enabled
		bool isLayout = selectedNode is ModelTreeNode { ModelType: ModelTreeNodeType.Layout };

		// Update the 3 buttons and context menu entries
		button_Edit.Enabled = isLayout;
		button_Delete.Enabled = isLayout;
		button_Duplicate.Enabled = isLayout;
		menu_Delete.Enabled = isLayout;
		menu_Edit.Enabled = isLayout;
		menu_Duplicate.Enabled = isLayout;
	}


	private void treeView_DragEnter(object sender, DragEventArgs e)
	{
		// Every drag is accepted as a move here; DragDropAsync rejects drops that are not a layout
		// node over a category node.
		e.Effect = DragDropEffects.Move;
	}

	private void treeView_ItemDrag(object sender, ItemDragEventArgs e)
	{
		if (e.Item is null)
		{
			return;
		}

		// The node itself is the drag data, which DragDropAsync reads back through
		// GetData(typeof(ModelTreeNode)).
		DoDragDrop(e.Item, DragDropEffects.Move);
	}

	private async ValueTask DragDropAsync(DragEventArgs e, CancellationToken ct)
	{
		if (e.Data is null)
		{
			return;
		}

		// Validate if it is one of our layout nodes
		if (e.Data.GetData(typeof(ModelTreeNode)) is not ModelTreeNode layoutNode
			|| layoutNode.ModelType != ModelTreeNodeType.Layout)
		{
			return;
		}

		// e.X and e.Y are screen coordinates, so they are converted to tree coordinates before hit
		// testing.
		var clientPoint = treeView.PointToClient(new Point(e.X, e.Y));
		var targetNode = treeView.GetNodeAt(clientPoint);

		// Validate if the target node is a layout category
		if (targetNode is not ModelTreeNode category
			|| category.ModelType != ModelTreeNodeType.LayoutCategory)
		{
			return;
		}

		int rowsAffected;
		await using (var ctx = SystemDbContextFactory.Build())
		{
			// Stores the category node's name as the layout's Category in the database.
			var isOk = await ctx.SetEntityValueAsync<PrintLayout, string>(layoutNode.ModelId, p => p.Category, category.ModelName, ct);
			rowsAffected = isOk.Value;
		}

		// The tree is changed only after at least one row was updated.
		if (rowsAffected < 1)
		{
			return;
		}

		// The node itself is moved: a ModelTreeNode can't be cloned (TreeNode.Clone needs a
		// parameterless constructor).
		layoutNode.Remove();
		category.Nodes.Add(layoutNode);
		category.Expand();
	}

	private void treeView_MouseDown(object sender, MouseEventArgs e)
	{
		if (sender is not TreeView tv)
		{
			return;
		}

		if (e.Button == MouseButtons.Right)
		{
			// A right-click selects the node under the cursor so the context menu acts on it;
			// empty space selects nothing.
			tv.SelectedNode = tv.GetNodeAt(e.X, e.Y);
		}
	}

	private void NewClick(object sender, EventArgs e)
	{
		using LayoutForm form = new(0, false);

		// The tree reloads only when the dialog returns OK.
		if (form.ShowDialog(this) != DialogResult.OK)
		{
			return;
		}

		ReloadTreeViewData();
		RefreshTreeView();
	}

	private void DuplicateClick(object sender, EventArgs e)
	{
		if (treeView.SelectedNode is not ModelTreeNode { ModelType: ModelTreeNodeType.Layout } layoutNode)
		{
			return;
		}

		int layoutId = layoutNode.ModelId;
		// Nodes with an Id below 1 open no dialog.
		if (layoutId < 1)
		{
			return;
		}

		LayoutForm form = new(layoutId, duplicate: true);

		if (form.ShowDialog(this) != DialogResult.OK)
		{
			return;
		}

		ReloadTreeViewData();
	}

	private void EditClick(object sender, EventArgs e)
	{
		if (treeView.SelectedNode is not ModelTreeNode { ModelType: ModelTreeNodeType.Layout } layoutNode)
		{
			return;
		}
		int layoutId = layoutNode.ModelId;
		if (layoutId < 1)
		{
			return;
		}

		LayoutForm form = new(layoutId, duplicate: false);

		if (form.ShowDialog(this) != DialogResult.OK)
		{
			return;
		}

		ReloadTreeViewData();
	}

	private async ValueTask DeletePrintLayoutAsync(CancellationToken ct)
	{
		if (treeView.SelectedNode is not ModelTreeNode { ModelType: ModelTreeNodeType.Layout } layoutNode)
		{
			return;
		}

		// Asks for confirmation; the delete below goes by the layout name, not its Id.
		if (MessageBox.Show("Soll das Drucklayout '" + layoutNode.ModelName + "' wirklich gelöscht werden?",
			"Drucklayout löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
		{
			return;
		}
		// Errors from deleting or reloading are shown in a message box.
		try
		{
			await using var systemDb = SystemDbContextFactory.Build();

			await systemDb.DeletePrintLayoutAsync(layoutNode.ModelName, ct);
			await ReloadTreeViewDataAsync(ct);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	private void tvLayouts_AfterSelect(object sender, TreeViewEventArgs e)
	{
		UpdateTreeViewLayoutSelection(treeView.SelectedNode);
	}

	private void btn_ClearSearch_Click(object sender, EventArgs e)
	{
		// Clearing the text also raises TextChanged, so the tree is rebuilt there as well as
		// below.
		btn_ClearSearch.Enabled = false;
		tbSearchLayouts.Clear();
		RefreshTreeView();
	}

	private void tbSearchLayouts_TextChanged(object sender, EventArgs e)
	{
		// Enabled for any text, including whitespace that does not filter.
		btn_ClearSearch.Enabled = tbSearchLayouts.Text.Length > 0;
		RefreshTreeView();
	}

	protected override void Dispose(bool disposing)
	{
		// components owns the context menu and image list created in InitializeComponent.
		if (disposing && (components != null))
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}
}
