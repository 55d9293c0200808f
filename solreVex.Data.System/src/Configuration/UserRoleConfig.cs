/*
 * Stores a role's claims array as one JSON text column, converting on save and load with shared
 * JSON options.
 */
using solreVex.Data.System.Utils;
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.Text.Json;

namespace solreVex.Data.System.Configuration;

internal sealed class UserRoleConfig : IEntityTypeConfiguration<UserRole>
{
    public void Configure(EntityTypeBuilder<UserRole> builder)
    {
        var jsonOptions = JsonUtils.DefaultJsonOptions;

        // Structural comparison checks elements, so editing a claim in place still marks the role
        // modified.
        builder.Property(p => p.Claims)
            .HasMaxLength(2048)
            .HasConversion(
               x => JsonSerializer.Serialize(x, jsonOptions),
               x => JsonSerializer.Deserialize<string[]>(x, jsonOptions),
               ValueComparer.CreateDefault<string[]>(true));
    }
}
