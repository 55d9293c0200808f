/*
 * Holds a window's state, position and size; size defaults to 100 by 100.
 */
namespace solreVex.Gui.WinForms.Models;

internal class FormState
{
    public FormWindowState WindowState { get; set; }
    public Point Location { get; set; } = Point.Empty;
    public Size Size { get; set; } = new Size(100, 100);
}
