/*
 * Shows data connections as top-level tree nodes, with their data sources as child nodes. Users
 * can create, edit, delete and preview these through a toolbar and a context menu, and both share
 * the same click handlers. ReloadDataAsync rebuilds the whole tree from the database, while the
 * create, edit and delete actions change single nodes in place instead of reloading. Selection
 * changes from AfterSelect, right-click and reload all go through UpdateTreeViewLayoutSelection,
 * which enables connection actions only for connection nodes and data source actions only for data
 * source nodes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using solreVex.Data.System;
using solreVex.Gui.WinForms.Forms;
using solreVex.Gui.WinForms.Models;
using solreVex.Gui.WinForms.Utils;
using solreVex.Shared.Entities;

namespace solreVex.Gui.WinForms.Controls;

internal partial class DataSourceTreeView : TreeViewControlBase
{
    /// <summary>
    /// InitializeComponent must run first, because it creates the treeView and toolStrip that the
    /// style helpers then change.
    /// </summary>
    public DataSourceTreeView()
    {
        InitializeComponent();
        TreeViewUtils.ApplyStyle(this.treeView);
        ToolStripUtils.ApplyStyle(this.toolStrip);
    }

    private void NewConnectionClick(object sender, EventArgs e)
    {
        // SafeInvokeAsync runs the async handler without blocking the UI thread. The control's
        // cancellation token lets pending work stop when the control goes away.
        this.SafeInvokeAsync(NewConnectionAsync, ControlCancellationSource.Token);
    }

    private void EditConnectionClick(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(EditConnectionAsync, ControlCancellationSource.Token);
    }

    private void DeleteConnectionClick(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(DeleteConnectionAsync, ControlCancellationSource.Token);
    }

    private void NewDataSourceClick(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(NewDataSourceAsync, ControlCancellationSource.Token);
    }

    private void EditDataSourceClick(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(EditDataSourceAsync, ControlCancellationSource.Token);
    }

    private void DeleteDataSourceClick(object sender, EventArgs e)
    {
        this.SafeInvokeAsync(DeleteDataSourceAsync, ControlCancellationSource.Token);
    }

    /// <summary>
    /// Shows a loading text over the content panel, then reads every connection together with its
    /// data sources. The nodes are rebuilt between BeginUpdate and EndUpdate, so the tree redraws
    /// once instead of once per added node.
    /// </summary>
    protected override async ValueTask ReloadDataAsync(CancellationToken ct)
    {
        AddInfoText("Lade ...", this.toolStripContainer1.ContentPanel);

        // The await using disposes the context when the method ends, including on an exception or
        // cancellation.
        await using var dbContext = SystemDbContextFactory.Build();

        var dataConnections = await dbContext.GetDataConnectionsListAsync(ct);

        this.treeView.BeginUpdate();
        // Clearing first means any in-place changes made by the action handlers are replaced by
        // the current database state.
        this.treeView.Nodes.Clear();
        foreach (var dataConnection in dataConnections)
        {
            var connectionModelNode = CreateConnectionNode(dataConnection.Id, dataConnection.Name);
            foreach (var dataSourceData in dataConnection.DataSources)
            {
                // A data source counts as filtered when its FilterConditionText is non-empty,
                // which selects image 2 instead of 1.
                CreateDataSourceNode(connectionModelNode, dataSourceData.Id, dataSourceData.Name, !string.IsNullOrEmpty(dataSourceData.FilterConditionText));
            }

            this.treeView.Nodes.Add(connectionModelNode);
        }

        this.treeView.ExpandAll();
        this.treeView.EndUpdate();

        // The old nodes are gone after a rebuild, so passing null disables every action that needs
        // a selected node.
        UpdateTreeViewLayoutSelection(null);

        // With zero connections the info text stays in place, and its text changes to say that
        // nothing is defined.
        if (dataConnections.Length > 0)
        {
            RemoveInfoText();
        }
        else
        {
            AddInfoText("Es sind keine Datenquellen definiert", this.toolStripContainer1.ContentPanel);
        }
    }

    /// <summary>
    /// Connection nodes set no image index, so they use the tree's default index 0 from the
    /// designer.
    /// </summary>
    private static ModelTreeNode CreateConnectionNode(int id, string name)
    {
        return new ModelTreeNode(name, ModelTreeNodeType.Connection)
        {
            ModelId = id,
            ModelName = name,
        };
    }

    /// <summary>
    /// Image indexes refer to treeNodeImageList: 1 for a plain data source and 2 for a filtered
    /// one, so an empty FilterConditionText gives 1. Both ImageIndex and SelectedImageIndex are set
    /// so the icon does not fall back to index 0 while the node is selected.
    /// </summary>
    private static void CreateDataSourceNode(ModelTreeNode parent, int id, string name, bool isFiltered)
    {
        var modelNode = new ModelTreeNode(name, ModelTreeNodeType.DataSource)
        {
            ModelId = id,
            ModelName = name,
            ImageIndex = isFiltered ? 2 : 1,
            SelectedImageIndex = isFiltered ? 2 : 1
        };
        parent.Nodes.Add(modelNode);
    }

    /// <summary>
    /// Also handles null or a plain TreeNode: both pattern checks are then false, so every
    /// selection-dependent action is disabled and only New Connection stays enabled.
    /// </summary>
    private void UpdateTreeViewLayoutSelection(TreeNode? selectedNode)
    {
        this.treeView.SelectedNode = selectedNode;
        var isConnectionNodeSelected = selectedNode is ModelTreeNode { ModelType: ModelTreeNodeType.Connection };
        var isDataSourceNodeSelected = selectedNode is ModelTreeNode { ModelType: ModelTreeNodeType.DataSource };

        this.button_EditConnection.Enabled = isConnectionNodeSelected;
        this.button_DeleteConnection.Enabled = isConnectionNodeSelected;
        this.button_NewDataSource.Enabled = isConnectionNodeSelected;
        this.button_EditDataSource.Enabled = isDataSourceNodeSelected;
        this.button_DeleteDataSource.Enabled = isDataSourceNodeSelected;
        this.button_ViewData.Enabled = isDataSourceNodeSelected;

        this.menu_DeleteConnection.Enabled = isConnectionNodeSelected;
        this.menu_EditConnection.Enabled = isConnectionNodeSelected;
        this.menu_NewDataSource.Enabled = isConnectionNodeSelected;

        this.menu_DeleteDataSource.Enabled = isDataSourceNodeSelected;
        this.menu_EditDataSource.Enabled = isDataSourceNodeSelected;
        this.menu_PreviewData.Enabled = isDataSourceNodeSelected;
    }

    /// <summary>
    /// A right-click does not select a node in a WinForms TreeView by default, so this selects the
    /// node under the cursor so the context menu acts on it. Clicking empty space yields null,
    /// which disables the node actions.
    /// </summary>
    private void treeView_MouseDown(object? sender, MouseEventArgs e)
    {
        if (sender is not TreeView treeView)
            return;

        if (e.Button == System.Windows.Forms.MouseButtons.Right)
        {
            treeView.SelectedNode = treeView.GetNodeAt(e.X, e.Y);
            UpdateTreeViewLayoutSelection(treeView.SelectedNode);
        }
    }

    private void tvLayouts_AfterSelect(object sender, TreeViewEventArgs e)
    {
        UpdateTreeViewLayoutSelection(this.treeView.SelectedNode);
    }

    private async ValueTask NewConnectionAsync(CancellationToken ct)
    {
        // Only MsSql is offered here. A dialog that returns no value leaves the tree unchanged,
        // and a new node is appended at the end of the root list.
        var result = await DataConnectionFormUtils.NewDataConnectionAsync(DataProvider.MsSql, ct);
        if (!result.HasValue)
            return;

        var dataConnection = result.Value;
        this.treeView.Nodes.Add(CreateConnectionNode(dataConnection.Id, dataConnection.Name));
    }

    private async ValueTask EditConnectionAsync(CancellationToken ct)
    {
        if (this.treeView.SelectedNode is not ModelTreeNode { ModelType: ModelTreeNodeType.Connection } node)
            return;

        // The dialog is looked up by the node's display text. Text and ModelName are both updated
        // so that later actions and dialogs see the new name.
        var result = await DataConnectionFormUtils.EditDataConnectionAsync(node.Text, ct);

        if(result.HasValue)
        {
            node.Text = result.Value.Name;
            node.ModelName = result.Value.Name;
        }
    }

    private async ValueTask DeleteConnectionAsync(CancellationToken ct)
    {
        if (this.treeView.SelectedNode is not ModelTreeNode { ModelType: ModelTreeNodeType.Connection } node)
            return;

        var modelName = node.ModelName;
        var question = @$"Soll die Datenverbindung '{modelName}' gelöscht werden?";
        var title = "Verbindung löschen?";

        // The node is removed only when the delete reports success, so a declined question or a
        // failure leaves it in the tree. Its child data source nodes are removed with it.
        var result = await FormUtils.AskAndDeleteEntityAsync<DataConnection>(node.Text, question, title, ct);
        if(result.IsSuccess)
        {
            this.treeView.Nodes.Remove(node);
        }

    }

    private async ValueTask NewDataSourceAsync(CancellationToken ct)
    {
        if (this.treeView.SelectedNode is not ModelTreeNode { ModelType: ModelTreeNodeType.Connection } parent)
            return;

        var connectionName = parent.Text;

        // An empty name is passed to create a new data source, and the parent connection's text
        // ties it to that connection.
        var result = await FormUtils.EditDataSourceAsync("", connectionName, ct);
        if (!result.HasValue)
            return;

        var dataSource = result.Value;
        CreateDataSourceNode(parent, dataSource.Id, dataSource.Name, !string.IsNullOrEmpty(dataSource.FilterConditionText));
    }

    private async ValueTask EditDataSourceAsync(CancellationToken ct)
    {
        if (this.treeView.SelectedNode is not ModelTreeNode { ModelType: ModelTreeNodeType.DataSource } node)
            return;

        var modelName = node.ModelName;
        // A data source node with no parent gets an empty connection name.
        var connectionName = node.Parent?.Text ?? "";

        var result = await FormUtils.EditDataSourceAsync(modelName, connectionName, ct);
        if (!result.IsSuccess)
            return;

        var dataSource = result.Value;
        // Text and ModelName both follow the saved name, as they do in EditConnectionAsync.
        node.Text = dataSource.Name;
        node.ModelName = dataSource.Name;
    }

    private async ValueTask DeleteDataSourceAsync(CancellationToken ct)
    {
        if (this.treeView.SelectedNode is not ModelTreeNode { ModelType: ModelTreeNodeType.DataSource } node)
            return;

        await using var dbContext = SystemDbContextFactory.Build();

        var modelName = node.ModelName;
        var question = @$"Soll die Datenquelle '{modelName}' wirklich gelöscht werden?";
        var title = "Datenquelle löschen?";

        var result = await FormUtils.AskAndDeleteEntityAsync<DataSource>(modelName, question, title, ct);
        if (result.IsSuccess)
        {
            // The node is removed through its parent's collection, because data source nodes built
            // by this control always sit under a connection node.
            this.treeView.SelectedNode.Parent?.Nodes.Remove(this.treeView.SelectedNode);
        }
    }

    private void menu_ViewData_Click(object sender, EventArgs e)
    {
        ShowPreview();
    }

    private void treeView_MouseDoubleClick(object? sender, MouseEventArgs e)
    {
        ShowPreview();
    }

    /// <summary>
    /// Shared by the menu item, the toolbar button and double-click. Anything other than a data
    /// source node does nothing, including a double-click on a connection or on empty space. The
    /// preview opens as a modal dialog and is disposed once it closes.
    /// </summary>
    private void ShowPreview()
    {
        if (this.treeView.SelectedNode is not ModelTreeNode { ModelType: ModelTreeNodeType.DataSource } node)
            return;

        var modelName = node.ModelName;

        using var dataPreview = new DataPreviewForm(modelName);
        _ = dataPreview.ShowDialog(this);
    }
}
