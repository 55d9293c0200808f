/*
 * Describes a layout as a list of pages plus an optional condition script, and each page as a list
 * of page elements with an optional background built from nested brush and image objects.
 */
using System.Collections.Generic;
using GardaRio.Layout.Models.Element;

namespace GardaRio.Layout.Models;

public class Layout
{
    public LayoutCondition? Condition { get; set; }
    public List<LayoutPage> Pages { get; set; } = new ();
    public string DisplayName { get; set; } = "";
}

public class LayoutCondition
{
    public Data.Script Script { get; set; } = new();
}

public class LayoutPage
{
    public PageBackground? Background { get; set; }
    /// <summary>
    /// Any orientation other than exactly "Portrait" counts as landscape, including the empty
    /// default.
    /// </summary>
    public bool Landscape => Orientation != "Portrait";
    public List<PageElement> Elements { get; set; } = new List<PageElement>();
    public string DisplayName { get; set; } = "";
    public string Orientation { get; set; } = "";
}

public class PageBackground
{
    public VisualBrush? VisualBrush { get; set; }
}

public class VisualBrush
{
    public VisualBrushVisual? VisualBrushVisual { get; set; }
    public string Stretch { get; set; } = "";
}

public class VisualBrushVisual
{
    public Image? Image { get; set; }
}
