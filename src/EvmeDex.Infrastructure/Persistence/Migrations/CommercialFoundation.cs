/*
 * Reshapes an SQLite schema built by EF Core for TbPreventivi, TbNumeratoriDocumento,
 * TbPagamentiAllocazioni and TbTipiPagamento, and converts existing data along the way. Up first
 * drops the keys and unique indexes that the changes touch, then widens existing tables with
 * columns, then creates the new tables. Between those steps, raw SQL moves payment links into
 * allocation rows and seeds payment types. Last, it recreates the indexes and adds the foreign
 * keys. The data steps depend on this order: the allocation insert reads TbPagamenti before the
 * update overwrites the column, and invoices hold a seeded payment type before their key to
 * TbTipiPagamento is added.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace EvmeDex.Infrastructure.Persistence.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(EvmeDexDbContext))]
    [Migration("20260721212900_CommercialFoundation")]
    public partial class CommercialFoundation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Removes the key that tied this column to TbScadenze, because its values are about to
            // change from instalment ids to contact ids. The replacement key to TbContatti is
            // added as the very last step. On SQLite the old constraint still sits in the stored
            // table until the rebuild, which is why the data update further down turns foreign
            // keys off.
            migrationBuilder.DropForeignKey(
                name: "FK_TbPagamenti_TbScadenze_IdScadenza",
                table: "TbPagamenti");

            // Both archive-number unique indexes are dropped here and created again near the end
            // under the same names, now over IdArchivio, Sezionale and Numero. Sezionale only
            // exists once it is added further down, so the indexes cannot be rebuilt before that
            // point.
            migrationBuilder.DropIndex(
                name: "UX_TbFatture_ArchivioNumero",
                table: "TbFatture");

            // Same pattern as for TbFatture. Once the index is recreated, two DDT rows in one
            // archive may share a Numero only if their Sezionale differs.
            migrationBuilder.DropIndex(
                name: "UX_TbDdt_ArchivioNumero",
                table: "TbDdt");

            // The column keeps its existing values under the new name. Rows written before this
            // migration hold instalment ids here; once TbPagamentiAllocazioni exists below, each
            // becomes an allocation and the column takes the instalment's contact.
            migrationBuilder.RenameColumn(
                name: "IdScadenza",
                table: "TbPagamenti",
                newName: "IdContatto");

            // Renamed together with the column so the index name keeps following the column it
            // covers. It still indexes the same column, which after the data update below holds
            // contact ids.
            migrationBuilder.RenameIndex(
                name: "IX_TbPagamenti_IdScadenza",
                newName: "IX_TbPagamenti_IdContatto",
                table: "TbPagamenti");

            // NumeroRata, NumeroRate and Stato are added as non-null with a default of 0, so every
            // existing instalment row gets 0 in all three. No later step in this migration sets
            // other values, so code reading these columns must cope with 0 on rows that predate
            // it.
            migrationBuilder.AddColumn<int>(
                name: "NumeroRata",
                table: "TbScadenze",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "NumeroRate",
                table: "TbScadenze",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            // Stato is stored as a plain integer. Pre-existing instalments carry 0, so they start
            // in whatever state 0 stands for in the model.
            migrationBuilder.AddColumn<int>(
                name: "Stato",
                table: "TbScadenze",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            // A bool is stored as INTEGER on SQLite, and the false default writes 0 into every
            // existing payment. None of them therefore starts out marked Annullato.
            migrationBuilder.AddColumn<bool>(
                name: "Annullato",
                table: "TbPagamenti",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // Nullable with no default, so every existing payment gets NULL here. Only new writes
            // fill it.
            migrationBuilder.AddColumn<string>(
                name: "Riferimento",
                table: "TbPagamenti",
                type: "TEXT",
                maxLength: 200,
                nullable: true);

            // Nullable links from an invoice row back to the TbDdtRighe row or TbPreventiviRighe
            // row it came from. Existing invoice rows get NULL, meaning no origin. Their indexes
            // and foreign keys are only added at the end, once TbPreventiviRighe exists to point
            // at.
            migrationBuilder.AddColumn<int>(
                name: "IdRigaDdtOrigine",
                table: "TbFattureRighe",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "IdRigaPreventivoOrigine",
                table: "TbFattureRighe",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "NaturaIva",
                table: "TbFattureRighe",
                type: "TEXT",
                maxLength: 10,
                nullable: true);

            // Numero becomes nullable here on TbFatture and below on TbDdt. An SQLite unique index
            // treats NULLs as distinct, so many rows can lack a Numero at once. The recreated
            // index still blocks two numbered rows with the same IdArchivio, Sezionale and Numero.
            // EF Core applies a column change like this on SQLite by rebuilding the table.
            migrationBuilder.AlterColumn<int>(
                name: "Numero",
                table: "TbFatture",
                type: "INTEGER",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "INTEGER");

            // These amount columns are long values stored as INTEGER, and existing invoices get 0
            // in each. No step here recomputes Arrotondamento, Bollo, Spese, TotaleLordo or
            // TotaleSconti from the invoice rows, so old invoices read 0 in them after this
            // migration.
            migrationBuilder.AddColumn<long>(
                name: "Arrotondamento",
                table: "TbFatture",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<long>(
                name: "Bollo",
                table: "TbFatture",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "Causale",
                table: "TbFatture",
                type: "TEXT",
                nullable: true);

            // The Cliente* columns hold customer details on the invoice row itself, separate from
            // TbContatti. The same names and lengths are used on TbDdt and on the new TbPreventivi
            // table.
            migrationBuilder.AddColumn<string>(
                name: "ClienteCap",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 10,
                nullable: true);

            // SQLite does not enforce TEXT lengths. Limits such as 7 here or 2 on ClienteNazione
            // are only checked by EF Core's model and whatever validates before saving.
            migrationBuilder.AddColumn<string>(
                name: "ClienteCodiceDestinatario",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 7,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteCodiceFiscale",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 20,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteCognome",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 100,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteComune",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 100,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteEmail",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 254,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteIndirizzo",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 250,
                nullable: true);

            // ClienteNazione and ClienteRagioneSociale are the only non-null Cliente* columns.
            // Existing invoices get an empty string in both, since nothing in this migration
            // copies data across from TbContatti.
            migrationBuilder.AddColumn<string>(
                name: "ClienteNazione",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "ClienteNome",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 100,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClientePartitaIva",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 20,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClientePec",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 254,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteProvincia",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 10,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteRagioneSociale",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 200,
                nullable: false,
                defaultValue: "");

            // EmailInviata and XmlGenerato both default to false, so every existing invoice reads
            // as neither sent by email nor having generated XML.
            migrationBuilder.AddColumn<bool>(
                name: "EmailInviata",
                table: "TbFatture",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // Nullable back-link to the TbPreventivi row an invoice came from. Existing invoices
            // get NULL, and its foreign key is added at the end after TbPreventivi exists.
            migrationBuilder.AddColumn<int>(
                name: "IdPreventivoOrigine",
                table: "TbFatture",
                type: "INTEGER",
                nullable: true);

            // Existing invoices get IdTipoPagamento 0 here, and the default payment type once
            // TbTipiPagamento is created and seeded below.
            migrationBuilder.AddColumn<int>(
                name: "IdTipoPagamento",
                table: "TbFatture",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "RiferimentoOrdine",
                table: "TbFatture",
                type: "TEXT",
                nullable: true);

            // Stored as a long like the money columns. The 0 default leaves existing invoices with
            // no global discount.
            migrationBuilder.AddColumn<long>(
                name: "ScontoGlobalePercentuale",
                table: "TbFatture",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            // Non-null with an empty-string default, so every existing invoice lands in the same
            // empty series. Under the recreated unique index, old invoices in one archive are then
            // checked only against each other. Any two of them sharing a Numero would make that
            // index creation fail.
            migrationBuilder.AddColumn<string>(
                name: "Sezionale",
                table: "TbFatture",
                type: "TEXT",
                maxLength: 10,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<long>(
                name: "Spese",
                table: "TbFatture",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<long>(
                name: "TotaleLordo",
                table: "TbFatture",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<long>(
                name: "TotaleSconti",
                table: "TbFatture",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<bool>(
                name: "XmlGenerato",
                table: "TbFatture",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            // Lets a DDT row point back to the TbPreventiviRighe row it was made from. It is NULL
            // on existing rows, and its key is added at the end.
            migrationBuilder.AddColumn<int>(
                name: "IdRigaPreventivoOrigine",
                table: "TbDdtRighe",
                type: "INTEGER",
                nullable: true);

            // ScontoPercentuale and TotaleIndicativo are nullable longs, so existing DDT rows hold
            // NULL in both rather than 0.
            migrationBuilder.AddColumn<long>(
                name: "ScontoPercentuale",
                table: "TbDdtRighe",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "TotaleIndicativo",
                table: "TbDdtRighe",
                type: "INTEGER",
                nullable: true);

            // Same change as for TbFatture. DDT rows without a number can coexist under the
            // recreated unique index, because NULLs are distinct in it.
            migrationBuilder.AlterColumn<int>(
                name: "Numero",
                table: "TbDdt",
                type: "INTEGER",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "INTEGER");

            // The transport and destination text columns added from here on have no maxLength, so
            // the model puts no length limit on them. All of them are nullable and stay NULL on
            // existing DDTs.
            migrationBuilder.AddColumn<string>(
                name: "AspettoEsteriore",
                table: "TbDdt",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "CapDestinazione",
                table: "TbDdt",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteCap",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 10,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteCodiceDestinatario",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 7,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteCodiceFiscale",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 20,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteCognome",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 100,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteComune",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 100,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteEmail",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 254,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteIndirizzo",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 250,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteNazione",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "ClienteNome",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 100,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClientePartitaIva",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 20,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClientePec",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 254,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteProvincia",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 10,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ClienteRagioneSociale",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 200,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "ComuneDestinazione",
                table: "TbDdt",
                type: "TEXT",
                nullable: true);

            // SQLite has no date or time type, so EF Core stores DateTime and, just below,
            // TimeSpan values as TEXT. Date and time of the transport start are kept in two
            // separate columns.
            migrationBuilder.AddColumn<DateTime>(
                name: "DataInizioTrasporto",
                table: "TbDdt",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "IdPreventivoOrigine",
                table: "TbDdt",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "IndirizzoDestinazione",
                table: "TbDdt",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "NazioneDestinazione",
                table: "TbDdt",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "NumeroColli",
                table: "TbDdt",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<TimeSpan>(
                name: "OraInizioTrasporto",
                table: "TbDdt",
                type: "TEXT",
                nullable: true);

            // Peso is a nullable long, with its unit kept apart as text in UnitaPeso.
            migrationBuilder.AddColumn<long>(
                name: "Peso",
                table: "TbDdt",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Porto",
                table: "TbDdt",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ProvinciaDestinazione",
                table: "TbDdt",
                type: "TEXT",
                nullable: true);

            // Same empty-string default as Sezionale on TbFatture. Every existing DDT joins one
            // series per archive when the unique index is rebuilt.
            migrationBuilder.AddColumn<string>(
                name: "Sezionale",
                table: "TbDdt",
                type: "TEXT",
                maxLength: 10,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "UnitaPeso",
                table: "TbDdt",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Vettore",
                table: "TbDdt",
                type: "TEXT",
                nullable: true);

            // New contact columns. Cellulare and Note are nullable, so they are NULL on existing
            // contacts.
            migrationBuilder.AddColumn<string>(
                name: "Cellulare",
                table: "TbContatti",
                type: "TEXT",
                maxLength: 50,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Note",
                table: "TbContatti",
                type: "TEXT",
                maxLength: 2000,
                nullable: true);

            // Non-null with default 0, so every existing contact gets TipoSoggetto 0.
            migrationBuilder.AddColumn<int>(
                name: "TipoSoggetto",
                table: "TbContatti",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            // One row per archive, document type and series holds the last number issued, so the
            // next number can be derived from it; Versione changes on every update of the row.
            migrationBuilder.CreateTable(
                name: "TbNumeratoriDocumento",
                columns: table => new
                {
                    IdNumeratoreDocumento = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IdArchivio = table.Column<int>(type: "INTEGER", nullable: false),
                    TipoDocumento = table.Column<int>(type: "INTEGER", nullable: false),
                    Sezionale = table.Column<string>(type: "TEXT", maxLength: 10, nullable: false),
                    UltimoNumero = table.Column<int>(type: "INTEGER", nullable: false),
                    Versione = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The Sqlite:Autoincrement annotation makes SQLite use AUTOINCREMENT. An id
                    // freed by a deleted row is then never handed out again, which is the same for
                    // every table created here.
                    table.PrimaryKey("PK_TbNumeratoriDocumento", x => x.IdNumeratoreDocumento);
                    // Restrict means an archive cannot be deleted while any counter row still
                    // refers to it.
                    table.ForeignKey(
                        name: "FK_TbNumeratoriDocumento_TbArchivi_IdArchivio",
                        column: x => x.IdArchivio,
                        principalTable: "TbArchivi",
                        principalColumn: "IdArchivio",
                        onDelete: ReferentialAction.Restrict);
                });

            // Splits one payment across instalments, with Importo holding the share given
            // to each instalment in cents.
            migrationBuilder.CreateTable(
                name: "TbPagamentiAllocazioni",
                columns: table => new
                {
                    IdAllocazionePagamento = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IdPagamento = table.Column<int>(type: "INTEGER", nullable: false),
                    IdScadenza = table.Column<int>(type: "INTEGER", nullable: false),
                    Importo = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // Each allocation has its own id. The payment and instalment pair is kept
                    // unique by a separate index further down.
                    table.PrimaryKey("PK_TbPagamentiAllocazioni", x => x.IdAllocazionePagamento);
                    // Deleting a payment removes all of its allocation rows with it, so an
                    // allocation never outlives its payment.
                    table.ForeignKey(
                        name: "FK_TbPagamentiAllocazioni_TbPagamenti_IdPagamento",
                        column: x => x.IdPagamento,
                        principalTable: "TbPagamenti",
                        principalColumn: "IdPagamento",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict keeps an instalment from being deleted while any payment allocation
                    // still points at it.
                    table.ForeignKey(
                        name: "FK_TbPagamentiAllocazioni_TbScadenze_IdScadenza",
                        column: x => x.IdScadenza,
                        principalTable: "TbScadenze",
                        principalColumn: "IdScadenza",
                        onDelete: ReferentialAction.Restrict);
                });

            // An existing payment covers its whole amount on the instalment it was linked to, and
            // then links to that instalment's contact. The old key to TbScadenze stays on the column
            // until EF Core rebuilds the table at the end, so the update runs with foreign keys off,
            // outside the transaction as SQLite requires.
            migrationBuilder.Sql("INSERT INTO \"TbPagamentiAllocazioni\" (\"IdPagamento\", \"IdScadenza\", \"Importo\") SELECT \"IdPagamento\", \"IdContatto\", \"Importo\" FROM \"TbPagamenti\";");
            // This must run after the insert above, which still reads instalment ids from
            // IdContatto; once updated, those ids are gone. The correlated subquery looks up each
            // payment's instalment by the value the column holds now. Example: payment 7 holding
            // 12 with Importo 5000, and instalment 12 belonging to contact 3. The insert adds
            // allocation (7, 12, 5000), and this update sets payment 7's IdContatto to 3.
            migrationBuilder.Sql("PRAGMA foreign_keys = 0; UPDATE \"TbPagamenti\" SET \"IdContatto\" = (SELECT s.\"IdContatto\" FROM \"TbScadenze\" s WHERE s.\"IdScadenza\" = \"TbPagamenti\".\"IdContatto\"); PRAGMA foreign_keys = 1;", suppressTransaction: true);

            // Payment terms: number of instalments, days to the first one and between them, with
            // end-of-month option and due-date calculation type. Codice is unique.
            migrationBuilder.CreateTable(
                name: "TbTipiPagamento",
                columns: table => new
                {
                    IdTipoPagamento = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Codice = table.Column<string>(type: "TEXT", maxLength: 20, nullable: false),
                    Descrizione = table.Column<string>(type: "TEXT", maxLength: 150, nullable: false),
                    NumeroRate = table.Column<int>(type: "INTEGER", nullable: false),
                    GiorniPrimaScadenza = table.Column<int>(type: "INTEGER", nullable: false),
                    PeriodicitaRateGiorni = table.Column<int>(type: "INTEGER", nullable: false),
                    FineMese = table.Column<bool>(type: "INTEGER", nullable: false),
                    TipoCalcoloScadenza = table.Column<int>(type: "INTEGER", nullable: false),
                    CodicePagamentoFatturaElettronica = table.Column<string>(type: "TEXT", maxLength: 10, nullable: true),
                    Note = table.Column<string>(type: "TEXT", maxLength: 1000, nullable: true),
                    Attivo = table.Column<bool>(type: "INTEGER", nullable: false),
                    Predefinito = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // Only the primary key is declared here. Uniqueness of Codice comes from
                    // UX_TbTipiPagamento_Codice, created with the other indexes below.
                    table.PrimaryKey("PK_TbTipiPagamento", x => x.IdTipoPagamento);
                });

            // A database that already holds invoices gets the payment types a new one starts with,
            // and its invoices take the default among them.
            migrationBuilder.Sql("INSERT INTO \"TbTipiPagamento\" (\"Codice\", \"Descrizione\", \"NumeroRate\", \"GiorniPrimaScadenza\", \"PeriodicitaRateGiorni\", \"FineMese\", \"TipoCalcoloScadenza\", \"CodicePagamentoFatturaElettronica\", \"Attivo\", \"Predefinito\") "
                + "SELECT * FROM (VALUES ('CONT', 'Contanti', 1, 0, 30, 0, 0, NULL, 1, 0), ('BON30', 'Bonifico 30 giorni', 1, 30, 30, 0, 0, 'MP05', 1, 1), ('BON3060', 'Bonifico 30/60 giorni', 2, 30, 30, 0, 0, 'MP05', 1, 0)) "
                + "WHERE EXISTS (SELECT 1 FROM \"TbFatture\");");
            // TbTipiPagamento was created empty in this migration, so the only rows are the three
            // seeded above. Exactly one of them has Predefinito = 1, so the subquery returns a
            // single id and every invoice takes it. When there are no invoices, nothing was
            // seeded, and this update touches no rows. That keeps the foreign key added later
            // satisfied either way.
            migrationBuilder.Sql("UPDATE \"TbFatture\" SET \"IdTipoPagamento\" = (SELECT \"IdTipoPagamento\" FROM \"TbTipiPagamento\" WHERE \"Predefinito\" = 1);");

            // Quote-like header table that mirrors TbFatture: nullable Numero under a unique
            // IdArchivio, Sezionale and Numero index, the same stored totals, and the same
            // Cliente* snapshot columns. Unlike TbFatture, its IdTipoPagamento is nullable, so a
            // row here may have no payment type.
            migrationBuilder.CreateTable(
                name: "TbPreventivi",
                columns: table => new
                {
                    IdPreventivo = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IdArchivio = table.Column<int>(type: "INTEGER", nullable: false),
                    IdContatto = table.Column<int>(type: "INTEGER", nullable: false),
                    Numero = table.Column<int>(type: "INTEGER", nullable: true),
                    Sezionale = table.Column<string>(type: "TEXT", maxLength: 10, nullable: false),
                    Data = table.Column<DateTime>(type: "TEXT", nullable: false),
                    DataValidita = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Oggetto = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    Stato = table.Column<int>(type: "INTEGER", nullable: false),
                    IdTipoPagamento = table.Column<int>(type: "INTEGER", nullable: true),
                    ScontoGlobalePercentuale = table.Column<long>(type: "INTEGER", nullable: false),
                    Spese = table.Column<long>(type: "INTEGER", nullable: false),
                    Arrotondamento = table.Column<long>(type: "INTEGER", nullable: false),
                    TotaleLordo = table.Column<long>(type: "INTEGER", nullable: false),
                    TotaleSconti = table.Column<long>(type: "INTEGER", nullable: false),
                    TotaleImponibile = table.Column<long>(type: "INTEGER", nullable: false),
                    TotaleIva = table.Column<long>(type: "INTEGER", nullable: false),
                    TotaleDocumento = table.Column<long>(type: "INTEGER", nullable: false),
                    Note = table.Column<string>(type: "TEXT", maxLength: 2000, nullable: true),
                    CondizioniCommerciali = table.Column<string>(type: "TEXT", maxLength: 4000, nullable: true),
                    ClienteRagioneSociale = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    ClienteNome = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    ClienteCognome = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    ClienteIndirizzo = table.Column<string>(type: "TEXT", maxLength: 250, nullable: true),
                    ClienteCap = table.Column<string>(type: "TEXT", maxLength: 10, nullable: true),
                    ClienteComune = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    ClienteProvincia = table.Column<string>(type: "TEXT", maxLength: 10, nullable: true),
                    ClienteNazione = table.Column<string>(type: "TEXT", maxLength: 2, nullable: false),
                    ClienteCodiceFiscale = table.Column<string>(type: "TEXT", maxLength: 20, nullable: true),
                    ClientePartitaIva = table.Column<string>(type: "TEXT", maxLength: 20, nullable: true),
                    ClienteCodiceDestinatario = table.Column<string>(type: "TEXT", maxLength: 7, nullable: true),
                    ClienteEmail = table.Column<string>(type: "TEXT", maxLength: 254, nullable: true),
                    ClientePec = table.Column<string>(type: "TEXT", maxLength: 254, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TbPreventivi", x => x.IdPreventivo);
                    // Restrict on all three keys means an archive, contact or payment type cannot
                    // be deleted while a TbPreventivi row refers to it. A NULL IdTipoPagamento is
                    // not checked against TbTipiPagamento at all.
                    table.ForeignKey(
                        name: "FK_TbPreventivi_TbArchivi_IdArchivio",
                        column: x => x.IdArchivio,
                        principalTable: "TbArchivi",
                        principalColumn: "IdArchivio",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_TbPreventivi_TbContatti_IdContatto",
                        column: x => x.IdContatto,
                        principalTable: "TbContatti",
                        principalColumn: "IdContatto",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_TbPreventivi_TbTipiPagamento_IdTipoPagamento",
                        column: x => x.IdTipoPagamento,
                        principalTable: "TbTipiPagamento",
                        principalColumn: "IdTipoPagamento",
                        onDelete: ReferentialAction.Restrict);
                });

            // Row table for TbPreventivi. It stores computed Imponibile, Imposta and Totale
            // alongside the inputs, so those values are read back as saved rather than recomputed
            // by the database.
            migrationBuilder.CreateTable(
                name: "TbPreventiviRighe",
                columns: table => new
                {
                    IdRigaPreventivo = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IdPreventivo = table.Column<int>(type: "INTEGER", nullable: false),
                    Ordine = table.Column<int>(type: "INTEGER", nullable: false),
                    Descrizione = table.Column<string>(type: "TEXT", maxLength: 2000, nullable: false),
                    Quantita = table.Column<long>(type: "INTEGER", nullable: false),
                    UnitaMisura = table.Column<string>(type: "TEXT", maxLength: 10, nullable: true),
                    PrezzoUnitario = table.Column<long>(type: "INTEGER", nullable: false),
                    AliquotaIva = table.Column<long>(type: "INTEGER", nullable: false),
                    ScontoPercentuale = table.Column<long>(type: "INTEGER", nullable: false),
                    NaturaIva = table.Column<string>(type: "TEXT", maxLength: 10, nullable: true),
                    Imponibile = table.Column<long>(type: "INTEGER", nullable: false),
                    Imposta = table.Column<long>(type: "INTEGER", nullable: false),
                    Totale = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TbPreventiviRighe", x => x.IdRigaPreventivo);
                    // Deleting a TbPreventivi row deletes its rows here. That delete is still
                    // refused if any DDT or invoice row points at one of them, because those keys
                    // use Restrict.
                    table.ForeignKey(
                        name: "FK_TbPreventiviRighe_TbPreventivi_IdPreventivo",
                        column: x => x.IdPreventivo,
                        principalTable: "TbPreventivi",
                        principalColumn: "IdPreventivo",
                        onDelete: ReferentialAction.Cascade);
                });

            // Every new foreign key column gets its own index. Lookups from the parent side, and
            // the checks SQLite runs when a parent row is deleted, can then use an index instead
            // of scanning the table.
            migrationBuilder.CreateIndex(
                name: "IX_TbFattureRighe_IdRigaDdtOrigine",
                table: "TbFattureRighe",
                column: "IdRigaDdtOrigine");

            migrationBuilder.CreateIndex(
                name: "IX_TbFattureRighe_IdRigaPreventivoOrigine",
                table: "TbFattureRighe",
                column: "IdRigaPreventivoOrigine");

            migrationBuilder.CreateIndex(
                name: "IX_TbFatture_IdPreventivoOrigine",
                table: "TbFatture",
                column: "IdPreventivoOrigine");

            migrationBuilder.CreateIndex(
                name: "IX_TbFatture_IdTipoPagamento",
                table: "TbFatture",
                column: "IdTipoPagamento");

            // Recreated over IdArchivio, Sezionale and Numero now that Sezionale exists. It
            // enforces one number per series in each archive, while rows with a NULL Numero are
            // left out of the check.
            migrationBuilder.CreateIndex(
                name: "UX_TbFatture_ArchivioNumero",
                table: "TbFatture",
                columns: new[] { "IdArchivio", "Sezionale", "Numero" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_TbDdtRighe_IdRigaPreventivoOrigine",
                table: "TbDdtRighe",
                column: "IdRigaPreventivoOrigine");

            migrationBuilder.CreateIndex(
                name: "IX_TbDdt_IdPreventivoOrigine",
                table: "TbDdt",
                column: "IdPreventivoOrigine");

            migrationBuilder.CreateIndex(
                name: "UX_TbDdt_ArchivioNumero",
                table: "TbDdt",
                columns: new[] { "IdArchivio", "Sezionale", "Numero" },
                unique: true);

            // One counter row per IdArchivio, TipoDocumento and Sezionale. A second insert for the
            // same triple fails, so two counters can never hand out numbers for one series.
            migrationBuilder.CreateIndex(
                name: "IX_TbNumeratoriDocumento_IdArchivio_TipoDocumento_Sezionale",
                table: "TbNumeratoriDocumento",
                columns: new[] { "IdArchivio", "TipoDocumento", "Sezionale" },
                unique: true);

            // At most one allocation per payment and instalment pair, so a payment's share on one
            // instalment lives in a single row. The data insert above makes exactly one row per
            // payment, so existing data meets this.
            migrationBuilder.CreateIndex(
                name: "IX_TbPagamentiAllocazioni_IdPagamento_IdScadenza",
                table: "TbPagamentiAllocazioni",
                columns: new[] { "IdPagamento", "IdScadenza" },
                unique: true);

            // The unique index above leads with IdPagamento and cannot serve lookups by instalment
            // alone. This one covers queries by IdScadenza and the Restrict check when an
            // instalment is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_TbPagamentiAllocazioni_IdScadenza",
                table: "TbPagamentiAllocazioni",
                column: "IdScadenza");

            // Same numbering rule as for invoices and DDTs: unique per archive and series, with
            // NULL numbers allowed more than once.
            migrationBuilder.CreateIndex(
                name: "IX_TbPreventivi_IdArchivio_Sezionale_Numero",
                table: "TbPreventivi",
                columns: new[] { "IdArchivio", "Sezionale", "Numero" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_TbPreventivi_IdContatto",
                table: "TbPreventivi",
                column: "IdContatto");

            migrationBuilder.CreateIndex(
                name: "IX_TbPreventivi_IdTipoPagamento",
                table: "TbPreventivi",
                column: "IdTipoPagamento");

            // Ordine is unique within a TbPreventivi row. SQLite checks this as each row is
            // updated, so swapping two rows' Ordine values with plain updates fails at the first
            // step unless one goes through an unused value.
            migrationBuilder.CreateIndex(
                name: "IX_TbPreventiviRighe_IdPreventivo_Ordine",
                table: "TbPreventiviRighe",
                columns: new[] { "IdPreventivo", "Ordine" },
                unique: true);

            // Makes Codice unique across payment types. The three seeded codes are distinct, so
            // the seed passes it.
            migrationBuilder.CreateIndex(
                name: "UX_TbTipiPagamento_Codice",
                table: "TbTipiPagamento",
                column: "Codice",
                unique: true);

            // A TbPreventivi row cannot be deleted while a DDT still names it as its origin. DDTs
            // with a NULL IdPreventivoOrigine are not affected.
            migrationBuilder.AddForeignKey(
                name: "FK_TbDdt_TbPreventivi_IdPreventivoOrigine",
                table: "TbDdt",
                column: "IdPreventivoOrigine",
                principalTable: "TbPreventivi",
                principalColumn: "IdPreventivo",
                onDelete: ReferentialAction.Restrict);

            // Ties DDT rows to the TbPreventiviRighe row they came from. With Restrict, a
            // referenced row blocks its own deletion and also blocks the cascade from its
            // TbPreventivi header.
            migrationBuilder.AddForeignKey(
                name: "FK_TbDdtRighe_TbPreventiviRighe_IdRigaPreventivoOrigine",
                table: "TbDdtRighe",
                column: "IdRigaPreventivoOrigine",
                principalTable: "TbPreventiviRighe",
                principalColumn: "IdRigaPreventivo",
                onDelete: ReferentialAction.Restrict);

            // Same rule for invoices: a TbPreventivi row named by any invoice as its origin cannot
            // be deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_TbFatture_TbPreventivi_IdPreventivoOrigine",
                table: "TbFatture",
                column: "IdPreventivoOrigine",
                principalTable: "TbPreventivi",
                principalColumn: "IdPreventivo",
                onDelete: ReferentialAction.Restrict);

            // Restrict keeps a payment type from being deleted while any invoice still uses it.
            // Existing invoices already point at the default type seeded above.
            migrationBuilder.AddForeignKey(
                name: "FK_TbFatture_TbTipiPagamento_IdTipoPagamento",
                table: "TbFatture",
                column: "IdTipoPagamento",
                principalTable: "TbTipiPagamento",
                principalColumn: "IdTipoPagamento",
                onDelete: ReferentialAction.Restrict);

            // An invoice row that names a DDT row as its origin blocks deletion of that DDT row.
            migrationBuilder.AddForeignKey(
                name: "FK_TbFattureRighe_TbDdtRighe_IdRigaDdtOrigine",
                table: "TbFattureRighe",
                column: "IdRigaDdtOrigine",
                principalTable: "TbDdtRighe",
                principalColumn: "IdRigaDdt",
                onDelete: ReferentialAction.Restrict);

            // Invoice rows can also point directly at a TbPreventiviRighe row, and Restrict blocks
            // deleting that row while they do.
            migrationBuilder.AddForeignKey(
                name: "FK_TbFattureRighe_TbPreventiviRighe_IdRigaPreventivoOrigine",
                table: "TbFattureRighe",
                column: "IdRigaPreventivoOrigine",
                principalTable: "TbPreventiviRighe",
                principalColumn: "IdRigaPreventivo",
                onDelete: ReferentialAction.Restrict);

            // The column now holds contact ids only because the update above replaced each
            // instalment id with its instalment's contact. Added with Restrict, so a contact with
            // payments cannot be deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_TbPagamenti_TbContatti_IdContatto",
                table: "TbPagamenti",
                column: "IdContatto",
                principalTable: "TbContatti",
                principalColumn: "IdContatto",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
