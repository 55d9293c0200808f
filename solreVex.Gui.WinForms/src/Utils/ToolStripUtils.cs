using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace solreVex.Gui.WinForms.Utils;

static class ToolStripUtils
{
    /// <summary>
    /// Hides the grip and installs the custom renderer on top of professional render mode.
    /// </summary>
    public static void ApplyStyle(this ToolStrip strip)
    {
        strip.Renderer = new CustomToolStripSystemRenderer {};
        strip.RenderMode = ToolStripRenderMode.Professional;
        strip.GripStyle = ToolStripGripStyle.Hidden;
    }
}
