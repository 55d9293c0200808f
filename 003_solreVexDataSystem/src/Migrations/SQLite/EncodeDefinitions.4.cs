using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using solreVex.Data.System;

#nullable disable

namespace solreVex.Data.System.Migrations.SQLite
{
    [DbContext(typeof(SqlLiteSystemDb))]
    [Migration("20251110080754_EncodeDefinitions")]
    public partial class EncodeDefinitions : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Join table linking print layouts to encode definitions. Both columns are non-null,
            // so a link always names one existing layout and one existing definition.
            migrationBuilder.CreateTable(
                name: "PrintLayoutEncodes",
                columns: table => new
                {
                    PrintLayoutId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    EncodeDefinitionId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key makes each layout/definition pair unique; adding the same
                    // pair twice fails instead of creating a duplicate row.
                    table.PrimaryKey("PK_PrintLayoutEncodes", x => new { x.PrintLayoutId, x.EncodeDefinitionId });
                    // Deleting an encode definition removes its link rows, so no layout keeps
                    // pointing at a missing definition.
                    table.ForeignKey(
                        name: "FK_PrintLayoutEncodes_EncodeDefinitions_EncodeDefinitionId",
                        column: x => x.EncodeDefinitionId,
                        principalTable: "EncodeDefinitions",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a print layout likewise removes its link rows; the definitions
                    // themselves stay.
                    table.ForeignKey(
                        name: "FK_PrintLayoutEncodes_PrintLayouts_PrintLayoutId",
                        column: x => x.PrintLayoutId,
                        principalTable: "PrintLayouts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });
        }
    }
}
