/*
 * Caps the stored length of an application setting's values when the entity model is built.
 */
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace solreVex.Data.System.Configuration;

internal sealed class ApplicationSettingsConfig
    : IEntityTypeConfiguration<ApplicationSetting>
{
    public void Configure(EntityTypeBuilder<ApplicationSetting> builder)
    {
        // The 2048 limit counts characters of Values.
        builder.Property(x => x.Values)
            .HasMaxLength(2048);
    }
}
