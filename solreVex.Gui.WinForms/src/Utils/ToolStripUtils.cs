using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace solreVex.Gui.WinForms.Utils;

static class ToolStripUtils
{
    /// <summary>
    /// Hides the grip and installs the custom renderer on top of professional render mode. The
    /// render mode goes first: setting it installs a stock renderer of its own.
    /// </summary>
    public static void ApplyStyle(this ToolStrip strip)
    {
        strip.RenderMode = ToolStripRenderMode.Professional;
        strip.Renderer = new CustomToolStripSystemRenderer {};
        strip.GripStyle = ToolStripGripStyle.Hidden;
    }
}
