/*
 * Holds a text block's optional rotation angle, plus a decorations type with no members.
 */
namespace GardaRio.Layout.Models.Element;

public class TextBlockRenderTransform
{
    public RotateTransform? RotateTransform { get; set; }
}

public class RotateTransform
{
    public int Angle { get; set; }
}

public class TextBlockTextDecorations
{
}
