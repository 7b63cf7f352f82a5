/*
 * Records the EF Core target model for the ProtectCompanyCredentials migration against
 * EvmeDexDbContext. Its Up and Down bodies hold no operations, so applying or reverting it issues
 * no schema statements; only the row in EF's migrations history table changes. BuildTargetModel
 * describes the schema in three passes. The first sets each entity's columns, keys, indexes and
 * table. The second sets the foreign keys between them with their delete rules, and the third sets
 * the collection navigations on the principal side. INTEGER, TEXT and BLOB are SQLite storage
 * classes, so dates are stored as text, flags as 0/1 integers and amounts as 64-bit integers.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using EvmeDex.Infrastructure.Persistence;

#nullable disable

namespace EvmeDex.Infrastructure.Persistence.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(EvmeDexDbContext))]
    [Migration("20260721211528_ProtectCompanyCredentials")]
    public partial class ProtectCompanyCredentials : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {

        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {

        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Stamps the model with the EF Core version it was built against; it is metadata only
            // and maps to no column or table.
            modelBuilder.HasAnnotation("ProductVersion", "10.0.9");

            // Archivio is the principal that Ddt and Fattura rows reference through IdArchivio;
            // apart from its key its only column is the year.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Archivio", b =>
                {
                    // ValueGeneratedOnAdd on an integer key lets SQLite assign the value on
                    // insert, and EF reads the new key back into the entity after saving.
                    b.Property<int>("IdArchivio")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("Anno")
                        .HasColumnType("INTEGER");

                    // Every primary key in this model gets an explicit constraint name of the form
                    // PK_ followed by its table name.
                    b.HasKey("IdArchivio")
                        .HasName("PK_TbArchivi");

                    // One archive per year: inserting a second Archivio with the same Anno as an
                    // existing row fails with a unique constraint violation.
                    b.HasIndex("Anno")
                        .IsUnique()
                        .HasDatabaseName("UX_TbArchivi_Anno");

                    // The null schema argument leaves the table in the database's default schema,
                    // which is the only one SQLite has.
                    b.ToTable("TbArchivi", (string)null);
                });

            // Azienda keeps registry data, contact details and mailbox settings for a company in
            // one row; no relationship in this model links it to another table.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Azienda", b =>
                {
                    b.Property<int>("IdAzienda")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // HasMaxLength is model metadata here: SQLite's TEXT type does not enforce a
                    // length, so these limits hold only where the application checks them.
                    b.Property<string>("CAP")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    // Nullable amount stored as a 64-bit integer with no decimal places, like
                    // every amount in this model; null means no value is recorded.
                    b.Property<long?>("CapitaleSociale")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Cellulare")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    b.Property<string>("CodiceFiscale")
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    // Required column with database default IT. Because it is also
                    // ValueGeneratedOnAdd, EF leaves it out of the INSERT when the property is
                    // null, so such a row is stored with IT.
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

                    // DataCreazione is required while DataModifica below is nullable; both are
                    // DateTime values that SQLite stores as strings.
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

                    // Port with database default 993. On insert EF treats the CLR default 0 as
                    // unset, so a new Azienda with this port at 0 is stored with 993, while a
                    // nonzero value such as 143 is sent as given.
                    b.Property<int>("EmailIMAPPort")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(993);

                    // Required server name with a database default. The same rule applies: a null
                    // property on insert yields the default host rather than a NOT NULL failure.
                    b.Property<string>("EmailIMAPServer")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(50)
                        .HasColumnType("TEXT")
                        .HasDefaultValue("imaps.aruba.it");

                    // The password columns allow 1000 characters, far more than the 200 of the
                    // matching user-name columns; PECPassword and SharedDataPassword use the same
                    // width.
                    b.Property<string>("EmailPassword")
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.Property<int>("EmailSMTPPort")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(465);

                    // Flag stored as INTEGER 0 or 1 with default true. Since false is the CLR
                    // default, EF omits the column when inserting a row whose flag is false, and
                    // the row is stored with true; an update does send false.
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

                    // Nullable integer with no HasOne in this model, so no foreign key constraint
                    // ties this value to another table.
                    b.Property<int?>("IdArticoloSpesaSepa")
                        .HasColumnType("INTEGER");

                    // Default 0 equals the CLR default of long, so a new row gets 0 whether EF
                    // sends the value or the database fills it, unless a nonzero amount is set.
                    b.Property<long>("ImportoSpesaSepa")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(0L);

                    b.Property<string>("Indirizzo")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    // Raw bytes in a BLOB column, with no size limit declared.
                    b.Property<byte[]>("Logo")
                        .HasColumnType("BLOB");

                    b.Property<string>("Nazione")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    // Unlike the Note columns on the other tables, which allow 2000 or 1000
                    // characters, this Note declares no maximum length.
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

                    // Integer key named PK_TbAzienda; the table name is singular, unlike most
                    // other tables here.
                    b.HasKey("IdAzienda")
                        .HasName("PK_TbAzienda");

                    b.ToTable("TbAzienda", (string)null);
                });

            // Contatto is referenced by Ddt, Fattura and Scadenza, all with Restrict, so a
            // Contatto that still has any of those rows cannot be deleted.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Contatto", b =>
                {
                    b.Property<int>("IdContatto")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Required flag with no database default, so EF always sends it on insert and
                    // false is stored as 0.
                    b.Property<bool>("Attivo")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Cap")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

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

                    // Email and Pec allow 254 characters, wider than the 200 used for the address
                    // columns on Azienda.
                    b.Property<string>("Email")
                        .HasMaxLength(254)
                        .HasColumnType("TEXT");

                    b.Property<string>("Indirizzo")
                        .HasMaxLength(250)
                        .HasColumnType("TEXT");

                    // Required two-character country with no database default, unlike
                    // Azienda.CodiceNazione, so inserting a Contatto with null here fails the NOT
                    // NULL constraint.
                    b.Property<string>("Nazione")
                        .IsRequired()
                        .HasMaxLength(2)
                        .HasColumnType("TEXT");

                    b.Property<string>("Nome")
                        .HasMaxLength(100)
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

                    b.HasKey("IdContatto")
                        .HasName("PK_TbContatti");

                    b.ToTable("TbContatti", (string)null);
                });

            // Ddt belongs to one Archivio and one Contatto, owns its RigaDdt lines, and is tied to
            // invoices only through FatturaDdt rows.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Ddt", b =>
                {
                    b.Property<int>("IdDdt")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Causale")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("Data")
                        .HasColumnType("TEXT");

                    b.Property<string>("Destinazione")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<int>("IdArchivio")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdContatto")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Note")
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    b.Property<int>("Numero")
                        .HasColumnType("INTEGER");

                    // Stored as a plain integer with no check constraint, so the database accepts
                    // any int value here.
                    b.Property<int>("Stato")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdDdt")
                        .HasName("PK_TbDdt");

                    // The index on IdContatto serves foreign key lookups. The unique index below
                    // starts with IdArchivio, so lookups by archive alone can use it.
                    b.HasIndex("IdContatto");

                    // Numero is unique within an archive, not globally: Numero 1 may appear once
                    // in each Archivio, but a second Ddt with the same IdArchivio and Numero 1 is
                    // rejected.
                    b.HasIndex("IdArchivio", "Numero")
                        .IsUnique()
                        .HasDatabaseName("UX_TbDdt_ArchivioNumero");

                    b.ToTable("TbDdt", (string)null);
                });

            // Fattura is numbered per archive like Ddt, and owns its RigaFattura lines and its
            // Scadenza rows.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Fattura", b =>
                {
                    b.Property<int>("IdFattura")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("Data")
                        .HasColumnType("TEXT");

                    b.Property<int>("IdArchivio")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdContatto")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Note")
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    b.Property<int>("Numero")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Oggetto")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<int>("Stato")
                        .HasColumnType("INTEGER");

                    // The three totals are stored columns, and the schema does not check that
                    // TotaleDocumento equals TotaleImponibile plus TotaleIva; keeping them
                    // consistent falls to the code that writes them.
                    b.Property<long>("TotaleDocumento")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleImponibile")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleIva")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdFattura")
                        .HasName("PK_TbFatture");

                    b.HasIndex("IdContatto");

                    // Same per-archive uniqueness as Ddt, in a separate index, so invoice and
                    // delivery numbering are independent of each other.
                    b.HasIndex("IdArchivio", "Numero")
                        .IsUnique()
                        .HasDatabaseName("UX_TbFatture_ArchivioNumero");

                    b.ToTable("TbFatture", (string)null);
                });

            // Join table between Fattura and Ddt. The composite key lets each pair be linked only
            // once, while a Ddt can link to several invoices and an invoice to several Ddt.
            modelBuilder.Entity("EvmeDex.Domain.Entities.FatturaDdt", b =>
                {
                    b.Property<int>("IdFattura")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdDdt")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdFattura", "IdDdt")
                        .HasName("PK_TbFattureDdt");

                    // The composite key leads with IdFattura, so finding the links of a given Ddt
                    // needs this separate index on IdDdt.
                    b.HasIndex("IdDdt");

                    b.ToTable("TbFattureDdt", (string)null);
                });

            // Each Pagamento records one payment against a Scadenza; several payments may
            // reference the same Scadenza.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Pagamento", b =>
                {
                    b.Property<int>("IdPagamento")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("Data")
                        .HasColumnType("TEXT");

                    b.Property<int>("IdScadenza")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Importo")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Metodo")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("Note")
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.HasKey("IdPagamento")
                        .HasName("PK_TbPagamenti");

                    b.HasIndex("IdScadenza");

                    b.ToTable("TbPagamenti", (string)null);
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaDdt", b =>
                {
                    b.Property<int>("IdRigaDdt")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // AliquotaIva and PrezzoUnitario are nullable on delivery lines, so a line can
                    // carry only description and quantity; on RigaFattura the same columns are
                    // required.
                    b.Property<long?>("AliquotaIva")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Descrizione")
                        .IsRequired()
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    b.Property<int>("IdDdt")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Ordine")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("PrezzoUnitario")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Quantita")
                        .HasColumnType("INTEGER");

                    b.Property<string>("UnitaMisura")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.HasKey("IdRigaDdt")
                        .HasName("PK_TbDdtRighe");

                    // Each position is used once per Ddt. With lines at Ordine 1, 2 and 3,
                    // inserting another line at Ordine 2 in that Ddt fails, while Ordine 2 may
                    // repeat in a different Ddt.
                    b.HasIndex("IdDdt", "Ordine")
                        .IsUnique()
                        .HasDatabaseName("UX_TbDdtRighe_DdtOrdine");

                    b.ToTable("TbDdtRighe", (string)null);
                });

            // RigaFattura stores its inputs (quantity, price, discount, rate) next to the computed
            // Imponibile, Imposta and Totale; the database derives none of them.
            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaFattura", b =>
                {
                    b.Property<int>("IdRigaFattura")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<long>("AliquotaIva")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Descrizione")
                        .IsRequired()
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    b.Property<int>("IdFattura")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Imponibile")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Imposta")
                        .HasColumnType("INTEGER");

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

                    // Same per-parent position rule as RigaDdt: Ordine must be distinct within one
                    // Fattura.
                    b.HasIndex("IdFattura", "Ordine")
                        .IsUnique()
                        .HasDatabaseName("UX_TbFattureRighe_FatturaOrdine");

                    b.ToTable("TbFattureRighe", (string)null);
                });

            // Scadenza links a due amount to both a Contatto and a Fattura through two independent
            // foreign keys, and collects Pagamenti.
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

                    b.HasKey("IdScadenza")
                        .HasName("PK_TbScadenze");

                    b.HasIndex("IdContatto");

                    b.HasIndex("IdFattura");

                    b.ToTable("TbScadenze", (string)null);
                });

            // This second pass over the entities adds the relationships; the three blocks for each
            // type are merged into one entity configuration.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Ddt", b =>
                {
                    // Restrict makes deleting an Archivio that still has Ddt rows fail instead of
                    // removing them, and IsRequired makes IdArchivio a non-null foreign key.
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

                    b.Navigation("Archivio");

                    b.Navigation("Contatto");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Fattura", b =>
                {
                    // Invoices get the same Restrict rules as Ddt toward Archivio and Contatto.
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

                    b.Navigation("Archivio");

                    b.Navigation("Contatto");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.FatturaDdt", b =>
                {
                    // Both sides of the link use Restrict, so neither a Ddt nor a Fattura can be
                    // deleted while a FatturaDdt row still points at it.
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

            modelBuilder.Entity("EvmeDex.Domain.Entities.Pagamento", b =>
                {
                    // A Scadenza that has payments cannot be deleted until those Pagamento rows
                    // are removed.
                    b.HasOne("EvmeDex.Domain.Entities.Scadenza", "Scadenza")
                        .WithMany("Pagamenti")
                        .HasForeignKey("IdScadenza")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Scadenza");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaDdt", b =>
                {
                    // Cascade removes a Ddt's lines together with it. Because FatturaDdt is
                    // Restrict, a Ddt linked to an invoice can be deleted only after its link rows
                    // are gone, and then its lines go with it.
                    b.HasOne("EvmeDex.Domain.Entities.Ddt", "Ddt")
                        .WithMany("Righe")
                        .HasForeignKey("IdDdt")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Ddt");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaFattura", b =>
                {
                    // Lines cascade with their Fattura, but deleting a Fattura also needs its
                    // other dependents cleared first: its Pagamenti, then its Scadenze, then its
                    // FatturaDdt rows.
                    b.HasOne("EvmeDex.Domain.Entities.Fattura", "Fattura")
                        .WithMany("Righe")
                        .HasForeignKey("IdFattura")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Fattura");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Scadenza", b =>
                {
                    // Both foreign keys of Scadenza are Restrict, so a Scadenza blocks deleting
                    // its Contatto and its Fattura alike.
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

            // This third pass declares the collection navigations on the principal side; each name
            // must match a WithMany name given above and a collection property on the entity.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Archivio", b =>
                {
                    b.Navigation("Ddt");

                    b.Navigation("Fatture");
                });

            // Contatto exposes its Ddt, Fatture and Scadenze, matching the three Restrict
            // relationships that point at it.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Contatto", b =>
                {
                    b.Navigation("Ddt");

                    b.Navigation("Fatture");

                    b.Navigation("Scadenze");
                });

            // Ddt exposes its invoice links and its lines, the two collections with opposite
            // delete rules.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Ddt", b =>
                {
                    b.Navigation("Fatture");

                    b.Navigation("Righe");
                });

            // Fattura exposes its Ddt links, lines and Scadenze.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Fattura", b =>
                {
                    b.Navigation("Ddt");

                    b.Navigation("Righe");

                    b.Navigation("Scadenze");
                });

            // Scadenza exposes the Pagamenti recorded against it, closing the chain from invoice
            // to payment.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Scadenza", b =>
                {
                    b.Navigation("Pagamenti");
                });
#pragma warning restore 612, 618
        }
    }
}
