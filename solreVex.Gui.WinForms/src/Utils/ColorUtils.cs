/*
 * Shared error and warning background colors, each as a pair: a light tone and a stronger second
 * tone of the same hue.
 */
using System.Drawing;

namespace solreVex.Gui.WinForms.Utils;

internal static class ColorUtils
{
    public static Color ErrorBackgroundColor { get; } = Color.FromArgb(252, 212, 212);
    public static Color ErrorBackgroundColor2 { get; } = Color.FromArgb(249, 171, 171);

    public static Color WarningBackgroundColor { get; } = Color.FromArgb(255, 255, 224);
    public static Color WarningBackgroundColor2 { get; } = Color.FromArgb(255, 255, 179);
}
