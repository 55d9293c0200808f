/*
 * Adds print layouts to a TreeView, putting categorized ones under a per-category node that is
 * created on first use. Root nodes are sorted by text whenever such a node is created.
 */
using System.Windows.Forms;
using solreVex.Gui.WinForms.Models;
using solreVex.Gui.WinForms.Properties;
using solreVex.Shared.ViewModels;

namespace solreVex.Gui.WinForms.Utils;

static class TreeNodeUtils
{
    public static void AddPrintLayoutNode(this TreeView root, PrintLayoutViewModel printLayout, ContextMenuStrip menu)
    {
        // Image 2 marks layouts with encodings, 1 those without; the text becomes 'Name -
        // Description' when a description is present.
        var item = new ModelTreeNode(printLayout.Name, ModelTreeNodeType.Layout)
        {
            ImageIndex = printLayout.HasEncodings ? 2 : 1,
            SelectedImageIndex = printLayout.HasEncodings ? 2 : 1,
            ContextMenuStrip = menu,
            ModelName = printLayout.Name,
            ModelId = printLayout.Id,
        };

        if (!string.IsNullOrWhiteSpace(printLayout.Description))
            item.Text += $" - {printLayout.Description}";

        if (printLayout.Category?.Length > 0)
        {
            string category = printLayout.Category;
            TreeNode categoryNode;
            // Lookup is by node Name, which the new category node sets to the category, so later
            // layouts with the same category find it.
            if (!root.Nodes.ContainsKey(category))
            {
                // A category node, so LayoutTreeView can drop layouts onto it.
                categoryNode = new ModelTreeNode(category, ModelTreeNodeType.LayoutCategory)
                {
                    ModelName = category,
                    ImageIndex = 0,
                    SelectedImageIndex = 0,
                    Name = category,
                    Text = category,
                    Tag = 0
                };
                root.Nodes.Add(categoryNode);
                // Only adding a category re-sorts, and it reorders all root nodes by text, layouts
                // without a category too: roots 'B' plus new 'A' become 'A', 'B'.
                SortNodes(root.Nodes);
            }
            else
            {
                categoryNode = root.Nodes[category];
            }
            
            categoryNode.Nodes.Add(item);
        }
        else
            root.Nodes.Add(item);
    }

    public static void SortNodes(TreeNodeCollection nodes)
    {
        var sortedNodes = nodes.Cast<TreeNode>().OrderBy(p => p.Text).ToList();
        nodes.Clear();
        foreach (var n in sortedNodes)
            nodes.Add(n);
    }
}
