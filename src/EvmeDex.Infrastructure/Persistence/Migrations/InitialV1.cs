/*
 * Creates the first SQLite schema for the program. The tables are TbContatti, TbArchivi, TbFatture
 * with its lines and TbScadenze, TbPagamenti against those scadenze, TbDdt with its lines, the
 * TbFattureDdt link table, and the standalone TbAzienda. Up creates every referenced table before
 * any table whose foreign key points at it, then adds the indexes. Down drops each dependent table
 * before the table it references, so neither direction trips a foreign key. Most relations use
 * Restrict, so a referenced row cannot be deleted while children remain, except that
 * TbFattureRighe and TbDdtRighe rows go with their parent. Amounts and rates are stored as 64-bit
 * integers and dates as text.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Sqlite.Metadata;

#nullable disable

namespace EvmeDex.Infrastructure.Persistence.Migrations
{
    /// <inheritdoc />
    public partial class InitialV1 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // TbContatti has no foreign keys and is referenced by TbFatture, TbScadenze and TbDdt,
            // so it must exist before them. The column types are plain TEXT, so SQLite does not
            // enforce these maxLength values and a longer string is still stored unless something
            // outside the database rejects it. Only RagioneSociale and Nazione are NOT NULL, and
            // Nazione has no default, so every insert must supply it.
            migrationBuilder.CreateTable(
                name: "TbContatti",
                columns: table => new
                {
                    IdContatto = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Attivo = table.Column<bool>(type: "INTEGER", nullable: false),
                    Cap = table.Column<string>(type: "TEXT", maxLength: 10, nullable: true),
                    CodiceDestinatario = table.Column<string>(type: "TEXT", maxLength: 7, nullable: true),
                    CodiceFiscale = table.Column<string>(type: "TEXT", maxLength: 20, nullable: true),
                    Cognome = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    Comune = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    Email = table.Column<string>(type: "TEXT", maxLength: 254, nullable: true),
                    Indirizzo = table.Column<string>(type: "TEXT", maxLength: 250, nullable: true),
                    Nazione = table.Column<string>(type: "TEXT", maxLength: 2, nullable: false),
                    Nome = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    PartitaIva = table.Column<string>(type: "TEXT", maxLength: 20, nullable: true),
                    Pec = table.Column<string>(type: "TEXT", maxLength: 254, nullable: true),
                    Provincia = table.Column<string>(type: "TEXT", maxLength: 5, nullable: true),
                    RagioneSociale = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    Telefono = table.Column<string>(type: "TEXT", maxLength: 50, nullable: true)
                },
                constraints: table =>
                {
                    // The Sqlite:Autoincrement annotation makes this INTEGER PRIMARY KEY
                    // AUTOINCREMENT, so SQLite never reuses an id. If rows 1 to 7 exist and 7 is
                    // deleted, the next insert gets 8, not 7.
                    table.PrimaryKey("PK_TbContatti", x => x.IdContatto);
                });

            // TbArchivi keeps one row per Anno, enforced by UX_TbArchivi_Anno below. TbFatture and
            // TbDdt both reference it, so it is created before them.
            migrationBuilder.CreateTable(
                name: "TbArchivi",
                columns: table => new
                {
                    IdArchivio = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Anno = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TbArchivi", x => x.IdArchivio);
                });

            // TbFatture needs TbArchivi and TbContatti to exist already. Stato is a plain integer
            // with no check on its range. The three Totale columns are stored values that no
            // constraint ties to the TbFattureRighe rows, so any code that writes lines must keep
            // them in step. Data is a DateTime held in a TEXT column.
            migrationBuilder.CreateTable(
                name: "TbFatture",
                columns: table => new
                {
                    IdFattura = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IdArchivio = table.Column<int>(type: "INTEGER", nullable: false),
                    IdContatto = table.Column<int>(type: "INTEGER", nullable: false),
                    Data = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Note = table.Column<string>(type: "TEXT", maxLength: 2000, nullable: true),
                    Numero = table.Column<int>(type: "INTEGER", nullable: false),
                    Oggetto = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    Stato = table.Column<int>(type: "INTEGER", nullable: false),
                    TotaleDocumento = table.Column<long>(type: "INTEGER", nullable: false),
                    TotaleImponibile = table.Column<long>(type: "INTEGER", nullable: false),
                    TotaleIva = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TbFatture", x => x.IdFattura);
                    // Restrict means deleting a TbArchivi row fails while any TbFatture row still
                    // carries its IdArchivio. The children are neither cleared nor deleted.
                    table.ForeignKey(
                        name: "FK_TbFatture_TbArchivi_IdArchivio",
                        column: x => x.IdArchivio,
                        principalTable: "TbArchivi",
                        principalColumn: "IdArchivio",
                        onDelete: ReferentialAction.Restrict);
                    // A TbContatti row that any invoice references cannot be deleted until those
                    // invoices are gone.
                    table.ForeignKey(
                        name: "FK_TbFatture_TbContatti_IdContatto",
                        column: x => x.IdContatto,
                        principalTable: "TbContatti",
                        principalColumn: "IdContatto",
                        onDelete: ReferentialAction.Restrict);
                });

            // TbScadenze references both TbContatti and TbFatture. The schema does not require its
            // IdContatto to equal the IdContatto of the referenced invoice, so the two values are
            // stored independently.
            migrationBuilder.CreateTable(
                name: "TbScadenze",
                columns: table => new
                {
                    IdScadenza = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IdContatto = table.Column<int>(type: "INTEGER", nullable: false),
                    IdFattura = table.Column<int>(type: "INTEGER", nullable: false),
                    DataScadenza = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Importo = table.Column<long>(type: "INTEGER", nullable: false),
                    Note = table.Column<string>(type: "TEXT", maxLength: 1000, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TbScadenze", x => x.IdScadenza);
                    table.ForeignKey(
                        name: "FK_TbScadenze_TbContatti_IdContatto",
                        column: x => x.IdContatto,
                        principalTable: "TbContatti",
                        principalColumn: "IdContatto",
                        onDelete: ReferentialAction.Restrict);
                    // While a scadenza points at an invoice, deleting that invoice fails as a
                    // whole. Its TbFattureRighe rows are not removed either, even though their own
                    // relation cascades.
                    table.ForeignKey(
                        name: "FK_TbScadenze_TbFatture_IdFattura",
                        column: x => x.IdFattura,
                        principalTable: "TbFatture",
                        principalColumn: "IdFattura",
                        onDelete: ReferentialAction.Restrict);
                });

            // TbDdt has the same header shape as TbFatture, with the same two Restrict relations,
            // but has no stored totals. It adds Causale and Destinazione.
            migrationBuilder.CreateTable(
                name: "TbDdt",
                columns: table => new
                {
                    IdDdt = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IdArchivio = table.Column<int>(type: "INTEGER", nullable: false),
                    IdContatto = table.Column<int>(type: "INTEGER", nullable: false),
                    Causale = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    Data = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Destinazione = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    Note = table.Column<string>(type: "TEXT", maxLength: 2000, nullable: true),
                    Numero = table.Column<int>(type: "INTEGER", nullable: false),
                    Stato = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TbDdt", x => x.IdDdt);
                    // Deleting a TbArchivi row is blocked by TbDdt rows as well as by TbFatture
                    // rows.
                    table.ForeignKey(
                        name: "FK_TbDdt_TbArchivi_IdArchivio",
                        column: x => x.IdArchivio,
                        principalTable: "TbArchivi",
                        principalColumn: "IdArchivio",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_TbDdt_TbContatti_IdContatto",
                        column: x => x.IdContatto,
                        principalTable: "TbContatti",
                        principalColumn: "IdContatto",
                        onDelete: ReferentialAction.Restrict);
                });

            // TbPagamenti references only TbScadenze, so reaching the invoice or contact behind a
            // payment goes through TbScadenze. No constraint limits the sum of a scadenza's
            // payment Importo values to its own Importo.
            migrationBuilder.CreateTable(
                name: "TbPagamenti",
                columns: table => new
                {
                    IdPagamento = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IdScadenza = table.Column<int>(type: "INTEGER", nullable: false),
                    Data = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Importo = table.Column<long>(type: "INTEGER", nullable: false),
                    Metodo = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    Note = table.Column<string>(type: "TEXT", maxLength: 1000, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TbPagamenti", x => x.IdPagamento);
                    // A TbScadenze row that has payments cannot be deleted until those TbPagamenti
                    // rows are removed.
                    table.ForeignKey(
                        name: "FK_TbPagamenti_TbScadenze_IdScadenza",
                        column: x => x.IdScadenza,
                        principalTable: "TbScadenze",
                        principalColumn: "IdScadenza",
                        onDelete: ReferentialAction.Restrict);
                });

            // AliquotaIva, Quantita, PrezzoUnitario and ScontoPercentuale are integers, so any
            // fractional quantity or rate must be scaled outside the database. Imponibile, Imposta
            // and Totale are stored, not computed by SQLite.
            migrationBuilder.CreateTable(
                name: "TbFattureRighe",
                columns: table => new
                {
                    IdRigaFattura = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IdFattura = table.Column<int>(type: "INTEGER", nullable: false),
                    AliquotaIva = table.Column<long>(type: "INTEGER", nullable: false),
                    Descrizione = table.Column<string>(type: "TEXT", maxLength: 2000, nullable: false),
                    Imponibile = table.Column<long>(type: "INTEGER", nullable: false),
                    Imposta = table.Column<long>(type: "INTEGER", nullable: false),
                    Ordine = table.Column<int>(type: "INTEGER", nullable: false),
                    PrezzoUnitario = table.Column<long>(type: "INTEGER", nullable: false),
                    Quantita = table.Column<long>(type: "INTEGER", nullable: false),
                    ScontoPercentuale = table.Column<long>(type: "INTEGER", nullable: false),
                    Totale = table.Column<long>(type: "INTEGER", nullable: false),
                    UnitaMisura = table.Column<string>(type: "TEXT", maxLength: 10, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TbFattureRighe", x => x.IdRigaFattura);
                    // Cascade means deleting a TbFatture row also deletes its lines in the same
                    // operation. This happens only once no Restrict relation from TbScadenze or
                    // TbFattureDdt blocks the delete.
                    table.ForeignKey(
                        name: "FK_TbFattureRighe_TbFatture_IdFattura",
                        column: x => x.IdFattura,
                        principalTable: "TbFatture",
                        principalColumn: "IdFattura",
                        onDelete: ReferentialAction.Cascade);
                });

            // TbFattureDdt has no id of its own and links TbFatture and TbDdt many-to-many. One
            // invoice can list several Ddt and one Ddt can appear on several invoices.
            migrationBuilder.CreateTable(
                name: "TbFattureDdt",
                columns: table => new
                {
                    IdFattura = table.Column<int>(type: "INTEGER", nullable: false),
                    IdDdt = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key allows each (IdFattura, IdDdt) pair only once. Its leading
                    // IdFattura column also serves lookups by invoice, which is why only IdDdt
                    // gets a separate index below.
                    table.PrimaryKey("PK_TbFattureDdt", x => new { x.IdFattura, x.IdDdt });
                    // Both sides use Restrict, so link rows must be deleted before either the Ddt
                    // or the invoice they join.
                    table.ForeignKey(
                        name: "FK_TbFattureDdt_TbDdt_IdDdt",
                        column: x => x.IdDdt,
                        principalTable: "TbDdt",
                        principalColumn: "IdDdt",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_TbFattureDdt_TbFatture_IdFattura",
                        column: x => x.IdFattura,
                        principalTable: "TbFatture",
                        principalColumn: "IdFattura",
                        onDelete: ReferentialAction.Restrict);
                });

            // Unlike TbFattureRighe, AliquotaIva and PrezzoUnitario are nullable here, so a Ddt
            // line can be stored without them. No line totals are kept.
            migrationBuilder.CreateTable(
                name: "TbDdtRighe",
                columns: table => new
                {
                    IdRigaDdt = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IdDdt = table.Column<int>(type: "INTEGER", nullable: false),
                    AliquotaIva = table.Column<long>(type: "INTEGER", nullable: true),
                    Descrizione = table.Column<string>(type: "TEXT", maxLength: 2000, nullable: false),
                    Ordine = table.Column<int>(type: "INTEGER", nullable: false),
                    PrezzoUnitario = table.Column<long>(type: "INTEGER", nullable: true),
                    Quantita = table.Column<long>(type: "INTEGER", nullable: false),
                    UnitaMisura = table.Column<string>(type: "TEXT", maxLength: 10, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TbDdtRighe", x => x.IdRigaDdt);
                    // Deleting a TbDdt row removes its lines too. This happens only if no
                    // TbFattureDdt row still references that Ddt.
                    table.ForeignKey(
                        name: "FK_TbDdtRighe_TbDdt_IdDdt",
                        column: x => x.IdDdt,
                        principalTable: "TbDdt",
                        principalColumn: "IdDdt",
                        onDelete: ReferentialAction.Cascade);
                });

            // TbAzienda has no relations. IdArticoloSpesaSepa is a nullable integer without a
            // foreign key, so nothing checks that it matches an existing row. Nothing limits the
            // table to one row. The defaultValue entries apply only when an INSERT leaves the
            // column out, and the bool defaults are stored as the integer 1.
            migrationBuilder.CreateTable(
                name: "TbAzienda",
                columns: table => new
                {
                    IdAzienda = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CAP = table.Column<string>(type: "TEXT", maxLength: 10, nullable: true),
                    CapitaleSociale = table.Column<long>(type: "INTEGER", nullable: true),
                    Cellulare = table.Column<string>(type: "TEXT", maxLength: 50, nullable: true),
                    CodiceFiscale = table.Column<string>(type: "TEXT", maxLength: 20, nullable: true),
                    CodiceNazione = table.Column<string>(type: "TEXT", maxLength: 2, nullable: false, defaultValue: "IT"),
                    CodiceSDI = table.Column<string>(type: "TEXT", maxLength: 20, nullable: true),
                    Comune = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    CreditorIdentifier = table.Column<string>(type: "TEXT", maxLength: 50, nullable: true),
                    DataCreazione = table.Column<DateTime>(type: "TEXT", nullable: false),
                    DataModifica = table.Column<DateTime>(type: "TEXT", nullable: true),
                    EmailAddress = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    EmailConsulente = table.Column<string>(type: "TEXT", maxLength: 50, nullable: true),
                    EmailIMAPPort = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 993),
                    EmailIMAPServer = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false, defaultValue: "imaps.aruba.it"),
                    EmailPassword = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    EmailSMTPPort = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 465),
                    EmailSMTPSSL = table.Column<bool>(type: "INTEGER", nullable: false, defaultValue: true),
                    EmailSMTPServer = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false, defaultValue: "smtps.aruba.it"),
                    EmailUserName = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    IBAN = table.Column<string>(type: "TEXT", maxLength: 34, nullable: true),
                    IdArticoloSpesaSepa = table.Column<int>(type: "INTEGER", nullable: true),
                    ImportoSpesaSepa = table.Column<long>(type: "INTEGER", nullable: false, defaultValue: 0L),
                    Indirizzo = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    Logo = table.Column<byte[]>(type: "BLOB", nullable: true),
                    Nazione = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    Note = table.Column<string>(type: "TEXT", nullable: true),
                    PECAddress = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    PECIMAPPort = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 993),
                    PECIMAPServer = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false, defaultValue: "imaps.pec.aruba.it"),
                    PECPassword = table.Column<string>(type: "TEXT", maxLength: 100, nullable: true),
                    PECSMTPPort = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 465),
                    PECSMTPSSL = table.Column<bool>(type: "INTEGER", nullable: false, defaultValue: true),
                    PECSMTPServer = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false, defaultValue: "smtps.pec.aruba.it"),
                    PECUserName = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    PartitaIVA = table.Column<string>(type: "TEXT", maxLength: 20, nullable: true),
                    Provincia = table.Column<string>(type: "TEXT", maxLength: 10, nullable: true),
                    REA = table.Column<string>(type: "TEXT", maxLength: 50, nullable: true),
                    RagioneSociale = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    RegimeFiscale = table.Column<string>(type: "TEXT", maxLength: 10, nullable: true),
                    SharedDataPassword = table.Column<string>(type: "TEXT", maxLength: 50, nullable: true),
                    SharedDataPath = table.Column<string>(type: "TEXT", maxLength: 500, nullable: true),
                    SharedDataUser = table.Column<string>(type: "TEXT", maxLength: 50, nullable: true),
                    SitoWeb = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    Telefono = table.Column<string>(type: "TEXT", maxLength: 50, nullable: true)
                },
                constraints: table =>
                {
                    // Like the other keys, IdAzienda autoincrements and is never reused after a
                    // delete.
                    table.PrimaryKey("PK_TbAzienda", x => x.IdAzienda);
                });

            // A second TbArchivi row with an Anno already present fails with a unique constraint
            // error, so each Anno maps to exactly one IdArchivio.
            migrationBuilder.CreateIndex(
                name: "UX_TbArchivi_Anno",
                table: "TbArchivi",
                column: "Anno",
                unique: true);

            // This index speeds up lookups and Restrict checks by contact. IdArchivio needs no
            // separate index because UX_TbDdt_ArchivioNumero starts with it.
            migrationBuilder.CreateIndex(
                name: "IX_TbDdt_IdContatto",
                table: "TbDdt",
                column: "IdContatto");

            // Numero is unique only within one archive. Numero 5 may exist under two IdArchivio
            // values, but a second Ddt numbered 5 in the same archive is rejected. Nothing here
            // makes the numbers consecutive.
            migrationBuilder.CreateIndex(
                name: "UX_TbDdt_ArchivioNumero",
                table: "TbDdt",
                columns: new[] { "IdArchivio", "Numero" },
                unique: true);

            // Ordine is unique per Ddt. Swapping the Ordine of two lines by updating one row at a
            // time collides on the first update unless a temporary free value is used.
            migrationBuilder.CreateIndex(
                name: "UX_TbDdtRighe_DdtOrdine",
                table: "TbDdtRighe",
                columns: new[] { "IdDdt", "Ordine" },
                unique: true);

            // TbFatture gets an index only for IdContatto. Its IdArchivio column is already
            // covered by the leading column of UX_TbFatture_ArchivioNumero.
            migrationBuilder.CreateIndex(
                name: "IX_TbFatture_IdContatto",
                table: "TbFatture",
                column: "IdContatto");

            // Same rule as for TbDdt: invoice 5 may exist in two archives but not twice in one.
            // The two numbering sequences are independent of each other.
            migrationBuilder.CreateIndex(
                name: "UX_TbFatture_ArchivioNumero",
                table: "TbFatture",
                columns: new[] { "IdArchivio", "Numero" },
                unique: true);

            // This index covers lookups of invoices by Ddt, which the composite primary key cannot
            // serve because IdDdt is its second column.
            migrationBuilder.CreateIndex(
                name: "IX_TbFattureDdt_IdDdt",
                table: "TbFattureDdt",
                column: "IdDdt");

            // Each invoice can hold only one line per Ordine value, so inserting or renumbering
            // lines must avoid reusing a taken position.
            migrationBuilder.CreateIndex(
                name: "UX_TbFattureRighe_FatturaOrdine",
                table: "TbFattureRighe",
                columns: new[] { "IdFattura", "Ordine" },
                unique: true);

            // This index serves lookups of payments by scadenza and the Restrict check when a
            // TbScadenze row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_TbPagamenti_IdScadenza",
                table: "TbPagamenti",
                column: "IdScadenza");

            // This indexes TbScadenze by contact, matching the Restrict relation to TbContatti.
            migrationBuilder.CreateIndex(
                name: "IX_TbScadenze_IdContatto",
                table: "TbScadenze",
                column: "IdContatto");

            // This indexes TbScadenze by invoice, which the Restrict check on TbFatture deletes
            // relies on.
            migrationBuilder.CreateIndex(
                name: "IX_TbScadenze_IdFattura",
                table: "TbScadenze",
                column: "IdFattura");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // TbAzienda has no relations, so dropping it first does not depend on the order of the
            // rest.
            migrationBuilder.DropTable(
                name: "TbAzienda");

            migrationBuilder.DropTable(
                name: "TbDdtRighe");

            // TbFattureDdt must go before both TbDdt and TbFatture, since it references each of
            // them.
            migrationBuilder.DropTable(
                name: "TbFattureDdt");

            migrationBuilder.DropTable(
                name: "TbFattureRighe");

            // TbPagamenti is dropped before TbScadenze, the table it references.
            migrationBuilder.DropTable(
                name: "TbPagamenti");

            // TbDdt is dropped only after its dependents, TbDdtRighe and TbFattureDdt, are gone.
            migrationBuilder.DropTable(
                name: "TbDdt");

            migrationBuilder.DropTable(
                name: "TbScadenze");

            // TbFatture comes after all three of its dependents: TbFattureRighe, TbFattureDdt and
            // TbScadenze.
            migrationBuilder.DropTable(
                name: "TbFatture");

            // TbArchivi and TbContatti are principals for the other tables, so they are dropped
            // last, once nothing references them.
            migrationBuilder.DropTable(
                name: "TbArchivi");

            migrationBuilder.DropTable(
                name: "TbContatti");
        }
    }
}
