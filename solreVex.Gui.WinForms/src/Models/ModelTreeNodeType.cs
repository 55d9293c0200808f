namespace solreVex.Gui.WinForms.Models;

/// <summary>
/// Kinds of nodes in the model tree, each with a fixed numeric value.
/// </summary>
internal enum ModelTreeNodeType
{
    Connection = 0,
    DataSource = 1,
    Layout = 2,
    LayoutCategory = 3,
    ExternalFunction = 4,
    HardwareDefinition = 5,
    HardwareCategory = 6,
    Trigger = 7,
}
