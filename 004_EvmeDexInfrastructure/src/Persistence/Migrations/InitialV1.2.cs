using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace EvmeDex.Infrastructure.Persistence.Migrations
{
    /// <inheritdoc />
    public partial class InitialV1 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // With SQLite AUTOINCREMENT, an id freed by a deleted row is never handed out again.
            migrationBuilder.CreateTable(
                name: "TbDdt",
                columns: table => new
                {
                    IdDdt = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Calendario = table.Column<string>(type: "TEXT", maxLength: 2000, nullable: true),
                    AdditionalInfo = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    IdCalendarioRiferimento = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TbDdt", x => x.IdDdt);
                });

            migrationBuilder.CreateTable(
                name: "TbFatture",
                columns: table => new
                {
                    IdFattura = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Calendario = table.Column<string>(type: "TEXT", maxLength: 2000, nullable: true),
                    AdditionalInfo = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    IdCalendarioRiferimento = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TbFatture", x => x.IdFattura);
                });

            // This table is created after TbDdt and TbFatture because its foreign keys must name
            // tables that already exist.
            migrationBuilder.CreateTable(
                name: "TbFattureDdt",
                columns: table => new
                {
                    IdFattura = table.Column<int>(type: "INTEGER", nullable: false),
                    IdDdt = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key lets each invoice and delivery-note pair be linked at most
                    // once, so inserting a duplicate pair fails.
                    table.PrimaryKey("PK_TbFattureDdt", x => new { x.IdFattura, x.IdDdt });
                    // Deleting a delivery note removes its link rows but leaves the invoices
                    // themselves untouched.
                    table.ForeignKey(
                        name: "FK_TbFattureDdt_TbDdt_IdDdt",
                        column: x => x.IdDdt,
                        principalTable: "TbDdt",
                        principalColumn: "IdDdt",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting an invoice likewise removes only its link rows, never the delivery
                    // notes.
                    table.ForeignKey(
                        name: "FK_TbFattureDdt_TbFatture_IdFattura",
                        column: x => x.IdFattura,
                        principalTable: "TbFatture",
                        principalColumn: "IdFattura",
                        onDelete: ReferentialAction.Cascade);
                });

            // The composite key leads with IdFattura, so it cannot serve lookups by delivery note
            // alone. This index covers the IdDdt foreign key and searches from a note to its
            // invoices.
            migrationBuilder.CreateIndex(
                name: "IX_TbFattureDdt_IdDdt",
                table: "TbFattureDdt",
                column: "IdDdt");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The link table is dropped first because its foreign keys still reference TbDdt and
            // TbFatture, and dropping a referenced table first can fail.
            migrationBuilder.DropTable(
                name: "TbFattureDdt");

            migrationBuilder.DropTable(
                name: "TbDdt");

            migrationBuilder.DropTable(
                name: "TbFatture");
        }
    }
}
