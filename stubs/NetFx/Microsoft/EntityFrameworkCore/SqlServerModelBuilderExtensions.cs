// Stand-in: EF Core 5 SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder, long seed, int increment)
// for EF Core 3.1 on net48, whose seed is an int.
namespace Microsoft.EntityFrameworkCore;

public static class SqlServerModelBuilderExtensionsExtensions
{
    extension(SqlServerModelBuilderExtensions)
    {
        public static ModelBuilder UseIdentityColumns(ModelBuilder modelBuilder, long seed, int increment)
        {
            return SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder, checked((int)seed), increment);
        }
    }
}
