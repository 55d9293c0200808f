/*
 * TreeNode subclasses that carry the identity of the item each node shows. Code handling a
 * selected node can read an Id and a name, or with ModelTreeNode the model object itself, without
 * parsing the node text.
 */
using System.Windows.Forms;

namespace solreVex.Gui.WinForms.Models;

internal class ModelTreeNode<T>(T model) : TreeNode
{
    /// <summary>
    /// Built with the parameterless TreeNode constructor, so the node text is set separately.
    /// </summary>
    public T Model { get; init; } = model;
}

internal class LayoutTreeNode(string text) : TreeNode(text)
{
    public int LayoutId { get; set; }
    public string LayoutName { get; set; } = "";
}

internal class ConnectionTreeNode(string text) : TreeNode(text)
{
    public int ModelId { get; set; }
    public string ModelName { get; set; } = "";
}

internal class DataSourceTreeNode(string text) : TreeNode(text)
{
    public int ModelId { get; set; }
    public string ModelName { get; set; } = "";
}

internal class TriggerTreeNode(string text) : TreeNode(text)
{
    public int ModelId { get; set; }
    public string ModelName { get; set; } = "";
}

internal class LayoutCategoryTreeNode(string text) : TreeNode(text)
{
    public int ModelId { get; set; }
    public string ModelName { get; set; } = "";
}

internal class ExtFunctionTreeNode(string text) : TreeNode(text)
{
    public int ModelId { get; set; }
    public string ModelName { get; set; } = "";
}
