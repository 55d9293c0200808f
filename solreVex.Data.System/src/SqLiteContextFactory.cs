/*
 * Lets EF Core design-time tools such as migrations build the SqlLiteSystemDb context without
 * starting the application.
 */
using solreVex.Data.System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace solreVex.Data.System
{
    class SqLiteContextFactory : IDesignTimeDbContextFactory<SqlLiteSystemDb>
    {
        public SqlLiteSystemDb CreateDbContext(string[] args)
        {
            return new SqlLiteSystemDb("");
        }
    }
}
