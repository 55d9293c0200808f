/*
 * Lets EF Core design-time tools such as migrations create the SqlServerSystemDb context.
 */
using solreVex.Data.System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace solreVex.Data.System
{
    class SqlServerContextFactory : IDesignTimeDbContextFactory<SqlServerSystemDb>
    {
        /// <summary>
        /// Tool arguments in args are ignored here.
        /// </summary>
        public SqlServerSystemDb CreateDbContext(string[] args)
        {
            return new SqlServerSystemDb("");
        }
    }
}
