/*
 * Reverts the CommercialFoundation schema change when migrations are rolled back past it, taking
 * the database from the state its Up step produced back to the earlier one. Down runs as a strict
 * sequence. Foreign keys are removed first, then whole tables, then indexes, then columns. After
 * that the payment column is renamed back, the Numero columns are made required again, the unique
 * archive-number indexes are rebuilt and the payment-to-schedule foreign key is restored. Each
 * later step relies on earlier ones having cleared the constraints and indexes that would block
 * it, and data in the dropped tables and columns is discarded, not moved.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace EvmeDex.Infrastructure.Persistence.Migrations
{
    /// <inheritdoc />
    public partial class CommercialFoundation : Migration
    {
        /// <summary>
        /// Entity Framework Core calls this when the migration is reverted and executes the
        /// operations in the order they are added to migrationBuilder, so reordering them changes
        /// what the database will accept.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each of these seven foreign keys either points at a table dropped below or sits on a
            // column dropped or renamed below. They are removed first so that those drops and the
            // rename are not blocked by a live constraint.
            migrationBuilder.DropForeignKey(
                name: "FK_TbDdt_TbPreventivi_IdPreventivoOrigine",
                table: "TbDdt");

            migrationBuilder.DropForeignKey(
                name: "FK_TbDdtRighe_TbPreventiviRighe_IdRigaPreventivoOrigine",
                table: "TbDdtRighe");

            migrationBuilder.DropForeignKey(
                name: "FK_TbFatture_TbPreventivi_IdPreventivoOrigine",
                table: "TbFatture");

            migrationBuilder.DropForeignKey(
                name: "FK_TbFatture_TbTipiPagamento_IdTipoPagamento",
                table: "TbFatture");

            // This key sits on TbFattureRighe.IdRigaDdtOrigine. TbDdtRighe itself stays, but the
            // referencing column is dropped further down.
            migrationBuilder.DropForeignKey(
                name: "FK_TbFattureRighe_TbDdtRighe_IdRigaDdtOrigine",
                table: "TbFattureRighe");

            migrationBuilder.DropForeignKey(
                name: "FK_TbFattureRighe_TbPreventiviRighe_IdRigaPreventivoOrigine",
                table: "TbFattureRighe");

            // Dropping this key frees TbPagamenti.IdContatto so it can be renamed back to
            // IdScadenza and tied to TbScadenze at the end of the method.
            migrationBuilder.DropForeignKey(
                name: "FK_TbPagamenti_TbContatti_IdContatto",
                table: "TbPagamenti");

            // The five tables created by the migration are dropped only after the keys above are
            // gone. Their rows are lost, and nothing here copies them elsewhere.
            migrationBuilder.DropTable(
                name: "TbNumeratoriDocumento");

            migrationBuilder.DropTable(
                name: "TbPagamentiAllocazioni");

            migrationBuilder.DropTable(
                name: "TbPreventiviRighe");

            migrationBuilder.DropTable(
                name: "TbPreventivi");

            migrationBuilder.DropTable(
                name: "TbTipiPagamento");

            // Indexes are removed before the columns they cover, so the column drops below do not
            // run into them. All of these cover a column dropped further down, except the two
            // UX_..._ArchivioNumero indexes.
            migrationBuilder.DropIndex(
                name: "IX_TbFattureRighe_IdRigaDdtOrigine",
                table: "TbFattureRighe");

            migrationBuilder.DropIndex(
                name: "IX_TbFattureRighe_IdRigaPreventivoOrigine",
                table: "TbFattureRighe");

            migrationBuilder.DropIndex(
                name: "IX_TbFatture_IdPreventivoOrigine",
                table: "TbFatture");

            migrationBuilder.DropIndex(
                name: "IX_TbFatture_IdTipoPagamento",
                table: "TbFatture");

            // This unique index over IdArchivio and Numero is dropped even though both columns
            // survive. It is recreated near the end, after Numero has been altered.
            migrationBuilder.DropIndex(
                name: "UX_TbFatture_ArchivioNumero",
                table: "TbFatture");

            migrationBuilder.DropIndex(
                name: "IX_TbDdtRighe_IdRigaPreventivoOrigine",
                table: "TbDdtRighe");

            migrationBuilder.DropIndex(
                name: "IX_TbDdt_IdPreventivoOrigine",
                table: "TbDdt");

            migrationBuilder.DropIndex(
                name: "UX_TbDdt_ArchivioNumero",
                table: "TbDdt");

            // From here on, the columns added by the migration are dropped table by table, and any
            // values stored in them are discarded.
            migrationBuilder.DropColumn(
                name: "NumeroRata",
                table: "TbScadenze");

            migrationBuilder.DropColumn(
                name: "NumeroRate",
                table: "TbScadenze");

            migrationBuilder.DropColumn(
                name: "Stato",
                table: "TbScadenze");

            migrationBuilder.DropColumn(
                name: "Annullato",
                table: "TbPagamenti");

            migrationBuilder.DropColumn(
                name: "Riferimento",
                table: "TbPagamenti");

            // The two origin columns on TbFattureRighe lost their foreign keys and indexes above,
            // which is what lets them be dropped here.
            migrationBuilder.DropColumn(
                name: "IdRigaDdtOrigine",
                table: "TbFattureRighe");

            migrationBuilder.DropColumn(
                name: "IdRigaPreventivoOrigine",
                table: "TbFattureRighe");

            migrationBuilder.DropColumn(
                name: "NaturaIva",
                table: "TbFattureRighe");

            // TbFatture loses its largest set of added columns here, including IdPreventivoOrigine
            // and IdTipoPagamento. The keys and indexes on those two were removed earlier.
            migrationBuilder.DropColumn(
                name: "Arrotondamento",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "Bollo",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "Causale",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ClienteCap",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ClienteCodiceDestinatario",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ClienteCodiceFiscale",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ClienteCognome",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ClienteComune",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ClienteEmail",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ClienteIndirizzo",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ClienteNazione",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ClienteNome",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ClientePartitaIva",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ClientePec",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ClienteProvincia",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ClienteRagioneSociale",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "EmailInviata",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "IdPreventivoOrigine",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "IdTipoPagamento",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "RiferimentoOrdine",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "ScontoGlobalePercentuale",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "Sezionale",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "Spese",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "TotaleLordo",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "TotaleSconti",
                table: "TbFatture");

            migrationBuilder.DropColumn(
                name: "XmlGenerato",
                table: "TbFatture");

            // IdRigaPreventivoOrigine on TbDdtRighe can go because its foreign key and index were
            // dropped near the start.
            migrationBuilder.DropColumn(
                name: "IdRigaPreventivoOrigine",
                table: "TbDdtRighe");

            migrationBuilder.DropColumn(
                name: "ScontoPercentuale",
                table: "TbDdtRighe");

            migrationBuilder.DropColumn(
                name: "TotaleIndicativo",
                table: "TbDdtRighe");

            // TbDdt loses the columns added by the migration, among them IdPreventivoOrigine,
            // which has already lost its foreign key and index.
            migrationBuilder.DropColumn(
                name: "AspettoEsteriore",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "CapDestinazione",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ClienteCap",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ClienteCodiceDestinatario",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ClienteCodiceFiscale",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ClienteCognome",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ClienteComune",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ClienteEmail",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ClienteIndirizzo",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ClienteNazione",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ClienteNome",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ClientePartitaIva",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ClientePec",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ClienteProvincia",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ClienteRagioneSociale",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ComuneDestinazione",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "DataInizioTrasporto",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "IdPreventivoOrigine",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "IndirizzoDestinazione",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "NazioneDestinazione",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "NumeroColli",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "OraInizioTrasporto",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "Peso",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "Porto",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "ProvinciaDestinazione",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "Sezionale",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "UnitaPeso",
                table: "TbDdt");

            migrationBuilder.DropColumn(
                name: "Vettore",
                table: "TbDdt");

            // The TbContatti table itself stays; only these three columns are removed, so existing
            // contact rows survive with their remaining fields.
            migrationBuilder.DropColumn(
                name: "Cellulare",
                table: "TbContatti");

            migrationBuilder.DropColumn(
                name: "Note",
                table: "TbContatti");

            migrationBuilder.DropColumn(
                name: "TipoSoggetto",
                table: "TbContatti");

            // The rename keeps the column's stored values and changes only its name. The key to
            // TbContatti was removed earlier and the key to TbScadenze is added last, so no
            // foreign key applies to this column in between.
            migrationBuilder.RenameColumn(
                name: "IdContatto",
                table: "TbPagamenti",
                newName: "IdScadenza");

            // The index is renamed along with the column so its name again matches the column it
            // covers.
            migrationBuilder.RenameIndex(
                name: "IX_TbPagamenti_IdContatto",
                table: "TbPagamenti",
                newName: "IX_TbPagamenti_IdScadenza");

            // Numero goes back from nullable to required. Any row whose Numero is null receives
            // the defaultValue of 0, so the column can become NOT NULL without failing on such
            // rows.
            migrationBuilder.AlterColumn<int>(
                name: "Numero",
                table: "TbFatture",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "INTEGER",
                oldNullable: true);

            // Same change for TbDdt: rows that had no number end up with Numero 0.
            migrationBuilder.AlterColumn<int>(
                name: "Numero",
                table: "TbDdt",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "INTEGER",
                oldNullable: true);

            // The unique index over IdArchivio and Numero is rebuilt only after Numero has become
            // non-null. Example: if archive 3 held two invoices with a null Numero, the step above
            // sets both to 0, the pair (3, 0) occurs twice, and creating this index fails. Rolling
            // back therefore needs at most one row per archive whose Numero is null or already 0.
            migrationBuilder.CreateIndex(
                name: "UX_TbFatture_ArchivioNumero",
                table: "TbFatture",
                columns: new[] { "IdArchivio", "Numero" },
                unique: true);

            // The same rule holds for TbDdt: each archive may hold at most one row whose Numero is
            // null or 0 before the rollback, or this index cannot be created.
            migrationBuilder.CreateIndex(
                name: "UX_TbDdt_ArchivioNumero",
                table: "TbDdt",
                columns: new[] { "IdArchivio", "Numero" },
                unique: true);

            // Restores the link from TbPagamenti.IdScadenza to TbScadenze. It must come after the
            // rename above, since the column only has this name from that point. With Restrict,
            // deleting a TbScadenze row that a payment still references is refused rather than
            // cascading.
            migrationBuilder.AddForeignKey(
                name: "FK_TbPagamenti_TbScadenze_IdScadenza",
                table: "TbPagamenti",
                column: "IdScadenza",
                principalTable: "TbScadenze",
                principalColumn: "IdScadenza",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
