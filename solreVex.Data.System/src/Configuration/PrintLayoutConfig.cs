using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace solreVex.Data.System.Configuration;

internal sealed class PrintLayoutConfig : IEntityTypeConfiguration<PrintLayout>
{
    public void Configure(EntityTypeBuilder<PrintLayout> builder)
    {
        // Deleting a data source keeps the layout and clears its DataSourceId, so the key must be
        // nullable.
        builder.HasOne(p => p.DataSource)
            .WithMany()
            .HasForeignKey(f => f.DataSourceId)
            .OnDelete(DeleteBehavior.SetNull);

        // PrintLayoutEncode serves as the join entity for this many-to-many link. EF Core 3.1 has no
        // many-to-many: the join entity is mapped by itself and the context fills and saves
        // EncodeDefinitions through it.
        builder.HasMany<PrintLayoutEncode>()
            .WithOne(p => p.PrintLayout!)
            .HasForeignKey(p => p.PrintLayoutId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}
