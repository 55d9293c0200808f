/*
 * Enforces unique service worker names with a unique database index, so saving a duplicate name
 * fails in the database.
 */
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace solreVex.Data.System.Configuration;

internal sealed class ServiceWorkerConfig : IEntityTypeConfiguration<ServiceWorker>
{
    public void Configure(EntityTypeBuilder<ServiceWorker> builder)
    {
        builder.HasIndex(p => p.Name).IsUnique();
    }
}
