/*
 * Enforces unique print trigger names with a database index; saving a trigger whose name already
 * exists fails.
 */
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace solreVex.Data.System.Configuration;

internal sealed class PrintTriggerConfig : IEntityTypeConfiguration<PrintTrigger>
{
    public void Configure(EntityTypeBuilder<PrintTrigger> builder)
    {
        builder.HasIndex(p => p.Name).IsUnique();
    }
}
