/*
 * Pairs a key column name with an optional value. ToString gives "Id: 5", or "Id: " when Value is
 * null.
 */
namespace solreVex.Shared.Models;

public sealed class PrimaryKey
{
    public PrimaryKey(string name)
    {
        Name = name;
    }

    public PrimaryKey(string name, object? value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; set; }
    public object? Value { get; set; }

    public override string ToString() => $"{Name}: {Value}";
}
