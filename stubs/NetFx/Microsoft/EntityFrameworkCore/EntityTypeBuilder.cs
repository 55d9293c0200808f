// Stand-in: EF Core 5 EntityTypeBuilder.Navigation(string) for EF Core 3.1 on net48 (used by migration
// target models). EF 3.1 sets navigations up with HasOne/HasMany; this finds the named one and fails like
// EF Core 5 when there is none. In namespace Microsoft.EntityFrameworkCore, which its callers import.
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Microsoft.EntityFrameworkCore;

public static class EntityTypeBuilderExtensions
{
    extension(EntityTypeBuilder builder)
    {
        public EntityTypeBuilder Navigation(string navigationName)
        {
            if (builder.Metadata.FindNavigation(navigationName) == null)
                throw new InvalidOperationException($"Navigation '{builder.Metadata.DisplayName()}.{navigationName}' was not found.");

            return builder;
        }
    }
}
