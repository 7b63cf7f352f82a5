/*
 * Up adds a VAT-rate lookup table and links it, through optional references, to the three
 * document-row tables and to contacts, which also get an optional default payment type. Down
 * undoes each step in the reverse order of dependency. Every new reference column is nullable, so
 * rows already in the database get null and satisfy the new foreign keys without any backfill. All
 * five foreign keys use Restrict, so a referenced rate or payment type can't be deleted while a
 * row still points at it. The partial class in the designer file records the model that results
 * from this migration.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace EvmeDex.Infrastructure.Persistence.Migrations
{
    /// <inheritdoc />
    public partial class VatRatesAndContactDefaults : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The same nullable column is added to each row table; null means the row has no
            // linked rate entry, which keeps existing rows valid once the constraint below is
            // added.
            migrationBuilder.AddColumn<int>(
                name: "IdAliquotaIva",
                table: "TbPreventiviRighe",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "IdAliquotaIva",
                table: "TbFattureRighe",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "IdAliquotaIva",
                table: "TbDdtRighe",
                type: "INTEGER",
                nullable: true);

            // IdTipoPagamentoPredefinito will point at TbTipiPagamento, which this migration does
            // not create, so that table must already exist when Up runs.
            migrationBuilder.AddColumn<int>(
                name: "IdAliquotaIvaPredefinita",
                table: "TbContatti",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "IdTipoPagamentoPredefinito",
                table: "TbContatti",
                type: "INTEGER",
                nullable: true);

            // The key uses SQLite AUTOINCREMENT, so ids of deleted rates are not handed out again.
            // Codice, Descrizione, Percentuale and the one-character Esigibilita are required,
            // while Natura and Note may be null.
            migrationBuilder.CreateTable(
                name: "TbAliquoteIva",
                columns: table => new
                {
                    IdAliquotaIva = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Codice = table.Column<string>(type: "TEXT", maxLength: 20, nullable: false),
                    Descrizione = table.Column<string>(type: "TEXT", maxLength: 150, nullable: false),
                    Percentuale = table.Column<long>(type: "INTEGER", nullable: false),
                    Natura = table.Column<string>(type: "TEXT", maxLength: 10, nullable: true),
                    Esigibilita = table.Column<string>(type: "TEXT", maxLength: 1, nullable: false),
                    Attiva = table.Column<bool>(type: "INTEGER", nullable: false),
                    Predefinita = table.Column<bool>(type: "INTEGER", nullable: false),
                    Note = table.Column<string>(type: "TEXT", maxLength: 1000, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TbAliquoteIva", x => x.IdAliquotaIva);
                });

            // Each new foreign-key column gets its own index, so a lookup of the rows that
            // reference a given rate, as a Restrict check on delete needs, does not have to scan
            // the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_TbPreventiviRighe_IdAliquotaIva",
                table: "TbPreventiviRighe",
                column: "IdAliquotaIva");

            migrationBuilder.CreateIndex(
                name: "IX_TbFattureRighe_IdAliquotaIva",
                table: "TbFattureRighe",
                column: "IdAliquotaIva");

            migrationBuilder.CreateIndex(
                name: "IX_TbDdtRighe_IdAliquotaIva",
                table: "TbDdtRighe",
                column: "IdAliquotaIva");

            migrationBuilder.CreateIndex(
                name: "IX_TbContatti_IdAliquotaIvaPredefinita",
                table: "TbContatti",
                column: "IdAliquotaIvaPredefinita");

            migrationBuilder.CreateIndex(
                name: "IX_TbContatti_IdTipoPagamentoPredefinito",
                table: "TbContatti",
                column: "IdTipoPagamentoPredefinito");

            // With a unique index on Codice, two rates can't share a code, and inserting a
            // duplicate fails with a constraint error.
            migrationBuilder.CreateIndex(
                name: "UX_TbAliquoteIva_Codice",
                table: "TbAliquoteIva",
                column: "Codice",
                unique: true);

            // The foreign keys are added only after CreateTable, because the table they reference
            // must already exist. With Restrict, deleting a rate or payment type that a contact
            // still references fails instead of clearing the contact's column.
            migrationBuilder.AddForeignKey(
                name: "FK_TbContatti_TbAliquoteIva_IdAliquotaIvaPredefinita",
                table: "TbContatti",
                column: "IdAliquotaIvaPredefinita",
                principalTable: "TbAliquoteIva",
                principalColumn: "IdAliquotaIva",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_TbContatti_TbTipiPagamento_IdTipoPagamentoPredefinito",
                table: "TbContatti",
                column: "IdTipoPagamentoPredefinito",
                principalTable: "TbTipiPagamento",
                principalColumn: "IdTipoPagamento",
                onDelete: ReferentialAction.Restrict);

            // The row tables follow the same rule: a rate referenced by any row in TbDdtRighe,
            // TbFattureRighe or TbPreventiviRighe can't be deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_TbDdtRighe_TbAliquoteIva_IdAliquotaIva",
                table: "TbDdtRighe",
                column: "IdAliquotaIva",
                principalTable: "TbAliquoteIva",
                principalColumn: "IdAliquotaIva",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_TbFattureRighe_TbAliquoteIva_IdAliquotaIva",
                table: "TbFattureRighe",
                column: "IdAliquotaIva",
                principalTable: "TbAliquoteIva",
                principalColumn: "IdAliquotaIva",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_TbPreventiviRighe_TbAliquoteIva_IdAliquotaIva",
                table: "TbPreventiviRighe",
                column: "IdAliquotaIva",
                principalTable: "TbAliquoteIva",
                principalColumn: "IdAliquotaIva",
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down runs in reverse dependency order. The foreign keys go first, so TbAliquoteIva
            // is no longer referenced by the time it is dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_TbContatti_TbAliquoteIva_IdAliquotaIvaPredefinita",
                table: "TbContatti");

            migrationBuilder.DropForeignKey(
                name: "FK_TbContatti_TbTipiPagamento_IdTipoPagamentoPredefinito",
                table: "TbContatti");

            migrationBuilder.DropForeignKey(
                name: "FK_TbDdtRighe_TbAliquoteIva_IdAliquotaIva",
                table: "TbDdtRighe");

            migrationBuilder.DropForeignKey(
                name: "FK_TbFattureRighe_TbAliquoteIva_IdAliquotaIva",
                table: "TbFattureRighe");

            migrationBuilder.DropForeignKey(
                name: "FK_TbPreventiviRighe_TbAliquoteIva_IdAliquotaIva",
                table: "TbPreventiviRighe");

            migrationBuilder.DropTable(
                name: "TbAliquoteIva");

            // Each index covers one of the columns removed below, so the indexes are dropped
            // before those columns.
            migrationBuilder.DropIndex(
                name: "IX_TbPreventiviRighe_IdAliquotaIva",
                table: "TbPreventiviRighe");

            migrationBuilder.DropIndex(
                name: "IX_TbFattureRighe_IdAliquotaIva",
                table: "TbFattureRighe");

            migrationBuilder.DropIndex(
                name: "IX_TbDdtRighe_IdAliquotaIva",
                table: "TbDdtRighe");

            migrationBuilder.DropIndex(
                name: "IX_TbContatti_IdAliquotaIvaPredefinita",
                table: "TbContatti");

            migrationBuilder.DropIndex(
                name: "IX_TbContatti_IdTipoPagamentoPredefinito",
                table: "TbContatti");

            // Dropping these columns discards every stored link to a rate and every contact
            // default. Running Up again brings the columns back empty, as null.
            migrationBuilder.DropColumn(
                name: "IdAliquotaIva",
                table: "TbPreventiviRighe");

            migrationBuilder.DropColumn(
                name: "IdAliquotaIva",
                table: "TbFattureRighe");

            migrationBuilder.DropColumn(
                name: "IdAliquotaIva",
                table: "TbDdtRighe");

            migrationBuilder.DropColumn(
                name: "IdAliquotaIvaPredefinita",
                table: "TbContatti");

            migrationBuilder.DropColumn(
                name: "IdTipoPagamentoPredefinito",
                table: "TbContatti");
        }
    }
}
