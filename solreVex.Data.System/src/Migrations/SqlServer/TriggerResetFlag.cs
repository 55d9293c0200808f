/*
 * Adds a required ResetTrigger bit column to PrintTriggers, and removes it when the migration is
 * rolled back.
 */
namespace solreVex.Data.System.Migrations.SqlServer
{
    /// <inheritdoc />
    public partial class TriggerResetFlag : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(global::Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Existing rows need a value because the column is not nullable, so they are filled
            // with false.
            migrationBuilder.AddColumn<bool>(
                name: "ResetTrigger",
                table: "PrintTriggers",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(global::Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Rolling back deletes any stored flags, so running Up again sets every row back to
            // false.
            migrationBuilder.DropColumn(
                name: "ResetTrigger",
                table: "PrintTriggers");
        }
    }
}
