// Stand-in: EF Core 7 [PrimaryKey] for EF Core 3.1 on net48. EF 3.1 does not read it itself:
// the context applies it in OnModelCreating (HasKey with PropertyNames).
namespace Microsoft.EntityFrameworkCore;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public sealed class PrimaryKeyAttribute : Attribute
{
    public PrimaryKeyAttribute(string propertyName, params string[] additionalPropertyNames)
    {
        PropertyNames = [propertyName, .. additionalPropertyNames];
    }

    public IReadOnlyList<string> PropertyNames { get; }
}
