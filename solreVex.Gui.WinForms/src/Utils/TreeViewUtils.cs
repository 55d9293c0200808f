/*
 * Gives a TreeView a flat look: borderless, Segoe UI 9 font, 24-pixel rows selected full width, no
 * lines or expand buttons, and selection kept visible without focus.
 */
using System.Drawing;
using System.Windows.Forms;

namespace solreVex.Gui.WinForms.Utils;

public static class TreeViewUtils
{
    public static void ApplyStyle(TreeView treeView)
    {
        treeView.BorderStyle = BorderStyle.None;
        treeView.Font = new Font("Segoe UI", 9);
        treeView.FullRowSelect = true;
        treeView.HideSelection = false;
        treeView.ItemHeight = 24;
        treeView.ShowLines = false;
        treeView.ShowPlusMinus = false;
        treeView.ShowRootLines = false;
    }
}
