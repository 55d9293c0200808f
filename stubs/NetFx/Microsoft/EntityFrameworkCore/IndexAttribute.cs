// Stand-in: EF Core 5 [Index] for EF Core 3.1 on net48. EF 3.1 does not read it itself:
// the context applies it in OnModelCreating (HasIndex(PropertyNames).IsUnique(IsUnique), HasName(Name)).
namespace Microsoft.EntityFrameworkCore;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class IndexAttribute : Attribute
{
    public IndexAttribute(params string[] propertyNames)
    {
        PropertyNames = propertyNames;
    }

    public IReadOnlyList<string> PropertyNames { get; }

    public string? Name { get; set; }

    public bool IsUnique { get; set; }
}
