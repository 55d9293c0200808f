/*
 * A tree node carrying a model id and name, and a node type fixed at construction.
 */
namespace solreVex.Gui.WinForms.Models;

internal class ModelTreeNode : TreeNode
{
    public int ModelId { get; set; }
    public string ModelName { get; set; } = "";
    public ModelTreeNodeType ModelType { get; }

    public ModelTreeNode(string text, ModelTreeNodeType type)
        : base(text)
    {
        ModelType = type;
    }
}
