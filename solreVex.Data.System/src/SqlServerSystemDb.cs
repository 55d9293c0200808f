/*
 * Configures the system context for SQL Server in the same way as the SQLite variant: the same
 * four timestamp columns get a database-side default, here GETDATE(), which fills them when an
 * insert omits a value.
 */
using solreVex.Data.System.Utils;
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;

namespace solreVex.Data.System
{
    public sealed class SqlServerSystemDb : SystemDbContext
    {
        private readonly string _conString;

        public SqlServerSystemDb()
        {
            _conString = @"Server=(localdb)\\MSSQLLocalDB;Database=DesignTimeOnly";
        }

        internal SqlServerSystemDb(string conString)
        {
            // Reachable only from this assembly, so outside callers get the fixed string from the
            // parameterless constructor.
            _conString = conString;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            options.UseSqlServer(_conString);
            base.OnConfiguring(options);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
        
            // GETDATE() returns the server's local time, not UTC, so these defaults can differ in
            // time zone from the SQLite ones.
            modelBuilder.Entity<DataConnection>()
                .Property(p => p.CreateDate)
                .HasDefaultValueSql("GETDATE()");

            modelBuilder.Entity<DataConnection>()
                .Property(p => p.ModifyDate)
                .HasDefaultValueSql("GETDATE()");
            
            modelBuilder.Entity<ServiceWorker>()
                .Property(p => p.CreateDate)
                .HasDefaultValueSql("GETDATE()");

            modelBuilder.Entity<ServiceWorker>()
                .Property(p => p.LastSeen)
                .HasDefaultValueSql("GETDATE()");

            base.OnModelCreating(modelBuilder);
        }
        
        
    }
}
