/*
 * Reverts a schema migration on SQLite: Down drops sixteen tables one after another, removing each
 * table together with its rows.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace solreVex.Data.System.Migrations.SQLite
{
    /// <inheritdoc />
    public partial class EncodeDefinitions : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each call adds one drop operation, and EF Core runs them in the order they are
            // added, so any table that refers to another must stay above it in this list.
            migrationBuilder.DropTable(
                name: "ColumnDefinitions");

            migrationBuilder.DropTable(
                name: "EncodeVariables");

            migrationBuilder.DropTable(
                name: "ExternalFunctionMapping");

            migrationBuilder.DropTable(
                name: "HardwareDefinitions");

            migrationBuilder.DropTable(
                name: "PrintLayoutEncodes");

            migrationBuilder.DropTable(
                name: "PrintProtocol");

            migrationBuilder.DropTable(
                name: "PrintTriggers");

            migrationBuilder.DropTable(
                name: "ServiceWorkers");

            migrationBuilder.DropTable(
                name: "Settings");

            // Users is dropped before UserRoles, so if Users holds a key into UserRoles, nothing
            // still points at the role table when its turn comes.
            migrationBuilder.DropTable(
                name: "Users");

            migrationBuilder.DropTable(
                name: "ExternalFunctions");

            migrationBuilder.DropTable(
                name: "EncodeDefinitions");
                
            migrationBuilder.DropTable(
                name: "UserRoles");

            migrationBuilder.DropTable(
                name: "PrintLayouts");

            migrationBuilder.DropTable(
                name: "DataSources");

            // DataConnections is dropped last; after this call none of the sixteen tables remain.
            migrationBuilder.DropTable(
                name: "DataConnections");
        }
    }
}
