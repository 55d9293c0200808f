/*
 * An immutable id-and-name pair; as a readonly struct it is copied by value.
 */
namespace solreVex.Shared.ViewModels;

public readonly struct EntityViewModel
{
    public EntityViewModel(int id, string name)
    {
        Id = id;
        Name = name;
    }

    public int Id { get; }
    public string Name { get; }
}
