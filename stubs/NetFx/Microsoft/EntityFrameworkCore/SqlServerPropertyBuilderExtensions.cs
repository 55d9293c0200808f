// Stand-in: EF Core 5 SqlServerPropertyBuilderExtensions.UseIdentityColumn(builder, long seed, int increment)
// for EF Core 3.1 on net48, whose seed is an int.
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Microsoft.EntityFrameworkCore;

public static class SqlServerPropertyBuilderExtensionsExtensions
{
    extension(SqlServerPropertyBuilderExtensions)
    {
        public static PropertyBuilder<TProperty> UseIdentityColumn<TProperty>(PropertyBuilder<TProperty> propertyBuilder, long seed, int increment)
        {
            return SqlServerPropertyBuilderExtensions.UseIdentityColumn(propertyBuilder, checked((int)seed), increment);
        }
    }
}
