/*
 * Gives column definitions database-side defaults, so rows inserted without these values get the
 * listed flags, function and index.
 */
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace solreVex.Data.System.Configuration;

internal sealed class ColumnDefinitionConfig : IEntityTypeConfiguration<ColumnDefinition>
{
    public void Configure(EntityTypeBuilder<ColumnDefinition> builder)
    {
        builder.Property(p => p.IsRequired).HasDefaultValue(false);
        builder.Property(p => p.IsPrimaryKey).HasDefaultValue(false);
        builder.Property(p => p.IsReadOnly).HasDefaultValue(false);
        builder.Property(p => p.IsHidden).HasDefaultValue(false);
        builder.Property(p => p.Function).HasDefaultValue(default(ColumnFunction));
        // If ColIndex is left at its CLR default on insert, EF omits it and the database stores 1.
        builder.Property(p => p.ColIndex).HasDefaultValue<byte>(1);
        builder.Property(p => p.Ignore).HasDefaultValue(false);
        builder.Property(p => p.UseForSearch).HasDefaultValue<bool?>(true);
    }
}
