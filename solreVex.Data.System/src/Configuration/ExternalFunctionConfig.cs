/*
 * Maps an external function under a print layout and over its variables; deletes cascade from
 * layout to function to variables.
 */
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace solreVex.Data.System.Configuration;

internal sealed class ExternalFunctionConfig : IEntityTypeConfiguration<ExternalFunction>
{
    public void Configure(EntityTypeBuilder<ExternalFunction> builder)
    {
        builder.Property(p => p.Target).HasDefaultValue(default(Target));

        builder.HasOne(p => p.PrintLayout)
            .WithMany(p => p.ExternalFunctions)
            .HasForeignKey(p => p.PrintLayoutId)
            .OnDelete(DeleteBehavior.Cascade);

        // The variables have no navigation back to their function; only the foreign key links
        // them.
        builder.HasMany(p => p.Variables)
            .WithOne()
            .HasForeignKey(p => p.ExternalFunctionId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}
