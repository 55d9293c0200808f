/*
 * A list row for a hardware entry, filled through the primary constructor. IsFixed is set
 * separately and starts false.
 */
namespace solreVex.Shared.ViewModels;

public sealed class HardwareViewModel(int id, string name, string hostname, bool isDefault, bool isDeactivated)
{
    public int Id { get; set; } = id;

    public string Name { get; set; } = name;

    public string Hostname { get; set; } = hostname;

    public bool IsDefault { get; set; } = isDefault;

    public bool IsDeactivated { get; set; } = isDeactivated;

    public bool IsFixed { get; set; }
}
