/*
 * Adds to TbFatture a nullable IdFatturaOrigine column that points back at another row of the same
 * table, plus a required integer Tipo column, and removes both on rollback. Up creates the two
 * columns, then an index and a self-referencing foreign key on IdFatturaOrigine. Down drops these
 * in reverse order, since the key and the index depend on the column. BuildTargetModel describes
 * every entity, key, index and relationship of EvmeDexDbContext as it stands after Up, and EF Core
 * uses it as this migration's target model. The two class attributes bind the migration to that
 * context and give the identifier that orders it and records it as applied.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace EvmeDex.Infrastructure.Persistence.Migrations
{
    using System;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    /// <inheritdoc />
    [DbContext(typeof(EvmeDexDbContext))]
    [Migration("20260916140101_CreditNotes")]
    public class CreditNotes : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so every invoice already in the table gets NULL here, meaning it is linked
            // to no other invoice. The INTEGER type matches the IdFattura key it will reference,
            // which the foreign key added below requires.
            migrationBuilder.AddColumn<int>(
                name: "IdFatturaOrigine",
                table: "TbFatture",
                type: "INTEGER",
                nullable: true);

            // A NOT NULL column added to a table that already holds rows needs a value for those
            // rows, so each existing invoice gets 0. New rows get 0 only when the insert leaves
            // the column out. The model below maps this column to an int property named Tipo.
            migrationBuilder.AddColumn<int>(
                name: "Tipo",
                table: "TbFatture",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0);

            // Indexes the new column, so that finding every invoice whose IdFatturaOrigine equals
            // a given IdFattura does not scan the table. The database also uses it when it checks
            // the foreign key on deletes. The name must match both the DropIndex in Down and the
            // index the model declares on Fattura.
            migrationBuilder.CreateIndex(
                name: "IX_TbFatture_IdFatturaOrigine",
                table: "TbFatture",
                column: "IdFatturaOrigine");

            // A self-reference: both ends are TbFatture. With Restrict, if invoice 9 has
            // IdFatturaOrigine = 5, then deleting invoice 5 fails while row 9 still points at it.
            // Deleting row 9, or setting its IdFatturaOrigine to NULL, removes that block. A NULL
            // value references nothing and is never checked.
            migrationBuilder.AddForeignKey(
                name: "FK_TbFatture_TbFatture_IdFatturaOrigine",
                table: "TbFatture",
                column: "IdFatturaOrigine",
                principalTable: "TbFatture",
                principalColumn: "IdFattura",
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key goes first, because it depends on the column dropped further down.
            // Its name must be exactly the one used in Up, or the drop finds no constraint.
            migrationBuilder.DropForeignKey(
                name: "FK_TbFatture_TbFatture_IdFatturaOrigine",
                table: "TbFatture");

            // The index is dropped before its column, for the same reason the foreign key was.
            migrationBuilder.DropIndex(
                name: "IX_TbFatture_IdFatturaOrigine",
                table: "TbFatture");

            // Dropping the column discards every link from an invoice to its origin invoice, so a
            // rollback does not keep these links.
            migrationBuilder.DropColumn(
                name: "IdFatturaOrigine",
                table: "TbFatture");

            // Dropping Tipo discards the stored type values. If Up runs again, every row starts
            // over at the default of 0.
            migrationBuilder.DropColumn(
                name: "Tipo",
                table: "TbFatture");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Sets an annotation on the model itself. It creates no table, column or constraint in
            // the database.
            modelBuilder.HasAnnotation("ProductVersion", "10.0.9");

            // Entities are named here by their full type-name strings, not by CLR types, so this
            // description of the model stays fixed even if the domain classes change later. This
            // block holds only columns, the key and indexes; relationships are set in a later pass
            // over the same entities.
            modelBuilder.Entity("EvmeDex.Domain.Entities.AliquotaIva", b =>
                {
                    // ValueGeneratedOnAdd on an int key means the database assigns the value on
                    // insert. An entity saved with IdAliquotaIva = 0 gets its real key back only
                    // after SaveChanges.
                    b.Property<int>("IdAliquotaIva")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Bool properties in this model live in INTEGER columns, with false stored as
                    // 0 and true as 1.
                    b.Property<bool>("Attiva")
                        .HasColumnType("INTEGER");

                    // Required and capped at 20 characters. Because of the unique index below,
                    // each code may appear on only one row.
                    b.Property<string>("Codice")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    b.Property<string>("Descrizione")
                        .IsRequired()
                        .HasMaxLength(150)
                        .HasColumnType("TEXT");

                    // Capped at a single character.
                    b.Property<string>("Esigibilita")
                        .IsRequired()
                        .HasMaxLength(1)
                        .HasColumnType("TEXT");

                    // Natura is optional, unlike Codice, Descrizione and Esigibilita, so a rate
                    // may be saved without it.
                    b.Property<string>("Natura")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<string>("Note")
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    // Percentuale is a 64-bit integer, not a decimal. This model fixes no scale
                    // for it, so any code that reads or writes it must agree on one.
                    b.Property<long>("Percentuale")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Predefinita")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdAliquotaIva");

                    // A second row with an existing Codice fails at the database when it is saved.
                    // The index has an explicit name instead of the default one, and later
                    // migrations that touch it must use that name.
                    b.HasIndex("Codice")
                        .IsUnique()
                        .HasDatabaseName("UX_TbAliquoteIva_Codice");

                    // Passing a null schema leaves the table in the database's default schema,
                    // with only its name set.
                    b.ToTable("TbAliquoteIva", (string)null);
                });

            // Links one payment to one scadenza with an Importo. Its two relationships and their
            // delete rules are set in the relationship pass further down.
            modelBuilder.Entity("EvmeDex.Domain.Entities.AllocazionePagamento", b =>
                {
                    b.Property<int>("IdAllocazionePagamento")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdPagamento")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdScadenza")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Importo")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdAllocazionePagamento");

                    // This index is needed even though the unique pair below contains IdScadenza.
                    // That index leads with IdPagamento, so it cannot serve lookups or foreign-key
                    // checks on IdScadenza alone.
                    b.HasIndex("IdScadenza");

                    // At most one allocation row per (payment, scadenza) pair. Allocating payment
                    // 3 to scadenza 7 twice fails on the second insert, so a larger amount must be
                    // recorded by changing Importo on the existing row.
                    b.HasIndex("IdPagamento", "IdScadenza")
                        .IsUnique();

                    b.ToTable("TbPagamentiAllocazioni", (string)null);
                });

            // One row per Anno. Documents and numbering counters below point at it through
            // IdArchivio.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Archivio", b =>
                {
                    b.Property<int>("IdArchivio")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("Anno")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdArchivio")
                        .HasName("PK_TbArchivi");

                    // The unique index allows only one archive for each Anno value. Inserting a
                    // second row with the same year fails.
                    b.HasIndex("Anno")
                        .IsUnique()
                        .HasDatabaseName("UX_TbArchivi_Anno");

                    b.ToTable("TbArchivi", (string)null);
                });

            // Holds the company's details, the settings for its mail and PEC accounts, and its
            // payment data. No relationship in this model points to or from it.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Azienda", b =>
                {
                    b.Property<int>("IdAzienda")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("CAP")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<long?>("CapitaleSociale")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Cellulare")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    b.Property<string>("CodiceFiscale")
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    // String-typed, so its CLR default is null. If an insert leaves it null, EF
                    // omits the column and the database stores the default "IT". Any other value,
                    // including an empty string, is written as given.
                    b.Property<string>("CodiceNazione")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(2)
                        .HasColumnType("TEXT")
                        .HasDefaultValue("IT");

                    b.Property<string>("CodiceSDI")
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    b.Property<string>("Comune")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("CreditorIdentifier")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("DataCreazione")
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("DataModifica")
                        .HasColumnType("TEXT");

                    b.Property<string>("EmailAddress")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<string>("EmailConsulente")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    // With a database default, EF leaves the column out of the INSERT whenever the
                    // property holds its CLR default. A port left at 0 is therefore stored as 993,
                    // the standard IMAP-over-TLS port. Any other value is written unchanged. The
                    // SMTP ports below behave the same way with 465.
                    b.Property<int>("EmailIMAPPort")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(993);

                    b.Property<string>("EmailIMAPServer")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(50)
                        .HasColumnType("TEXT")
                        .HasDefaultValue("imaps.aruba.it");

                    // Stored as plain TEXT of up to 1000 characters. The model applies no
                    // conversion, so the stored value is whatever the entity holds. The same
                    // applies to the PEC and shared-data passwords.
                    b.Property<string>("EmailPassword")
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.Property<int>("EmailSMTPPort")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(465);

                    // For a bool with a default of true, false is the CLR default. So a new row
                    // saved with EmailSMTPSSL = false has the column left out, and the database
                    // stores true. An existing row updated to false does store false. PECSMTPSSL
                    // behaves the same way.
                    b.Property<bool>("EmailSMTPSSL")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(true);

                    b.Property<string>("EmailSMTPServer")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(50)
                        .HasColumnType("TEXT")
                        .HasDefaultValue("smtps.aruba.it");

                    b.Property<string>("EmailUserName")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<string>("IBAN")
                        .HasMaxLength(34)
                        .HasColumnType("TEXT");

                    // A plain nullable integer. No relationship in this model refers to it, so the
                    // database does not check that it matches any row.
                    b.Property<int?>("IdArticoloSpesaSepa")
                        .HasColumnType("INTEGER");

                    // Here the database default 0 equals the CLR default of a long. Leaving the
                    // property unset and setting it to 0 therefore store the same value.
                    b.Property<long>("ImportoSpesaSepa")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(0L);

                    b.Property<string>("Indirizzo")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    // Stored as BLOB with no length limit, unlike the capped TEXT columns around
                    // it.
                    b.Property<byte[]>("Logo")
                        .HasColumnType("BLOB");

                    b.Property<string>("Nazione")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("Note")
                        .HasColumnType("TEXT");

                    b.Property<string>("PECAddress")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<int>("PECIMAPPort")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(993);

                    b.Property<string>("PECIMAPServer")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(50)
                        .HasColumnType("TEXT")
                        .HasDefaultValue("imaps.pec.aruba.it");

                    b.Property<string>("PECPassword")
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.Property<int>("PECSMTPPort")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(465);

                    b.Property<bool>("PECSMTPSSL")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(true);

                    b.Property<string>("PECSMTPServer")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(50)
                        .HasColumnType("TEXT")
                        .HasDefaultValue("smtps.pec.aruba.it");

                    b.Property<string>("PECUserName")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<string>("PartitaIVA")
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    b.Property<string>("Provincia")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<string>("REA")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    // RagioneSociale is the only required free-text field of this entity without a
                    // database default. An insert where it is null is rejected.
                    b.Property<string>("RagioneSociale")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<string>("RegimeFiscale")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<string>("SharedDataPassword")
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.Property<string>("SharedDataPath")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<string>("SharedDataUser")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    b.Property<string>("SitoWeb")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<string>("Telefono")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    // HasName gives the primary-key constraint an explicit name. Entities that
                    // call HasKey without HasName, such as AliquotaIva, keep the default
                    // constraint name.
                    b.HasKey("IdAzienda")
                        .HasName("PK_TbAzienda");

                    b.ToTable("TbAzienda", (string)null);
                });

            // Holds customers and other parties. Documents, scadenze and payments point at it, and
            // it optionally points at a default rate and a default payment type.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Contatto", b =>
                {
                    b.Property<int>("IdContatto")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Attivo")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Cap")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<string>("Cellulare")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    // Capped at 7 characters, and the ClienteSnapshot columns in the document
                    // tables use the same limit. Keeping both limits equal lets a contact's value
                    // always fit in a snapshot.
                    b.Property<string>("CodiceDestinatario")
                        .HasMaxLength(7)
                        .HasColumnType("TEXT");

                    b.Property<string>("CodiceFiscale")
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    b.Property<string>("Cognome")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("Comune")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("Email")
                        .HasMaxLength(254)
                        .HasColumnType("TEXT");

                    b.Property<int?>("IdAliquotaIvaPredefinita")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("IdTipoPagamentoPredefinito")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Indirizzo")
                        .HasMaxLength(250)
                        .HasColumnType("TEXT");

                    // Required and capped at 2 characters. Unlike the CodiceNazione field of
                    // Azienda, it has no database default, so a new contact must supply it.
                    b.Property<string>("Nazione")
                        .IsRequired()
                        .HasMaxLength(2)
                        .HasColumnType("TEXT");

                    b.Property<string>("Nome")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("Note")
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    b.Property<string>("PartitaIva")
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    b.Property<string>("Pec")
                        .HasMaxLength(254)
                        .HasColumnType("TEXT");

                    b.Property<string>("Provincia")
                        .HasMaxLength(5)
                        .HasColumnType("TEXT");

                    b.Property<string>("RagioneSociale")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<string>("Telefono")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    // An int column. The meaning of its values is not defined in this model, so it
                    // is stored without any check.
                    b.Property<int>("TipoSoggetto")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdContatto")
                        .HasName("PK_TbContatti");

                    // One index for each optional foreign-key column. The database uses them when
                    // it checks deletes of a rate or a payment type still named as a contact's
                    // default.
                    b.HasIndex("IdAliquotaIvaPredefinita");

                    b.HasIndex("IdTipoPagamentoPredefinito");

                    b.ToTable("TbContatti", (string)null);
                });

            // The delivery-note header. Its recipient data is copied into the ClienteSnapshot
            // columns configured later, so the document keeps the details it was issued with even
            // if the contact changes.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Ddt", b =>
                {
                    b.Property<int>("IdDdt")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("AspettoEsteriore")
                        .HasColumnType("TEXT");

                    b.Property<string>("CapDestinazione")
                        .HasColumnType("TEXT");

                    b.Property<string>("Causale")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<string>("ComuneDestinazione")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("Data")
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("DataInizioTrasporto")
                        .HasColumnType("TEXT");

                    b.Property<string>("Destinazione")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<int>("IdArchivio")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdContatto")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("IdPreventivoOrigine")
                        .HasColumnType("INTEGER");

                    b.Property<string>("IndirizzoDestinazione")
                        .HasColumnType("TEXT");

                    b.Property<string>("NazioneDestinazione")
                        .HasColumnType("TEXT");

                    b.Property<string>("Note")
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    // Numero is nullable, so a row can exist before it has a number. It takes part
                    // in the unique index below together with IdArchivio and Sezionale.
                    b.Property<int?>("Numero")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("NumeroColli")
                        .HasColumnType("INTEGER");

                    // A nullable TimeSpan kept in a TEXT column. It is stored apart from the date
                    // in DataInizioTrasporto.
                    b.Property<TimeSpan?>("OraInizioTrasporto")
                        .HasColumnType("TEXT");

                    b.Property<long?>("Peso")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Porto")
                        .HasColumnType("TEXT");

                    b.Property<string>("ProvinciaDestinazione")
                        .HasColumnType("TEXT");

                    b.Property<string>("Sezionale")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<int>("Stato")
                        .HasColumnType("INTEGER");

                    b.Property<string>("UnitaPeso")
                        .HasColumnType("TEXT");

                    b.Property<string>("Vettore")
                        .HasColumnType("TEXT");

                    b.HasKey("IdDdt")
                        .HasName("PK_TbDdt");

                    b.HasIndex("IdContatto");

                    b.HasIndex("IdPreventivoOrigine");

                    // No two delivery notes may share the same archive, sezionale and number. For
                    // example, (archive 1, "A", 12) can exist only once. Whether several rows
                    // whose Numero is null may share an archive and sezionale depends on how the
                    // database treats NULL in unique indexes.
                    b.HasIndex("IdArchivio", "Sezionale", "Numero")
                        .IsUnique()
                        .HasDatabaseName("UX_TbDdt_ArchivioNumero");

                    b.ToTable("TbDdt", (string)null);
                });

            // The invoice header. IdFatturaOrigine and Tipo, the two columns added by Up, appear
            // here with the same types and nullability, which is what keeps this model in step
            // with the schema.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Fattura", b =>
                {
                    b.Property<int>("IdFattura")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<long>("Arrotondamento")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Bollo")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Causale")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("Data")
                        .HasColumnType("TEXT");

                    b.Property<bool>("EmailInviata")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdArchivio")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdContatto")
                        .HasColumnType("INTEGER");

                    // Nullable int, matching the nullable INTEGER column added in Up. A null means
                    // the invoice points at no origin invoice.
                    b.Property<int?>("IdFatturaOrigine")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("IdPreventivoOrigine")
                        .HasColumnType("INTEGER");

                    // Unlike on Preventivo, the payment-type key here is a required int. Every
                    // invoice must reference a TipoPagamento row.
                    b.Property<int>("IdTipoPagamento")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Note")
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    b.Property<int?>("Numero")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Oggetto")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<string>("RiferimentoOrdine")
                        .HasColumnType("TEXT");

                    // Amounts and percentages on the header are 64-bit integers. This model fixes
                    // no scale for them, so the code that computes the totals must use one agreed
                    // scale for every field.
                    b.Property<long>("ScontoGlobalePercentuale")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Sezionale")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<long>("Spese")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Stato")
                        .HasColumnType("INTEGER");

                    // Non-nullable int, matching the NOT NULL column with a default of 0 added in
                    // Up.
                    b.Property<int>("Tipo")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleDocumento")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleImponibile")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleIva")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleLordo")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleSconti")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("XmlGenerato")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdFattura")
                        .HasName("PK_TbFatture");

                    b.HasIndex("IdContatto");

                    // Matches the IX_TbFatture_IdFatturaOrigine index created in Up. Here it keeps
                    // the default name, so both places resolve to the same index.
                    b.HasIndex("IdFatturaOrigine");

                    b.HasIndex("IdPreventivoOrigine");

                    b.HasIndex("IdTipoPagamento");

                    // Invoice numbers are unique per archive and sezionale, in the same way as for
                    // delivery notes and quotes. A credit note is a row of this same table, so it
                    // shares that number sequence.
                    b.HasIndex("IdArchivio", "Sezionale", "Numero")
                        .IsUnique()
                        .HasDatabaseName("UX_TbFatture_ArchivioNumero");

                    b.ToTable("TbFatture", (string)null);
                });

            // A join entity between invoices and delivery notes. It has no key of its own, since
            // the pair of ids is the key.
            modelBuilder.Entity("EvmeDex.Domain.Entities.FatturaDdt", b =>
                {
                    b.Property<int>("IdFattura")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdDdt")
                        .HasColumnType("INTEGER");

                    // The composite key stops the same invoice and delivery note from being linked
                    // twice.
                    b.HasKey("IdFattura", "IdDdt")
                        .HasName("PK_TbFattureDdt");

                    // The key leads with IdFattura, so this extra index serves lookups and
                    // foreign-key checks by IdDdt alone.
                    b.HasIndex("IdDdt");

                    b.ToTable("TbFattureDdt", (string)null);
                });

            // A numbering counter. It holds the last number used for one combination of archive,
            // document type and sezionale.
            modelBuilder.Entity("EvmeDex.Domain.Entities.NumeratoreDocumento", b =>
                {
                    b.Property<int>("IdNumeratoreDocumento")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdArchivio")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Sezionale")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<int>("TipoDocumento")
                        .HasColumnType("INTEGER");

                    // Holds the last number issued. The next document gets this value plus one, if
                    // the caller follows that rule; the model itself does not enforce it.
                    b.Property<int>("UltimoNumero")
                        .HasColumnType("INTEGER");

                    // As a concurrency token, the original Versione value is added to the WHERE
                    // clause of every UPDATE on this row. If another writer changed it in the
                    // meantime, no row matches and SaveChanges throws
                    // DbUpdateConcurrencyException. EF only compares the value and does not assign
                    // a new one, so the saving code must change it.
                    b.Property<int>("Versione")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    b.HasKey("IdNumeratoreDocumento");

                    // Exactly one counter per archive, document type and sezionale. Creating a
                    // second counter for the same triple fails.
                    b.HasIndex("IdArchivio", "TipoDocumento", "Sezionale")
                        .IsUnique();

                    b.ToTable("TbNumeratoriDocumento", (string)null);
                });

            // A payment received from a contact. It is split across scadenze through
            // AllocazionePagamento rows.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Pagamento", b =>
                {
                    b.Property<int>("IdPagamento")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // A bool flag on the row. The row is kept either way, and its allocations are
                    // not touched by the model when the flag changes.
                    b.Property<bool>("Annullato")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("Data")
                        .HasColumnType("TEXT");

                    b.Property<int>("IdContatto")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Importo")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Metodo")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("Note")
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.Property<string>("Riferimento")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.HasKey("IdPagamento")
                        .HasName("PK_TbPagamenti");

                    b.HasIndex("IdContatto");

                    b.ToTable("TbPagamenti", (string)null);
                });

            // The quote header. Delivery notes and invoices can point back at it through their
            // IdPreventivoOrigine columns.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Preventivo", b =>
                {
                    b.Property<int>("IdPreventivo")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<long>("Arrotondamento")
                        .HasColumnType("INTEGER");

                    b.Property<string>("CondizioniCommerciali")
                        .HasMaxLength(4000)
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("Data")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("DataValidita")
                        .HasColumnType("TEXT");

                    b.Property<int>("IdArchivio")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdContatto")
                        .HasColumnType("INTEGER");

                    // Nullable here, so a quote can have no payment type, while an invoice must
                    // have one.
                    b.Property<int?>("IdTipoPagamento")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Note")
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    b.Property<int?>("Numero")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Oggetto")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<long>("ScontoGlobalePercentuale")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Sezionale")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<long>("Spese")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Stato")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleDocumento")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleImponibile")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleIva")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleLordo")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleSconti")
                        .HasColumnType("INTEGER");

                    // No HasName call, so the primary key keeps the default constraint name. The
                    // same holds for the unique index below, which has no explicit database name.
                    b.HasKey("IdPreventivo");

                    b.HasIndex("IdContatto");

                    b.HasIndex("IdTipoPagamento");

                    b.HasIndex("IdArchivio", "Sezionale", "Numero")
                        .IsUnique();

                    b.ToTable("TbPreventivi", (string)null);
                });

            // A delivery-note line. Its price fields are nullable, unlike those of invoice and
            // quote lines.
            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaDdt", b =>
                {
                    b.Property<int>("IdRigaDdt")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // A nullable numeric rate copied onto the line. It is separate from the
                    // optional IdAliquotaIva link below, so the line keeps its own value even if
                    // the rate row changes.
                    b.Property<long?>("AliquotaIva")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Descrizione")
                        .IsRequired()
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    b.Property<int?>("IdAliquotaIva")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdDdt")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("IdRigaPreventivoOrigine")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Ordine")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("PrezzoUnitario")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Quantita")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("ScontoPercentuale")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("TotaleIndicativo")
                        .HasColumnType("INTEGER");

                    b.Property<string>("UnitaMisura")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.HasKey("IdRigaDdt")
                        .HasName("PK_TbDdtRighe");

                    b.HasIndex("IdAliquotaIva");

                    b.HasIndex("IdRigaPreventivoOrigine");

                    // Ordine is unique within each delivery note, so two lines cannot share a
                    // position. Because the index leads with IdDdt, it also serves lookups by
                    // delivery note, and no separate index on IdDdt is declared.
                    b.HasIndex("IdDdt", "Ordine")
                        .IsUnique()
                        .HasDatabaseName("UX_TbDdtRighe_DdtOrdine");

                    b.ToTable("TbDdtRighe", (string)null);
                });

            // An invoice line. It can point back at the delivery-note line or the quote line it
            // came from.
            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaFattura", b =>
                {
                    b.Property<int>("IdRigaFattura")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Required here, unlike the nullable rate on a delivery-note line. Every
                    // invoice line must store a numeric rate.
                    b.Property<long>("AliquotaIva")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Descrizione")
                        .IsRequired()
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    b.Property<int?>("IdAliquotaIva")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdFattura")
                        .HasColumnType("INTEGER");

                    // An optional link to a delivery-note line, indexed below and set to Restrict
                    // in the relationship pass.
                    b.Property<int?>("IdRigaDdtOrigine")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("IdRigaPreventivoOrigine")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Imponibile")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Imposta")
                        .HasColumnType("INTEGER");

                    b.Property<string>("NaturaIva")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<int>("Ordine")
                        .HasColumnType("INTEGER");

                    b.Property<long>("PrezzoUnitario")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Quantita")
                        .HasColumnType("INTEGER");

                    b.Property<long>("ScontoPercentuale")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Totale")
                        .HasColumnType("INTEGER");

                    b.Property<string>("UnitaMisura")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.HasKey("IdRigaFattura")
                        .HasName("PK_TbFattureRighe");

                    b.HasIndex("IdAliquotaIva");

                    b.HasIndex("IdRigaDdtOrigine");

                    b.HasIndex("IdRigaPreventivoOrigine");

                    // Line positions are unique per invoice. The index leads with IdFattura, so it
                    // also covers lookups of an invoice's lines.
                    b.HasIndex("IdFattura", "Ordine")
                        .IsUnique()
                        .HasDatabaseName("UX_TbFattureRighe_FatturaOrdine");

                    b.ToTable("TbFattureRighe", (string)null);
                });

            // A quote line, laid out like an invoice line but without links to source lines.
            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaPreventivo", b =>
                {
                    b.Property<int>("IdRigaPreventivo")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<long>("AliquotaIva")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Descrizione")
                        .IsRequired()
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    b.Property<int?>("IdAliquotaIva")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdPreventivo")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Imponibile")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Imposta")
                        .HasColumnType("INTEGER");

                    b.Property<string>("NaturaIva")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<int>("Ordine")
                        .HasColumnType("INTEGER");

                    b.Property<long>("PrezzoUnitario")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Quantita")
                        .HasColumnType("INTEGER");

                    b.Property<long>("ScontoPercentuale")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Totale")
                        .HasColumnType("INTEGER");

                    b.Property<string>("UnitaMisura")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.HasKey("IdRigaPreventivo");

                    b.HasIndex("IdAliquotaIva");

                    // Each quote has one line per Ordine value.
                    b.HasIndex("IdPreventivo", "Ordine")
                        .IsUnique();

                    b.ToTable("TbPreventiviRighe", (string)null);
                });

            // One instalment due on an invoice. It also holds IdContatto directly, so due amounts
            // can be found per contact without joining through TbFatture.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Scadenza", b =>
                {
                    b.Property<int>("IdScadenza")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("DataScadenza")
                        .HasColumnType("TEXT");

                    b.Property<int>("IdContatto")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdFattura")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Importo")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Note")
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    // NumeroRata and NumeroRate are plain ints. The model does not require the
                    // first to be at most the second.
                    b.Property<int>("NumeroRata")
                        .HasColumnType("INTEGER");

                    b.Property<int>("NumeroRate")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Stato")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdScadenza")
                        .HasName("PK_TbScadenze");

                    b.HasIndex("IdContatto");

                    b.HasIndex("IdFattura");

                    b.ToTable("TbScadenze", (string)null);
                });

            // A payment type. Its ints and the FineMese flag are stored as given, with no checks
            // in the model.
            modelBuilder.Entity("EvmeDex.Domain.Entities.TipoPagamento", b =>
                {
                    b.Property<int>("IdTipoPagamento")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Attivo")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Codice")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    b.Property<string>("CodicePagamentoFatturaElettronica")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<string>("Descrizione")
                        .IsRequired()
                        .HasMaxLength(150)
                        .HasColumnType("TEXT");

                    b.Property<bool>("FineMese")
                        .HasColumnType("INTEGER");

                    b.Property<int>("GiorniPrimaScadenza")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Note")
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.Property<int>("NumeroRate")
                        .HasColumnType("INTEGER");

                    b.Property<int>("PeriodicitaRateGiorni")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Predefinito")
                        .HasColumnType("INTEGER");

                    b.Property<int>("TipoCalcoloScadenza")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdTipoPagamento");

                    // Each payment-type code can appear only once, as with AliquotaIva codes.
                    b.HasIndex("Codice")
                        .IsUnique()
                        .HasDatabaseName("UX_TbTipiPagamento_Codice");

                    b.ToTable("TbTipiPagamento", (string)null);
                });

            // Relationship pass: each block below adds foreign keys and navigations to an entity
            // declared above. Cascade deletes dependents together with their principal, and
            // Restrict makes the database refuse to delete a principal that still has dependents.
            modelBuilder.Entity("EvmeDex.Domain.Entities.AllocazionePagamento", b =>
                {
                    // Deleting a payment also deletes its allocation rows.
                    b.HasOne("EvmeDex.Domain.Entities.Pagamento", "Pagamento")
                        .WithMany("Allocazioni")
                        .HasForeignKey("IdPagamento")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Restrict here means a scadenza with any allocation cannot be deleted. Its
                    // allocations, or the payments that cascade to them, must be removed first.
                    b.HasOne("EvmeDex.Domain.Entities.Scadenza", "Scadenza")
                        .WithMany("Allocazioni")
                        .HasForeignKey("IdScadenza")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Pagamento");

                    b.Navigation("Scadenza");
                });

            // Neither relationship is marked IsRequired, which matches the nullable int foreign
            // keys. A contact can therefore have no default rate or no default payment type.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Contatto", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.AliquotaIva", "AliquotaIvaPredefinita")
                        .WithMany("ContattiPredefiniti")
                        .HasForeignKey("IdAliquotaIvaPredefinita")
                        .OnDelete(DeleteBehavior.Restrict);

                    // With Restrict, a payment type that is still some contact's default cannot be
                    // deleted.
                    b.HasOne("EvmeDex.Domain.Entities.TipoPagamento", "TipoPagamentoPredefinito")
                        .WithMany("ContattiPredefiniti")
                        .HasForeignKey("IdTipoPagamentoPredefinito")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.Navigation("AliquotaIvaPredefinita");

                    b.Navigation("TipoPagamentoPredefinito");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Ddt", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.Archivio", "Archivio")
                        .WithMany("Ddt")
                        .HasForeignKey("IdArchivio")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.HasOne("EvmeDex.Domain.Entities.Contatto", "Contatto")
                        .WithMany("Ddt")
                        .HasForeignKey("IdContatto")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // Optional link to the quote the delivery note was made from. A quote with
                    // delivery notes pointing at it cannot be deleted.
                    b.HasOne("EvmeDex.Domain.Entities.Preventivo", "PreventivoOrigine")
                        .WithMany("DdtGenerati")
                        .HasForeignKey("IdPreventivoOrigine")
                        .OnDelete(DeleteBehavior.Restrict);

                    // An owned type mapped onto the owner's own table. The snapshot values are
                    // stored as Cliente-prefixed columns of TbDdt, not in a separate table, and
                    // are loaded with each delivery note.
                    b.OwnsOne("EvmeDex.Domain.Entities.ClienteSnapshot", "ClienteSnapshot", b1 =>
                        {
                            // The owned type has no key of its own. This shadow property holds the
                            // owner's IdDdt, so each row of TbDdt is at once the delivery note and
                            // its snapshot.
                            b1.Property<int>("DdtIdDdt")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Cap")
                                .HasMaxLength(10)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteCap");

                            b1.Property<string>("CodiceDestinatario")
                                .HasMaxLength(7)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteCodiceDestinatario");

                            b1.Property<string>("CodiceFiscale")
                                .HasMaxLength(20)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteCodiceFiscale");

                            b1.Property<string>("Cognome")
                                .HasMaxLength(100)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteCognome");

                            b1.Property<string>("Comune")
                                .HasMaxLength(100)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteComune");

                            b1.Property<string>("Email")
                                .HasMaxLength(254)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteEmail");

                            b1.Property<string>("Indirizzo")
                                .HasMaxLength(250)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteIndirizzo");

                            // Required inside the owned type, so the ClienteNazione column is NOT
                            // NULL, like the Nazione field of Contatto.
                            b1.Property<string>("Nazione")
                                .IsRequired()
                                .HasMaxLength(2)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteNazione");

                            b1.Property<string>("Nome")
                                .HasMaxLength(100)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteNome");

                            b1.Property<string>("PartitaIva")
                                .HasMaxLength(20)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClientePartitaIva");

                            b1.Property<string>("Pec")
                                .HasMaxLength(254)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClientePec");

                            b1.Property<string>("Provincia")
                                .HasMaxLength(10)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteProvincia");

                            b1.Property<string>("RagioneSociale")
                                .IsRequired()
                                .HasMaxLength(200)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteRagioneSociale");

                            // Keying the snapshot by the owner's id makes the snapshot and the
                            // delivery note one-to-one.
                            b1.HasKey("DdtIdDdt");

                            // Points the snapshot at TbDdt, the same table as the owner. This is
                            // what places the snapshot columns in the delivery-note rows.
                            b1.ToTable("TbDdt");

                            // The owner link uses the same shadow key. Removing a delivery note
                            // therefore removes its snapshot, because both live in the same row.
                            b1.WithOwner()
                                .HasForeignKey("DdtIdDdt");
                        });

                    b.Navigation("Archivio");

                    // A required dependent: every delivery note must have a snapshot, and its
                    // required fields become NOT NULL columns.
                    b.Navigation("ClienteSnapshot")
                        .IsRequired();

                    b.Navigation("Contatto");

                    b.Navigation("PreventivoOrigine");
                });

            // Invoice relationships. Together with the Cascade rules on lines and the Restrict
            // rules on scadenze and on delivery-note links, they decide what must be removed
            // before an invoice can be deleted.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Fattura", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.Archivio", "Archivio")
                        .WithMany("Fatture")
                        .HasForeignKey("IdArchivio")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.HasOne("EvmeDex.Domain.Entities.Contatto", "Contatto")
                        .WithMany("Fatture")
                        .HasForeignKey("IdContatto")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // The self-reference created in Up. FatturaOrigine is the invoice a row points
                    // back to, and NoteCredito on that invoice lists the rows pointing at it.
                    // Deleting an invoice that still appears in another row's FatturaOrigine is
                    // refused.
                    b.HasOne("EvmeDex.Domain.Entities.Fattura", "FatturaOrigine")
                        .WithMany("NoteCredito")
                        .HasForeignKey("IdFatturaOrigine")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("EvmeDex.Domain.Entities.Preventivo", "PreventivoOrigine")
                        .WithMany("FattureGenerate")
                        .HasForeignKey("IdPreventivoOrigine")
                        .OnDelete(DeleteBehavior.Restrict);

                    // Required, matching the non-nullable IdTipoPagamento. A payment type used by
                    // any invoice cannot be deleted.
                    b.HasOne("EvmeDex.Domain.Entities.TipoPagamento", "TipoPagamento")
                        .WithMany("Fatture")
                        .HasForeignKey("IdTipoPagamento")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // The same snapshot as on Ddt, mapped onto TbFatture with its own shadow key
                    // FatturaIdFattura. The column names match those of the other document tables.
                    b.OwnsOne("EvmeDex.Domain.Entities.ClienteSnapshot", "ClienteSnapshot", b1 =>
                        {
                            b1.Property<int>("FatturaIdFattura")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Cap")
                                .HasMaxLength(10)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteCap");

                            b1.Property<string>("CodiceDestinatario")
                                .HasMaxLength(7)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteCodiceDestinatario");

                            b1.Property<string>("CodiceFiscale")
                                .HasMaxLength(20)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteCodiceFiscale");

                            b1.Property<string>("Cognome")
                                .HasMaxLength(100)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteCognome");

                            b1.Property<string>("Comune")
                                .HasMaxLength(100)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteComune");

                            b1.Property<string>("Email")
                                .HasMaxLength(254)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteEmail");

                            b1.Property<string>("Indirizzo")
                                .HasMaxLength(250)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteIndirizzo");

                            b1.Property<string>("Nazione")
                                .IsRequired()
                                .HasMaxLength(2)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteNazione");

                            b1.Property<string>("Nome")
                                .HasMaxLength(100)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteNome");

                            b1.Property<string>("PartitaIva")
                                .HasMaxLength(20)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClientePartitaIva");

                            b1.Property<string>("Pec")
                                .HasMaxLength(254)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClientePec");

                            b1.Property<string>("Provincia")
                                .HasMaxLength(10)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteProvincia");

                            b1.Property<string>("RagioneSociale")
                                .IsRequired()
                                .HasMaxLength(200)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteRagioneSociale");

                            b1.HasKey("FatturaIdFattura");

                            b1.ToTable("TbFatture");

                            b1.WithOwner()
                                .HasForeignKey("FatturaIdFattura");
                        });

                    b.Navigation("Archivio");

                    // Like the delivery note, an invoice must carry its snapshot, so
                    // ClienteRagioneSociale and ClienteNazione are required here too.
                    b.Navigation("ClienteSnapshot")
                        .IsRequired();

                    b.Navigation("Contatto");

                    b.Navigation("FatturaOrigine");

                    b.Navigation("PreventivoOrigine");

                    b.Navigation("TipoPagamento");
                });

            // Both sides use Restrict. Neither a delivery note nor an invoice can be deleted while
            // a FatturaDdt row still links them, so the link must be removed first.
            modelBuilder.Entity("EvmeDex.Domain.Entities.FatturaDdt", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.Ddt", "Ddt")
                        .WithMany("Fatture")
                        .HasForeignKey("IdDdt")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.HasOne("EvmeDex.Domain.Entities.Fattura", "Fattura")
                        .WithMany("Ddt")
                        .HasForeignKey("IdFattura")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Ddt");

                    b.Navigation("Fattura");
                });

            // Counters depend on their archive. An Archivio row that still has counters cannot be
            // deleted.
            modelBuilder.Entity("EvmeDex.Domain.Entities.NumeratoreDocumento", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.Archivio", "Archivio")
                        .WithMany("Numeratori")
                        .HasForeignKey("IdArchivio")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Archivio");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Pagamento", b =>
                {
                    // WithMany() with no argument declares the relationship with no collection on
                    // Contatto. Payments are reached from a contact only by querying on
                    // IdContatto.
                    b.HasOne("EvmeDex.Domain.Entities.Contatto", "Contatto")
                        .WithMany()
                        .HasForeignKey("IdContatto")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Contatto");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Preventivo", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.Archivio", "Archivio")
                        .WithMany("Preventivi")
                        .HasForeignKey("IdArchivio")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.HasOne("EvmeDex.Domain.Entities.Contatto", "Contatto")
                        .WithMany("Preventivi")
                        .HasForeignKey("IdContatto")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // Not IsRequired, which matches the nullable IdTipoPagamento of a quote.
                    // Deleting a payment type is still refused while any quote references it.
                    b.HasOne("EvmeDex.Domain.Entities.TipoPagamento", "TipoPagamento")
                        .WithMany("Preventivi")
                        .HasForeignKey("IdTipoPagamento")
                        .OnDelete(DeleteBehavior.Restrict);

                    // The third copy of the snapshot, stored in TbPreventivi under the shadow key
                    // PreventivoIdPreventivo.
                    b.OwnsOne("EvmeDex.Domain.Entities.ClienteSnapshot", "ClienteSnapshot", b1 =>
                        {
                            b1.Property<int>("PreventivoIdPreventivo")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Cap")
                                .HasMaxLength(10)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteCap");

                            b1.Property<string>("CodiceDestinatario")
                                .HasMaxLength(7)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteCodiceDestinatario");

                            b1.Property<string>("CodiceFiscale")
                                .HasMaxLength(20)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteCodiceFiscale");

                            b1.Property<string>("Cognome")
                                .HasMaxLength(100)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteCognome");

                            b1.Property<string>("Comune")
                                .HasMaxLength(100)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteComune");

                            b1.Property<string>("Email")
                                .HasMaxLength(254)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteEmail");

                            b1.Property<string>("Indirizzo")
                                .HasMaxLength(250)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteIndirizzo");

                            b1.Property<string>("Nazione")
                                .IsRequired()
                                .HasMaxLength(2)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteNazione");

                            b1.Property<string>("Nome")
                                .HasMaxLength(100)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteNome");

                            b1.Property<string>("PartitaIva")
                                .HasMaxLength(20)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClientePartitaIva");

                            b1.Property<string>("Pec")
                                .HasMaxLength(254)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClientePec");

                            b1.Property<string>("Provincia")
                                .HasMaxLength(10)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteProvincia");

                            b1.Property<string>("RagioneSociale")
                                .IsRequired()
                                .HasMaxLength(200)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteRagioneSociale");

                            b1.HasKey("PreventivoIdPreventivo");

                            b1.ToTable("TbPreventivi");

                            b1.WithOwner()
                                .HasForeignKey("PreventivoIdPreventivo");
                        });

                    b.Navigation("Archivio");

                    b.Navigation("ClienteSnapshot")
                        .IsRequired();

                    b.Navigation("Contatto");

                    b.Navigation("TipoPagamento");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaDdt", b =>
                {
                    // The navigation is named AliquotaIvaAnagrafica so that it does not clash with
                    // the numeric AliquotaIva property on the same line entity.
                    b.HasOne("EvmeDex.Domain.Entities.AliquotaIva", "AliquotaIvaAnagrafica")
                        .WithMany("RigheDdt")
                        .HasForeignKey("IdAliquotaIva")
                        .OnDelete(DeleteBehavior.Restrict);

                    // Cascade: deleting a delivery note also deletes its lines. This fails if an
                    // invoice line still references one of them through IdRigaDdtOrigine, which is
                    // set to Restrict.
                    b.HasOne("EvmeDex.Domain.Entities.Ddt", "Ddt")
                        .WithMany("Righe")
                        .HasForeignKey("IdDdt")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // A link to a quote line with no collection on RigaPreventivo. A quote line
                    // used here cannot be deleted, so deleting the whole quote is refused while
                    // its lines are referenced.
                    b.HasOne("EvmeDex.Domain.Entities.RigaPreventivo", "RigaPreventivoOrigine")
                        .WithMany()
                        .HasForeignKey("IdRigaPreventivoOrigine")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.Navigation("AliquotaIvaAnagrafica");

                    b.Navigation("Ddt");

                    b.Navigation("RigaPreventivoOrigine");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaFattura", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.AliquotaIva", "AliquotaIvaAnagrafica")
                        .WithMany("RigheFattura")
                        .HasForeignKey("IdAliquotaIva")
                        .OnDelete(DeleteBehavior.Restrict);

                    // Invoice lines go with their invoice. The invoice delete itself still fails
                    // if scadenze, delivery-note links or other invoices still point at it.
                    b.HasOne("EvmeDex.Domain.Entities.Fattura", "Fattura")
                        .WithMany("Righe")
                        .HasForeignKey("IdFattura")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // A link to a source delivery-note line with Restrict. That delivery-note line
                    // cannot be deleted while an invoice line names it.
                    b.HasOne("EvmeDex.Domain.Entities.RigaDdt", "RigaDdtOrigine")
                        .WithMany()
                        .HasForeignKey("IdRigaDdtOrigine")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("EvmeDex.Domain.Entities.RigaPreventivo", "RigaPreventivoOrigine")
                        .WithMany()
                        .HasForeignKey("IdRigaPreventivoOrigine")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.Navigation("AliquotaIvaAnagrafica");

                    b.Navigation("Fattura");

                    b.Navigation("RigaDdtOrigine");

                    b.Navigation("RigaPreventivoOrigine");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaPreventivo", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.AliquotaIva", "AliquotaIvaAnagrafica")
                        .WithMany("RighePreventivo")
                        .HasForeignKey("IdAliquotaIva")
                        .OnDelete(DeleteBehavior.Restrict);

                    // Quote lines are removed along with their quote, unless Restrict links from
                    // delivery-note or invoice lines block the delete.
                    b.HasOne("EvmeDex.Domain.Entities.Preventivo", "Preventivo")
                        .WithMany("Righe")
                        .HasForeignKey("IdPreventivo")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("AliquotaIvaAnagrafica");

                    b.Navigation("Preventivo");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Scadenza", b =>
                {
                    // Restrict on both keys: a contact or an invoice with any scadenza cannot be
                    // deleted until those rows are removed.
                    b.HasOne("EvmeDex.Domain.Entities.Contatto", "Contatto")
                        .WithMany("Scadenze")
                        .HasForeignKey("IdContatto")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.HasOne("EvmeDex.Domain.Entities.Fattura", "Fattura")
                        .WithMany("Scadenze")
                        .HasForeignKey("IdFattura")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Contatto");

                    b.Navigation("Fattura");
                });

            // Final pass: principals declare their collection navigations, which complete the
            // WithMany names used above. No columns or constraints come from these calls.
            modelBuilder.Entity("EvmeDex.Domain.Entities.AliquotaIva", b =>
                {
                    b.Navigation("ContattiPredefiniti");

                    b.Navigation("RigheDdt");

                    b.Navigation("RigheFattura");

                    b.Navigation("RighePreventivo");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Archivio", b =>
                {
                    b.Navigation("Ddt");

                    b.Navigation("Fatture");

                    b.Navigation("Numeratori");

                    b.Navigation("Preventivi");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Contatto", b =>
                {
                    b.Navigation("Ddt");

                    b.Navigation("Fatture");

                    b.Navigation("Preventivi");

                    b.Navigation("Scadenze");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Ddt", b =>
                {
                    b.Navigation("Fatture");

                    b.Navigation("Righe");
                });

            // NoteCredito is the inverse of FatturaOrigine. It lists the invoices whose
            // IdFatturaOrigine holds this invoice's key.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Fattura", b =>
                {
                    b.Navigation("Ddt");

                    b.Navigation("NoteCredito");

                    b.Navigation("Righe");

                    b.Navigation("Scadenze");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Pagamento", b =>
                {
                    b.Navigation("Allocazioni");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Preventivo", b =>
                {
                    b.Navigation("DdtGenerati");

                    b.Navigation("FattureGenerate");

                    b.Navigation("Righe");
                });

            // Allocazioni on a scadenza lists its rows in TbPagamentiAllocazioni. Because that
            // link is Restrict, the scadenza cannot be deleted while this collection has rows in
            // the database.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Scadenza", b =>
                {
                    b.Navigation("Allocazioni");
                });

            // Three collections point back at a payment type: contacts using it as their default,
            // invoices and quotes. All three relationships use Restrict.
            modelBuilder.Entity("EvmeDex.Domain.Entities.TipoPagamento", b =>
                {
                    b.Navigation("ContattiPredefiniti");

                    b.Navigation("Fatture");

                    b.Navigation("Preventivi");
                });
#pragma warning restore 612, 618
        }
    }
}
