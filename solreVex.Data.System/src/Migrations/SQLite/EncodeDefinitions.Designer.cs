using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace solreVex.Data.System.Migrations.SQLite
{
    /// <inheritdoc />
    [DbContext(typeof(SqlLiteSystemDb))]
    [Migration("20251110080754_EncodeDefinitions")]
    public partial class EncodeDefinitions : Migration
    {
    }
}
