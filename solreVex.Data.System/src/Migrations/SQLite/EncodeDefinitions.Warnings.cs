#nullable disable
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace solreVex.Data.System.Migrations.SQLite
{
    /// <inheritdoc />
    public partial class EncodeDefinitions : Migration
    {
    }
}
