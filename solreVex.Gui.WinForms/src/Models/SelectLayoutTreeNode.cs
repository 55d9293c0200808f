/*
 * A tree node wrapping a print layout view model and labelled with the layout's name.
 */
using solreVex.Shared.ViewModels;

namespace solreVex.Gui.WinForms.Models;

internal class SelectLayoutTreeNode : TreeNode
{
    public PrintLayoutViewModel Model { get; set; }

    public SelectLayoutTreeNode(PrintLayoutViewModel model) : base(model.Name)
    {
        Model = model;
        this.Text = model.Name;
    }
}
