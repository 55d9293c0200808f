/*
 * Sets database defaults for a data connection's provider and hidden flag when the entity model is
 * built.
 */
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace solreVex.Data.System.Configuration;

internal sealed class DataConnectionConfig : IEntityTypeConfiguration<DataConnection>
{
    public void Configure(EntityTypeBuilder<DataConnection> builder)
    {
        // The provider default is the enum's zero value.
        builder.Property(p => p.Provider).HasDefaultValue(default(DataProvider));
        builder.Property(p => p.Hidden).HasDefaultValue(false);
    }
}
