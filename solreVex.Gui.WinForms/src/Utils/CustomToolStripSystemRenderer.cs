/*
 * A system tool strip renderer that draws everything as usual except the border.
 */
using System.Windows.Forms;

namespace solreVex.Gui.WinForms.Utils;

internal class CustomToolStripSystemRenderer : ToolStripSystemRenderer
{
    protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
    {
        // Don't render any border
    }
}
