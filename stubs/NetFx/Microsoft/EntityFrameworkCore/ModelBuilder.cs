// Stand-in: the EF Core 5/7 model conventions that read [Index] and [PrimaryKey], for EF Core 3.1 on net48,
// which does not know these attributes: a context calls this once in OnModelCreating.
using System.Reflection;

namespace Microsoft.EntityFrameworkCore;

public static class ModelBuilderExtensions
{
    extension(ModelBuilder modelBuilder)
    {
        public ModelBuilder ApplyKeyAndIndexAttributes()
        {
            foreach (var entityType in modelBuilder.Model.GetEntityTypes().ToList())
            {
                var builder = modelBuilder.Entity(entityType.ClrType);
                if (entityType.ClrType.GetCustomAttribute<PrimaryKeyAttribute>() is { } key)
                    builder.HasKey(key.PropertyNames.ToArray());

                foreach (var index in entityType.ClrType.GetCustomAttributes<IndexAttribute>())
                {
                    var indexBuilder = builder.HasIndex(index.PropertyNames.ToArray()).IsUnique(index.IsUnique);
                    if (index.Name != null)
                        indexBuilder.HasName(index.Name);
                }
            }

            return modelBuilder;
        }
    }
}
