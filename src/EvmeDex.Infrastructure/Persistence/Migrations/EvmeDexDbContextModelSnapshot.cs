/*
 * Describes, through Entity Framework Core's ModelBuilder, the relational shape of the database:
 * each entity's table, its columns with store types INTEGER, TEXT or BLOB, keys, unique and lookup
 * indexes, column defaults, owned column groups, and foreign keys with their delete rules.
 * BuildModel makes three passes over the same builder. The first sets each entity's scalar
 * properties, key, indexes and table. The second adds relationships, owned ClienteSnapshot groups
 * and reference navigations on each dependent side. The third adds collection navigations on each
 * principal side. Entity types are named by string, so these calls don't bind to the domain
 * classes themselves.
 */
using System;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

#pragma warning disable 219, 612, 618

namespace EvmeDex.Infrastructure.Persistence.Migrations
{
    /// <summary>
    /// This attribute ties the snapshot to EvmeDexDbContext. Entity Framework compares the
    /// next model change against this file, so an edit made only here changes what the next
    /// migration thinks the database already holds.
    /// </summary>
    [DbContext(typeof(EvmeDexDbContext))]
    internal class EvmeDexDbContextModelSnapshot : ModelSnapshot
    {
        /// <summary>
        /// Entity(name, ...) returns the same builder each time it is called with a given entity
        /// name. So the second and third blocks for names such as Contatto or Ddt add relationships
        /// and navigations to the configuration the first block started; they don't replace it.
        /// When the relationship pass runs, each name passed to HasForeignKey already exists as a
        /// property with the type set in the first pass, so it is used as is rather than created as
        /// a new shadow property.
        /// </summary>
        protected override void BuildModel(ModelBuilder modelBuilder)
{
#pragma warning disable 612, 618
            // Stores the tooling version string as a model-level annotation; it names no table,
            // column or index.
            modelBuilder.HasAnnotation("ProductVersion", "10.0.9");

            // Configures the entity stored in TbAliquoteIva. It is the principal for the optional
            // IdAliquotaIvaPredefinita on Contatto and for IdAliquotaIva on all three line tables,
            // each with Restrict, so a row still referenced from any of them can't be deleted.
            modelBuilder.Entity("EvmeDex.Domain.Entities.AliquotaIva", b =>
                {
                    // ValueGeneratedOnAdd on an int key means the database assigns the value on
                    // insert: a new entity whose key is still 0 is sent without that column and
                    // reads back the generated number after SaveChanges. The same holds for every
                    // other Id key below marked this way.
                    b.Property<int>("IdAliquotaIva")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Bool properties here and throughout are kept in INTEGER columns, with false
                    // and true written as 0 and 1.
                    b.Property<bool>("Attiva")
                        .HasColumnType("INTEGER");

                    // Codice is required and capped at 20 characters, and the unique index below
                    // also covers it, so it acts as a second identifier beside IdAliquotaIva.
                    b.Property<string>("Codice")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    b.Property<string>("Descrizione")
                        .IsRequired()
                        .HasMaxLength(150)
                        .HasColumnType("TEXT");

                    // Required with a maximum length of 1, so the model accepts a string of at
                    // most one character but never null.
                    b.Property<string>("Esigibilita")
                        .IsRequired()
                        .HasMaxLength(1)
                        .HasColumnType("TEXT");

                    // Natura and Note are the optional text columns of this entity; null is
                    // allowed for them, unlike Codice, Descrizione and Esigibilita.
                    b.Property<string>("Natura")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<string>("Note")
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    // Percentuale is a long in an INTEGER column, so it holds whole numbers only;
                    // the model declares no scale, precision or conversion for it.
                    b.Property<long>("Percentuale")
                        .HasColumnType("INTEGER");

                    // Predefinita is a plain flag with no unique or filtered index, so nothing in
                    // the model stops several rows from having it set at once.
                    b.Property<bool>("Predefinita")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdAliquotaIva");

                    // The database rejects any insert or update that would give two rows the same
                    // Codice. The explicit name is used in place of the IX_ convention name given
                    // to the unnamed indexes elsewhere.
                    b.HasIndex("Codice").IsUnique().HasDatabaseName("UX_TbAliquoteIva_Codice");

                    b.ToTable("TbAliquoteIva", (string)null);
                });

            // Links one Pagamento to one Scadenza with an Importo of its own, stored in
            // TbPagamentiAllocazioni. Both foreign keys are required ints, and their delete rules
            // are set in the relationship pass further down.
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

                    // The composite unique index below starts with IdPagamento, so it can't serve
                    // lookups by IdScadenza alone; this separate index covers that direction.
                    b.HasIndex("IdScadenza");

                    // At most one allocation row may exist for each pair of payment and due item.
                    // For example, with (IdPagamento 4, IdScadenza 9) already stored, inserting
                    // another (4, 9) fails, so any further amount for that same pair has to go
                    // into the existing row's Importo.
                    b.HasIndex("IdPagamento", "IdScadenza")
                        .IsUnique();

                    b.ToTable("TbPagamentiAllocazioni", (string)null);
                });

            // Archivio has only its key and Anno. Ddt, Fattura, NumeratoreDocumento and Preventivo
            // all reference it through IdArchivio with Restrict, so an Archivio that still has any
            // of those rows can't be deleted.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Archivio", b =>
                {
                    b.Property<int>("IdArchivio")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("Anno")
                        .HasColumnType("INTEGER");

                    // Naming the primary key constraint PK_TbArchivi fixes its name in the schema.
                    // Keys without HasName, such as those of AliquotaIva, AllocazionePagamento and
                    // NumeratoreDocumento, get the provider's conventional name instead.
                    b.HasKey("IdArchivio")
                        .HasName("PK_TbArchivi");

                    // A second Archivio with an Anno already present is rejected, so each Anno
                    // value maps to exactly one IdArchivio.
                    b.HasIndex("Anno")
                        .IsUnique()
                        .HasDatabaseName("UX_TbArchivi_Anno");

                    b.ToTable("TbArchivi", (string)null);
                });

            // Configures TbAzienda, which has no foreign keys and no index besides its primary
            // key. Several columns pair ValueGeneratedOnAdd with HasDefaultValue, which changes
            // what an insert stores; see CodiceNazione just below.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Azienda", b =>
                {
                    b.Property<int>("IdAzienda")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("CAP")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    // CapitaleSociale is a nullable long, so null means no value recorded and 0 is
                    // a separate value that is actually stored.
                    b.Property<long?>("CapitaleSociale")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Cellulare")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    b.Property<string>("CodiceFiscale")
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    // With ValueGeneratedOnAdd and HasDefaultValue, Entity Framework Core leaves a
                    // property out of the INSERT while it still holds its CLR default, and the
                    // column default is stored instead. Here a null CodiceNazione on a new Azienda
                    // is saved as IT, which is how this required column can be left unset at
                    // insert time. The default applies only on insert; an update writes the value
                    // as given.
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

                    // Default 993 follows the same insert rule: a new Azienda whose EmailIMAPPort
                    // is still 0 is stored with 993, while any other number is stored as given.
                    // EmailSMTPPort, PECIMAPPort and PECSMTPPort behave the same way with their
                    // own defaults.
                    b.Property<int>("EmailIMAPPort")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(993);

                    // A required server name with a column default: on insert, a null value is
                    // replaced by the default string, so the NOT NULL rule is met without the
                    // caller setting it. The other three server-name columns work the same way.
                    b.Property<string>("EmailIMAPServer")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(50)
                        .HasColumnType("TEXT")
                        .HasDefaultValue("imaps.aruba.it");

                    // Kept as TEXT of up to 1000 characters with no conversion configured, so the
                    // column holds exactly the string the entity carries.
                    b.Property<string>("EmailPassword")
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.Property<int>("EmailSMTPPort")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(465);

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

                    // IdArticoloSpesaSepa is an optional int with no relationship configured
                    // anywhere in this model. The database therefore has no foreign key on it and
                    // doesn't check that the number matches an existing row.
                    b.Property<int?>("IdArticoloSpesaSepa")
                        .HasColumnType("INTEGER");

                    // ImportoSpesaSepa defaults to 0L; because 0 is also the CLR default, leaving
                    // it unset and setting it to 0 both store 0.
                    b.Property<long>("ImportoSpesaSepa")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(0L);

                    b.Property<string>("Indirizzo")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    // Logo is a BLOB with no size limit in the model; null means no image is
                    // stored.
                    b.Property<byte[]>("Logo")
                        .HasColumnType("BLOB");

                    b.Property<string>("Nazione")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    // Unlike the Note columns of the other entities, this one has no HasMaxLength,
                    // so the model records no length limit for it.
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

                    // RagioneSociale is the only required text column on Azienda without a column
                    // default, so every insert must supply it.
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

                    b.HasKey("IdAzienda")
                        .HasName("PK_TbAzienda");

                    b.ToTable("TbAzienda", (string)null);
                });

            // Configures TbContatti. Contatto is the principal for Ddt, Fattura, Preventivo,
            // Scadenza and Pagamento through IdContatto, all with Restrict, so a Contatto that
            // still has any such row can't be deleted.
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

                    // CodiceDestinatario allows at most 7 characters, and the ClienteSnapshot
                    // columns on Ddt, Fattura and Preventivo use the same limit.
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

                    // The two optional defaults point at AliquotaIva and TipoPagamento. Null means
                    // no default is set, and the two indexes further down back these foreign keys.
                    b.Property<int?>("IdAliquotaIvaPredefinita")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("IdTipoPagamentoPredefinito")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Indirizzo")
                        .HasMaxLength(250)
                        .HasColumnType("TEXT");

                    // Nazione is required with a 2-character limit. Unlike CodiceNazione on
                    // Azienda it has no column default, so inserting a Contatto whose Nazione is
                    // null fails.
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

                    // Provincia here is limited to 5 characters, while the ClienteProvincia
                    // columns of the snapshots allow 10.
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

                    // TipoSoggetto is a plain INTEGER with no check constraint or conversion, so
                    // the database accepts any int value.
                    b.Property<int>("TipoSoggetto")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdContatto")
                        .HasName("PK_TbContatti");

                    b.HasIndex("IdAliquotaIvaPredefinita");

                    b.HasIndex("IdTipoPagamentoPredefinito");

                    b.ToTable("TbContatti", (string)null);
                });

            // Configures TbDdt. The unique index below numbers rows per Archivio and Sezionale.
            // Lines live in TbDdtRighe, and a ClienteSnapshot column group is added in the
            // relationship pass.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Ddt", b =>
                {
                    b.Property<int>("IdDdt")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Several destination and transport columns, from AspettoEsteriore to Vettore,
                    // have no HasMaxLength, so the model records no length limit for them, unlike
                    // Causale, Destinazione and Note.
                    b.Property<string>("AspettoEsteriore")
                        .HasColumnType("TEXT");

                    b.Property<string>("CapDestinazione")
                        .HasColumnType("TEXT");

                    b.Property<string>("Causale")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<string>("ComuneDestinazione")
                        .HasColumnType("TEXT");

                    // Data is a required DateTime kept in a TEXT column, as is every date in this
                    // model. DataInizioTrasporto and OraInizioTrasporto are an optional DateTime
                    // and an optional TimeSpan held in two separate columns.
                    b.Property<DateTime>("Data")
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("DataInizioTrasporto")
                        .HasColumnType("TEXT");

                    b.Property<string>("Destinazione")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    // IdArchivio is required and, together with Sezionale and Numero, forms the
                    // unique numbering key below.
                    b.Property<int>("IdArchivio")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdContatto")
                        .HasColumnType("INTEGER");

                    // IdPreventivoOrigine is optional. When it is set, it must match an existing
                    // Preventivo, and that Preventivo can't be deleted while this row points at
                    // it.
                    b.Property<int?>("IdPreventivoOrigine")
                        .HasColumnType("INTEGER");

                    b.Property<string>("IndirizzoDestinazione")
                        .HasColumnType("TEXT");

                    b.Property<string>("NazioneDestinazione")
                        .HasColumnType("TEXT");

                    b.Property<string>("Note")
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    // Numero is nullable. In the unique index on IdArchivio, Sezionale and Numero,
                    // rows whose Numero is null don't conflict with each other, because SQL unique
                    // indexes treat NULLs as distinct. So several unnumbered rows can share an
                    // archive and Sezionale, while a numbered value can't repeat.
                    b.Property<int?>("Numero")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("NumeroColli")
                        .HasColumnType("INTEGER");

                    b.Property<TimeSpan?>("OraInizioTrasporto")
                        .HasColumnType("TEXT");

                    // Peso is an optional long and UnitaPeso a separate free-text column; the
                    // model doesn't tie the two together.
                    b.Property<long?>("Peso")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Porto")
                        .HasColumnType("TEXT");

                    b.Property<string>("ProvinciaDestinazione")
                        .HasColumnType("TEXT");

                    // Sezionale is required, limited to 10 characters, and part of the numbering
                    // key, so rows in different Sezionale values are numbered independently.
                    b.Property<string>("Sezionale")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    // Stato is a plain INTEGER with no check constraint; the model doesn't decide
                    // which numbers are valid.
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

                    // For example, with IdArchivio 1, Sezionale A and Numero 7 already stored, a
                    // second Ddt with those same three values is rejected, while (1, A, 8), (1, B,
                    // 7) and (2, A, 7) are accepted. The explicit name replaces the convention
                    // name.
                    b.HasIndex("IdArchivio", "Sezionale", "Numero")
                        .IsUnique()
                        .HasDatabaseName("UX_TbDdt_ArchivioNumero");

                    b.ToTable("TbDdt", (string)null);
                });

            // Configures TbFatture. Totals such as TotaleImponibile, TotaleIva and TotaleDocumento
            // are ordinary stored columns. Nothing in the model derives them from TbFattureRighe,
            // so they agree with the lines only if the code that writes the entity keeps them in
            // step.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Fattura", b =>
                {
                    b.Property<int>("IdFattura")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Arrotondamento, Bollo and Spese are required longs with no column default,
                    // so each insert stores whatever value the entity holds.
                    b.Property<long>("Arrotondamento")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Bollo")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Causale")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("Data")
                        .HasColumnType("TEXT");

                    // EmailInviata and XmlGenerato are required flags with no column default; a
                    // new row stores the entity's value, which is false unless it has been set.
                    b.Property<bool>("EmailInviata")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdArchivio")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdContatto")
                        .HasColumnType("INTEGER");

                    // IdFatturaOrigine is an optional reference to another row in the same table.
                    // Its inverse collection, NoteCredito, is set up in the relationship pass.
                    b.Property<int?>("IdFatturaOrigine")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("IdPreventivoOrigine")
                        .HasColumnType("INTEGER");

                    // Unlike Preventivo, whose IdTipoPagamento is optional, a Fattura must name an
                    // existing TipoPagamento.
                    b.Property<int>("IdTipoPagamento")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Note")
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    // Numero is nullable here too, so the unique numbering index lets several
                    // unnumbered Fattura rows share an archive and Sezionale.
                    b.Property<int?>("Numero")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Oggetto")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<string>("RiferimentoOrdine")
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

                    // Tipo and Stato are plain INTEGER columns with no check constraint.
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

                    // Each single-column index here backs one foreign key, so joins and Restrict
                    // checks from Contatto, another Fattura, Preventivo and TipoPagamento don't
                    // have to scan the table. IdArchivio needs no index of its own, because it
                    // leads the composite index below.
                    b.HasIndex("IdContatto");

                    b.HasIndex("IdFatturaOrigine");

                    b.HasIndex("IdPreventivoOrigine");

                    b.HasIndex("IdTipoPagamento");

                    // Same numbering rule as TbDdt, but in a separate table and index, so a
                    // Fattura and a Ddt may share the same IdArchivio, Sezionale and Numero.
                    b.HasIndex("IdArchivio", "Sezionale", "Numero")
                        .IsUnique()
                        .HasDatabaseName("UX_TbFatture_ArchivioNumero");

                    b.ToTable("TbFatture", (string)null);
                });

            // FatturaDdt links Fattura and Ddt many-to-many through TbFattureDdt. Its composite
            // primary key (IdFattura, IdDdt) is what stops duplicates: linking Fattura 3 to Ddt 5
            // a second time fails on the key.
            modelBuilder.Entity("EvmeDex.Domain.Entities.FatturaDdt", b =>
                {
                    b.Property<int>("IdFattura")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdDdt")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdFattura", "IdDdt")
                        .HasName("PK_TbFattureDdt");

                    // The key leads with IdFattura, so this index serves lookups by IdDdt alone,
                    // such as finding the Fattura rows linked to one Ddt.
                    b.HasIndex("IdDdt");

                    b.ToTable("TbFattureDdt", (string)null);
                });

            // NumeratoreDocumento holds one counter row per IdArchivio, TipoDocumento and
            // Sezionale, with the last number in UltimoNumero and an optimistic concurrency token
            // in Versione.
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

                    // UltimoNumero has no default or generation, so a new counter row stores the
                    // entity's value, which is 0 unless it has been set.
                    b.Property<int>("UltimoNumero")
                        .HasColumnType("INTEGER");

                    // IsConcurrencyToken makes Entity Framework Core add the originally read
                    // Versione to the WHERE clause of each UPDATE and DELETE of this row. Example:
                    // two contexts both read UltimoNumero 10 with Versione 3. The first saves 11
                    // with Versione 4. The second's UPDATE then matches no row and fails with
                    // DbUpdateConcurrencyException, so it doesn't also store 11. No value
                    // generation is configured, so Versione changes only when the code sets a new
                    // value before saving.
                    b.Property<int>("Versione")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    b.HasKey("IdNumeratoreDocumento");

                    // At most one counter row may exist for each combination; a second row with
                    // the same IdArchivio, TipoDocumento and Sezionale is rejected. The index has
                    // no explicit name, so it gets the IX_ convention name.
                    b.HasIndex("IdArchivio", "TipoDocumento", "Sezionale")
                        .IsUnique();

                    b.ToTable("TbNumeratoriDocumento", (string)null);
                });

            // Configures TbPagamenti. A Pagamento belongs to one Contatto and is the principal of
            // its AllocazionePagamento rows, which are deleted along with it.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Pagamento", b =>
                {
                    b.Property<int>("IdPagamento")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Annullato is a required flag with no column default. Setting it changes no
                    // other row, whereas deleting the Pagamento cascades to its allocations.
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

            // Configures TbPreventivi, with the same kind of numbering index as Ddt and Fattura,
            // lines in TbPreventiviRighe, and its own ClienteSnapshot columns.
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

                    // DataValidita is required like Data, so every Preventivo stores both DateTime
                    // values.
                    b.Property<DateTime>("DataValidita")
                        .HasColumnType("TEXT");

                    b.Property<int>("IdArchivio")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdContatto")
                        .HasColumnType("INTEGER");

                    // IdTipoPagamento is optional here; null leaves the Preventivo without a
                    // payment type.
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

                    // With no HasName, the primary key constraint gets the provider's conventional
                    // name instead of a PK_ name like the ones on TbDdt and TbFatture.
                    b.HasKey("IdPreventivo");

                    b.HasIndex("IdContatto");

                    b.HasIndex("IdTipoPagamento");

                    // The same numbering rule as on the other two document tables, but the index
                    // carries the convention name.
                    b.HasIndex("IdArchivio", "Sezionale", "Numero")
                        .IsUnique();

                    b.ToTable("TbPreventivi", (string)null);
                });

            // Configures TbDdtRighe. AliquotaIva here is a nullable long column separate from the
            // optional IdAliquotaIva link, so editing the referenced AliquotaIva row doesn't
            // change the value stored on the line.
            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaDdt", b =>
                {
                    b.Property<int>("IdRigaDdt")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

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

                    // PrezzoUnitario, ScontoPercentuale and TotaleIndicativo are nullable here
                    // while Quantita is required; on RigaFattura and RigaPreventivo, price,
                    // discount and totals are all required.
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

                    // Ordine must be unique within one Ddt: two lines of IdDdt 5 can't both have
                    // Ordine 2, though lines that belong to different Ddt rows can.
                    b.HasIndex("IdDdt", "Ordine")
                        .IsUnique()
                        .HasDatabaseName("UX_TbDdtRighe_DdtOrdine");

                    b.ToTable("TbDdtRighe", (string)null);
                });

            // Configures TbFattureRighe. Each line may point back to the RigaDdt and
            // RigaPreventivo it came from. AliquotaIva, Imponibile, Imposta and Totale are stored
            // values that the database doesn't compute.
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

                    b.Property<int?>("IdAliquotaIva")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdFattura")
                        .HasColumnType("INTEGER");

                    // The two origin links are optional and have no inverse collection on their
                    // principals; each is backed by its own index below.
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

                    // Ordine values can't repeat within one Fattura, and this index carries an
                    // explicit name instead of the convention name.
                    b.HasIndex("IdFattura", "Ordine")
                        .IsUnique()
                        .HasDatabaseName("UX_TbFattureRighe_FatturaOrdine");

                    b.ToTable("TbFattureRighe", (string)null);
                });

            // Configures TbPreventiviRighe with the same value columns as RigaFattura, but with no
            // origin link, and its key and indexes use convention names.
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

                    // Ordine values are unique per Preventivo, as in the other two line tables.
                    b.HasIndex("IdPreventivo", "Ordine")
                        .IsUnique();

                    b.ToTable("TbPreventiviRighe", (string)null);
                });

            // Configures TbScadenze. Each Scadenza references a Fattura and a Contatto directly,
            // and the model doesn't check that this Contatto is the one on the Fattura.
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

                    // NumeroRata and NumeroRate are required ints with no constraint relating one
                    // to the other.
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

            // Configures TbTipiPagamento, which has a unique Codice like AliquotaIva. Contatto
            // references it as an optional default, Fattura as required and Preventivo as
            // optional, all with Restrict.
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

                    // GiorniPrimaScadenza, NumeroRate, PeriodicitaRateGiorni, FineMese and
                    // TipoCalcoloScadenza are required with no column defaults; the model only
                    // stores them.
                    b.Property<int>("GiorniPrimaScadenza")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Note")
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.Property<int>("NumeroRate")
                        .HasColumnType("INTEGER");

                    b.Property<int>("PeriodicitaRateGiorni")
                        .HasColumnType("INTEGER");

                    // As with Predefinita on AliquotaIva, nothing here limits how many rows have
                    // Predefinito set.
                    b.Property<bool>("Predefinito")
                        .HasColumnType("INTEGER");

                    b.Property<int>("TipoCalcoloScadenza")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdTipoPagamento");

                    b.HasIndex("Codice")
                        .IsUnique()
                        .HasDatabaseName("UX_TbTipiPagamento_Codice");

                    b.ToTable("TbTipiPagamento", (string)null);
                });

            // Relationship pass. Deleting a Pagamento cascades to its AllocazionePagamento rows,
            // while Restrict refuses to delete a Scadenza that still has any allocation. A
            // Scadenza with allocations can therefore be removed only after those allocations, or
            // their Pagamento, have been deleted.
            modelBuilder.Entity("EvmeDex.Domain.Entities.AllocazionePagamento", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.Pagamento", "Pagamento")
                        .WithMany("Allocazioni")
                        .HasForeignKey("IdPagamento")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("EvmeDex.Domain.Entities.Scadenza", "Scadenza")
                        .WithMany("Allocazioni")
                        .HasForeignKey("IdScadenza")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Pagamento");

                    b.Navigation("Scadenza");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Contatto", b =>
                {
                    // Both defaults are optional, with no IsRequired, so a Contatto can exist
                    // without them. Restrict still blocks deleting an AliquotaIva or TipoPagamento
                    // that any Contatto names as its default; the foreign key isn't set to null
                    // for it.
                    b.HasOne("EvmeDex.Domain.Entities.AliquotaIva", "AliquotaIvaPredefinita")
                        .WithMany("ContattiPredefiniti")
                        .HasForeignKey("IdAliquotaIvaPredefinita")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("EvmeDex.Domain.Entities.TipoPagamento", "TipoPagamentoPredefinito")
                        .WithMany("ContattiPredefiniti")
                        .HasForeignKey("IdTipoPagamentoPredefinito")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.Navigation("AliquotaIvaPredefinita");

                    b.Navigation("TipoPagamentoPredefinito");
                });

            // Ddt depends on Archivio and Contatto, both required with Restrict, and optionally on
            // the Preventivo it came from.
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

                    b.HasOne("EvmeDex.Domain.Entities.Preventivo", "PreventivoOrigine")
                        .WithMany("DdtGenerati")
                        .HasForeignKey("IdPreventivoOrigine")
                        .OnDelete(DeleteBehavior.Restrict);

                    // OwnsOne keeps ClienteSnapshot as a group of columns inside its owner's row
                    // rather than in a table of its own, and each column gets a Cliente prefix.
                    // Because these are separate columns, later edits to the linked Contatto don't
                    // change a Ddt's snapshot values.
                    b.OwnsOne("EvmeDex.Domain.Entities.ClienteSnapshot", "ClienteSnapshot", b1 =>
                        {
                            // DdtIdDdt is the owned type's key and its foreign key back to Ddt.
                            // Since the group lives in TbDdt, it maps onto the owner's IdDdt
                            // column and adds no column of its own.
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

                            // Inside the snapshot, only Nazione and RagioneSociale are required,
                            // with the same limits as the matching Contatto columns.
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

                            // ClienteProvincia allows 10 characters while Contatto's Provincia
                            // allows 5, so any value the Contatto column holds fits here.
                            b1.Property<string>("Provincia")
                                .HasMaxLength(10)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteProvincia");

                            b1.Property<string>("RagioneSociale")
                                .IsRequired()
                                .HasMaxLength(200)
                                .HasColumnType("TEXT")
                                .HasColumnName("ClienteRagioneSociale");

                            b1.HasKey("DdtIdDdt");

                            // Mapping the owned type to TbDdt, its owner's own table, is what
                            // places these columns in the Ddt row.
                            b1.ToTable("TbDdt");

                            b1.WithOwner()
                                .HasForeignKey("DdtIdDdt");
                        });

                    b.Navigation("Archivio");

                    // IsRequired on the navigation means a Ddt must carry a ClienteSnapshot
                    // instance when it is saved; a null snapshot isn't accepted.
                    b.Navigation("ClienteSnapshot")
                        .IsRequired();

                    b.Navigation("Contatto");

                    b.Navigation("PreventivoOrigine");
                });

            // Fattura depends on Archivio, Contatto and TipoPagamento, each required with
            // Restrict, and optionally on a Preventivo and on another Fattura.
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

                    // Self-reference: a Fattura named by other rows through IdFatturaOrigine can't
                    // be deleted while those rows exist, and each such row appears in its
                    // NoteCredito collection.
                    b.HasOne("EvmeDex.Domain.Entities.Fattura", "FatturaOrigine")
                        .WithMany("NoteCredito")
                        .HasForeignKey("IdFatturaOrigine")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("EvmeDex.Domain.Entities.Preventivo", "PreventivoOrigine")
                        .WithMany("FattureGenerate")
                        .HasForeignKey("IdPreventivoOrigine")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("EvmeDex.Domain.Entities.TipoPagamento", "TipoPagamento")
                        .WithMany("Fatture")
                        .HasForeignKey("IdTipoPagamento")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // The same column group as on Ddt, placed in TbFatture with FatturaIdFattura
                    // as its key, so the Cliente column names repeat across the three document
                    // tables without clashing.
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

                    // A Fattura can't be saved without its ClienteSnapshot.
                    b.Navigation("ClienteSnapshot")
                        .IsRequired();

                    b.Navigation("Contatto");

                    b.Navigation("FatturaOrigine");

                    b.Navigation("PreventivoOrigine");

                    b.Navigation("TipoPagamento");
                });

            // Both sides use Restrict, so a Fattura or a Ddt that still has a FatturaDdt row can't
            // be deleted until those link rows are removed; deleting the link rows themselves is
            // not restricted.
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

            modelBuilder.Entity("EvmeDex.Domain.Entities.NumeratoreDocumento", b =>
                {
                    // A counter row blocks deletion of its Archivio, just as the document rows do.
                    b.HasOne("EvmeDex.Domain.Entities.Archivio", "Archivio")
                        .WithMany("Numeratori")
                        .HasForeignKey("IdArchivio")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Archivio");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Pagamento", b =>
                {
                    // WithMany() with no name gives Contatto no collection of Pagamento rows,
                    // which is why the Contatto navigation list at the end has none; the foreign
                    // key and its Restrict rule still apply.
                    b.HasOne("EvmeDex.Domain.Entities.Contatto", "Contatto")
                        .WithMany()
                        .HasForeignKey("IdContatto")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Contatto");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Preventivo", b =>
                {
                    // Preventivo depends on Archivio and Contatto as required and on TipoPagamento
                    // as optional, all with Restrict.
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

                    b.HasOne("EvmeDex.Domain.Entities.TipoPagamento", "TipoPagamento")
                        .WithMany("Preventivi")
                        .HasForeignKey("IdTipoPagamento")
                        .OnDelete(DeleteBehavior.Restrict);

                    // The third copy of the snapshot group, placed in TbPreventivi with
                    // PreventivoIdPreventivo as its key.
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
                    // AliquotaIvaAnagrafica is the navigation over IdAliquotaIva. It has a
                    // different name from the AliquotaIva value column because one entity can't
                    // have two members with the same name.
                    b.HasOne("EvmeDex.Domain.Entities.AliquotaIva", "AliquotaIvaAnagrafica")
                        .WithMany("RigheDdt")
                        .HasForeignKey("IdAliquotaIva")
                        .OnDelete(DeleteBehavior.Restrict);

                    // Lines are deleted along with their Ddt, but the cascade stops at any
                    // Restrict. For example, if RigaFattura 20 points at RigaDdt 8 of Ddt 3
                    // through IdRigaDdtOrigine, deleting Ddt 3 is refused.
                    b.HasOne("EvmeDex.Domain.Entities.Ddt", "Ddt")
                        .WithMany("Righe")
                        .HasForeignKey("IdDdt")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // WithMany() without a name: RigaPreventivo has no collection of the Ddt lines
                    // that reference it.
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

                    // Righe cascade with their Fattura, but the Fattura delete is still refused
                    // while any Scadenza, any FatturaDdt row, or any Fattura through
                    // IdFatturaOrigine references it.
                    b.HasOne("EvmeDex.Domain.Entities.Fattura", "Fattura")
                        .WithMany("Righe")
                        .HasForeignKey("IdFattura")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Both origin links use Restrict and have no inverse collection. A RigaDdt or
                    // RigaPreventivo referenced by a RigaFattura can't be deleted, either directly
                    // or through a cascade from its header.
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

                    // Lines cascade with their Preventivo. A RigaPreventivo referenced from
                    // TbDdtRighe or TbFattureRighe blocks that cascade, and a Preventivo
                    // referenced by a Ddt or a Fattura is already blocked by Restrict on those
                    // headers.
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
                    // Scadenza requires both a Contatto and a Fattura, each with Restrict, so
                    // neither can be deleted while any Scadenza row still references it.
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

            // Principal-side pass: declares the collection navigations for the relationships set
            // above, and each name here matches a WithMany argument given earlier.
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

            // Lists only Ddt, Fatture, Preventivi and Scadenze; there is no Pagamento collection,
            // because that relationship uses WithMany() without a name.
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

            modelBuilder.Entity("EvmeDex.Domain.Entities.Fattura", b =>
                {
                    b.Navigation("Ddt");

                    b.Navigation("NoteCredito");

                    b.Navigation("Righe");

                    b.Navigation("Scadenze");
                });

            // Allocazioni appears on both Pagamento and Scadenza, matching the two WithMany calls
            // with that name in the AllocazionePagamento block.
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

            modelBuilder.Entity("EvmeDex.Domain.Entities.Scadenza", b =>
                {
                    b.Navigation("Allocazioni");
                });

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
