/*
 * Ties each encode variable to a print layout and an encode definition, and deletes it when either
 * parent row is deleted.
 */
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace solreVex.Data.System.Configuration;

internal sealed class EncodeVariableConfig : IEntityTypeConfiguration<EncodeVariable>
{
    public void Configure(EntityTypeBuilder<EncodeVariable> builder)
    {
        builder
            .HasOne(p => p.PrintLayout)
            .WithMany(p => p.EncodeVariables)
            .HasForeignKey(p => p.PrintLayoutId)
            .OnDelete(DeleteBehavior.Cascade);

        // WithMany() without a navigation leaves encode definitions with no collection of their
        // variables.
        builder
            .HasOne(p => p.EncodeDefinition)
            .WithMany()
            .HasForeignKey(p => p.EncodeDefinitionId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}
