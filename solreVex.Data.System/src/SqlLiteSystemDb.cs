/*
 * Configures the system context for SQLite: it points the provider at a connection string and
 * gives creation, modification and last-seen timestamps a database-side default, so rows inserted
 * without those values get their time from SQLite.
 */
using solreVex.Data.System.Utils;
using solreVex.Shared.Entities;
using Microsoft.EntityFrameworkCore;

namespace solreVex.Data.System
{
    public sealed class SqlLiteSystemDb : SystemDbContext
    {
        private readonly string _conString;

        public SqlLiteSystemDb()
        {
            // Without an explicit string the database is the file data.db, resolved relative to
            // the process working directory.
            _conString = "Data Source=data.db";
        }

        internal SqlLiteSystemDb(string conString)
        {
            _conString = conString;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            options.UseSqlite(_conString);
            base.OnConfiguring(options);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
        
            // SQLite's datetime() with no arguments yields the current UTC time as text.
            modelBuilder.Entity<DataConnection>()
                .Property(p => p.CreateDate)
                .HasDefaultValueSql("datetime()");

            modelBuilder.Entity<DataConnection>()
                .Property(p => p.ModifyDate)
                .HasDefaultValueSql("datetime()");
            
            modelBuilder.Entity<ServiceWorker>()
                .Property(p => p.CreateDate)
                .HasDefaultValueSql("datetime()");

            modelBuilder.Entity<ServiceWorker>()
                .Property(p => p.LastSeen)
                .HasDefaultValueSql("datetime()");

            base.OnModelCreating(modelBuilder);
        }
    }
}
