/*
 * Maps a data source between its owning connection and its columns, with required foreign keys on
 * both links.
 */
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace solreVex.Data.System.Configuration;

internal sealed class DataSourceConfig : IEntityTypeConfiguration<DataSource>
{
    public void Configure(EntityTypeBuilder<DataSource> builder)
    {
        // Deletes cascade in a chain: removing a connection removes its data sources, and each
        // removed source removes its columns.
        builder.HasOne(p => p.DataConnection)
            .WithMany(p => p.DataSources)
            .HasForeignKey(p => p.DataConnectionId)
            .IsRequired()
            .OnDelete(DeleteBehavior.Cascade);

        builder.HasMany(p => p.Columns)
            .WithOne(p => p.DataSource)
            .HasForeignKey(p => p.DataSourceId)
            .IsRequired()
            .OnDelete(DeleteBehavior.Cascade);

        builder.Property(p => p.IsReadOnly).HasDefaultValue(false);
    }
}
