using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Sqlite.Metadata;

#nullable disable

namespace EvmeDex.Infrastructure.Persistence.Migrations
{
    /// <inheritdoc />
    public partial class InitialV1 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder) { }
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Tables are dropped children first, so each table goes only after the tables that may
            // hold foreign keys to it. Moving a parent drop ahead of its children can fail on
            // SQLite when foreign key enforcement is on.
            migrationBuilder.DropTable(
                name: "TbAzienda");

            migrationBuilder.DropTable(
                name: "TbDdtRighe");

            migrationBuilder.DropTable(
                name: "TbFattureDdt");

            migrationBuilder.DropTable(
                name: "TbFattureRighe");

            migrationBuilder.DropTable(
                name: "TbPagamenti");

            // TbDdt goes only after TbDdtRighe and TbFattureDdt, which may reference it.
            migrationBuilder.DropTable(
                name: "TbDdt");

            migrationBuilder.DropTable(
                name: "TbScadenze");

            migrationBuilder.DropTable(
                name: "TbFatture");

            // TbArchivi and TbContatti come last because earlier tables may point to them.
            migrationBuilder.DropTable(
                name: "TbArchivi");

            migrationBuilder.DropTable(
                name: "TbContatti");
        }
    }
}
