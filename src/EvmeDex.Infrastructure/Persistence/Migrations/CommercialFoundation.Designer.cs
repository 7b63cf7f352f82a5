using System;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace EvmeDex.Infrastructure.Persistence.Migrations
{
    public partial class CommercialFoundation : Migration
    {
        /// <summary>
        /// This describes the whole model as it stands after this step. EF Core diffs the next
        /// migration against it, so any edit here changes what the next migration generates, not
        /// the current database.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Records the EF Core version of the tools that produced this model. It is metadata
            // and does not change any column or table.
            modelBuilder.HasAnnotation("ProductVersion", "10.0.9");

            // Links one payment to one due date with the part of the amount it covers. A payment
            // can be split across several due dates, and one due date can be settled by several
            // payments.
            modelBuilder.Entity("EvmeDex.Domain.Entities.AllocazionePagamento", b =>
            {
                b.Property<int>("IdAllocazionePagamento")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<int>("IdPagamento")
                    .HasColumnType("INTEGER");

                b.Property<int>("IdScadenza")
                    .HasColumnType("INTEGER");

                // Amounts in this model are stored as whole integers because SQLite has no decimal
                // column type. All code that reads or writes these amounts must use the same
                // scale.
                b.Property<long>("Importo")
                    .HasColumnType("INTEGER");

                b.HasKey("IdAllocazionePagamento");

                // The composite unique index below leads with IdPagamento, so it cannot serve
                // lookups by due date alone. This separate index covers the foreign key to
                // Scadenza.
                b.HasIndex("IdScadenza");

                // Only one allocation row may exist for each pair of payment and due date. A
                // second part-amount for the same pair must be added to the existing row,
                // otherwise the insert fails.
                b.HasIndex("IdPagamento", "IdScadenza")
                    .IsUnique();

                b.ToTable("TbPagamentiAllocazioni", (string)null);
            });

            // One archive groups the documents and counters of a single year.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Archivio", b =>
            {
                b.Property<int>("IdArchivio")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<int>("Anno")
                    .HasColumnType("INTEGER");

                b.HasKey("IdArchivio")
                    .HasName("PK_TbArchivi");

                // Only one archive may exist per year. Creating a second archive for the same Anno
                // fails at insert.
                b.HasIndex("Anno")
                    .IsUnique()
                    .HasDatabaseName("UX_TbArchivi_Anno");

                b.ToTable("TbArchivi", (string)null);
            });

            // Company profile, which holds registry data and the mail and PEC account settings.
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

                // With ValueGeneratedOnAdd and a default, EF leaves the column out of the insert
                // when the property still holds its CLR default. The database value "IT" then
                // applies, and the property is filled back from the row.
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

                // When the property is 0 at insert, EF omits it and the column default of 993 is
                // stored instead. So a 0 set in code never reaches the database on insert.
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

                b.Property<string>("EmailPassword")
                    .HasMaxLength(1000)
                    .HasColumnType("TEXT");

                // The default of 465 is stored when the property is 0 at insert, following the
                // same rule as the IMAP port.
                b.Property<int>("EmailSMTPPort")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER")
                    .HasDefaultValue(465);

                // The column default applies when the property holds false at insert. On insert,
                // false therefore ends up as true in the stored row.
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

                b.Property<int?>("IdArticoloSpesaSepa")
                    .HasColumnType("INTEGER");

                // When 0 is inserted, the column default of 0 is stored, so both paths give the
                // same value.
                b.Property<long>("ImportoSpesaSepa")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER")
                    .HasDefaultValue(0L);

                b.Property<string>("Indirizzo")
                    .HasMaxLength(200)
                    .HasColumnType("TEXT");

                // The logo is kept inline as a BLOB in the company row, so every query that loads
                // this entity reads it too.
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

                // This column follows the same rule as EmailSMTPSSL: false at insert yields the
                // column default of true.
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

                b.HasKey("IdAzienda")
                    .HasName("PK_TbAzienda");

                b.ToTable("TbAzienda", (string)null);
            });

            // Customer or supplier master record. Documents copy its data into their own Cliente
            // columns, so later edits here do not change documents already issued.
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

                // The limit of 7 characters matches the matching column of the snapshot on
                // documents. Both limits must change together, or copying a contact into a
                // document can exceed the snapshot column.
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

                b.Property<string>("Indirizzo")
                    .HasMaxLength(250)
                    .HasColumnType("TEXT");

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

                // This limit is 5, while the snapshot's ClienteProvincia allows 10. Copying from
                // the contact always fits, but the snapshot can hold values that do not fit back
                // into a contact.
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

                // Stored as an integer. The meaning of each value is defined by the entity's type,
                // not here.
                b.Property<int>("TipoSoggetto")
                    .HasColumnType("INTEGER");

                b.HasKey("IdContatto")
                    .HasName("PK_TbContatti");

                b.ToTable("TbContatti", (string)null);
            });

            // Delivery note, numbered inside its archive and Sezionale, and optionally derived
            // from a quote.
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

                // Numero is nullable, so a delivery note can exist without a number. The unique
                // index below does not stop several such rows in the same archive and Sezionale.
                b.Property<int?>("Numero")
                    .HasColumnType("INTEGER");

                b.Property<int?>("NumeroColli")
                    .HasColumnType("INTEGER");

                // A TimeSpan is stored as TEXT in SQLite, so ordering and comparisons done in SQL
                // are textual.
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

                // Numbers are unique per archive and Sezionale, not globally. SQLite treats NULLs
                // as distinct, so rows with a null Numero never collide here.
                b.HasIndex("IdArchivio", "Sezionale", "Numero")
                    .IsUnique()
                    .HasDatabaseName("UX_TbDdt_ArchivioNumero");

                b.ToTable("TbDdt", (string)null);
            });

            // Invoice, with totals stored on the row next to its lines and a required payment
            // type. The totals are not recomputed by the database.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Fattura", b =>
            {
                b.Property<int>("IdFattura")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                // This column holds a stored adjustment amount on the same integer scale as the
                // other totals.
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

                b.Property<int?>("IdPreventivoOrigine")
                    .HasColumnType("INTEGER");

                b.Property<int>("IdTipoPagamento")
                    .HasColumnType("INTEGER");

                b.Property<string>("Note")
                    .HasMaxLength(2000)
                    .HasColumnType("TEXT");

                // As with delivery notes, a null Numero is allowed, and only rows that have a
                // number take part in the uniqueness rule below.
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

                b.HasIndex("IdPreventivoOrigine");

                b.HasIndex("IdTipoPagamento");

                // This rule matches the one on TbDdt: numbering restarts for each archive and
                // Sezionale. A duplicate number fails at insert or update.
                b.HasIndex("IdArchivio", "Sezionale", "Numero")
                    .IsUnique()
                    .HasDatabaseName("UX_TbFatture_ArchivioNumero");

                b.ToTable("TbFatture", (string)null);
            });

            // Join between invoices and delivery notes. The composite key stops the same delivery
            // note from being linked twice to one invoice.
            modelBuilder.Entity("EvmeDex.Domain.Entities.FatturaDdt", b =>
            {
                b.Property<int>("IdFattura")
                    .HasColumnType("INTEGER");

                b.Property<int>("IdDdt")
                    .HasColumnType("INTEGER");

                b.HasKey("IdFattura", "IdDdt")
                    .HasName("PK_TbFattureDdt");

                // The primary key leads with IdFattura, so lookups from the delivery note side
                // need this separate index.
                b.HasIndex("IdDdt");

                b.ToTable("TbFattureDdt", (string)null);
            });

            // Holds the last number issued for each archive, document type and Sezionale.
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

                // The next number is derived from this value. For example, after 41 the next
                // document gets 42, and this field is saved as 42.
                b.Property<int>("UltimoNumero")
                    .HasColumnType("INTEGER");

                // Versione is a concurrency token: EF adds it to the WHERE clause of every UPDATE.
                // When two writers read the same counter, only the first save matches. The second
                // gets a DbUpdateConcurrencyException and must re-read and retry, so a number is
                // never handed out twice.
                b.Property<int>("Versione")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER");

                b.HasKey("IdNumeratoreDocumento");

                // Allows only one counter per archive, document type and Sezionale. A second
                // counter for the same triple fails at insert.
                b.HasIndex("IdArchivio", "TipoDocumento", "Sezionale")
                    .IsUnique();

                b.ToTable("TbNumeratoriDocumento", (string)null);
            });

            // A received payment for one contact, which is later split across due dates through
            // allocations.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Pagamento", b =>
            {
                b.Property<int>("IdPagamento")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                // A cancelled payment is kept as a flag on the row, not removed. Deleting the row
                // would also delete its allocations by cascade.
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

            // Quote. Delivery notes and invoices can point back to it as their origin.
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

                // A quote has both an issue date and a required validity date, and neither is
                // nullable.
                b.Property<DateTime>("DataValidita")
                    .HasColumnType("TEXT");

                b.Property<int>("IdArchivio")
                    .HasColumnType("INTEGER");

                b.Property<int>("IdContatto")
                    .HasColumnType("INTEGER");

                // The payment type is optional on a quote but required on an invoice. Converting a
                // quote without one needs a type to be chosen first.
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

                b.HasKey("IdPreventivo");

                b.HasIndex("IdContatto");

                b.HasIndex("IdTipoPagamento");

                // Quote numbers follow the same rule as the other documents: unique per archive
                // and Sezionale, with null numbers not colliding.
                b.HasIndex("IdArchivio", "Sezionale", "Numero")
                    .IsUnique();

                b.ToTable("TbPreventivi", (string)null);
            });

            // Line of a delivery note. Prices and VAT are optional here, unlike on invoice lines.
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

                b.Property<int>("IdDdt")
                    .HasColumnType("INTEGER");

                // Points back to the quote line this delivery line came from, and stays null when
                // the line was entered directly.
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

                b.HasIndex("IdRigaPreventivoOrigine");

                // Ordine must be unique within one delivery note. Reordering lines in a single
                // save can briefly break this rule, depending on the order of the updates.
                b.HasIndex("IdDdt", "Ordine")
                    .IsUnique()
                    .HasDatabaseName("UX_TbDdtRighe_DdtOrdine");

                b.ToTable("TbDdtRighe", (string)null);
            });

            // Invoice line, which can trace back to either a delivery note line or a quote line.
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

                b.Property<int?>("IdRigaDdtOrigine")
                    .HasColumnType("INTEGER");

                b.Property<int?>("IdRigaPreventivoOrigine")
                    .HasColumnType("INTEGER");

                b.Property<long>("Imponibile")
                    .HasColumnType("INTEGER");

                b.Property<long>("Imposta")
                    .HasColumnType("INTEGER");

                // This column stores the VAT nature code, and AliquotaIva stays non-null even when
                // a nature is set.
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

                b.HasIndex("IdRigaDdtOrigine");

                b.HasIndex("IdRigaPreventivoOrigine");

                // Each position may appear only once per invoice. This index also covers lookups
                // by IdFattura, so no separate index exists for that foreign key.
                b.HasIndex("IdFattura", "Ordine")
                    .IsUnique()
                    .HasDatabaseName("UX_TbFattureRighe_FatturaOrdine");

                b.ToTable("TbFattureRighe", (string)null);
            });

            // Quote line, ordered by Ordine within its quote.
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

                // Each position may appear only once per quote, and the index also serves lookups
                // by IdPreventivo.
                b.HasIndex("IdPreventivo", "Ordine")
                    .IsUnique();

                b.ToTable("TbPreventiviRighe", (string)null);
            });

            // A due date created from an invoice, one row per instalment.
            modelBuilder.Entity("EvmeDex.Domain.Entities.Scadenza", b =>
            {
                b.Property<int>("IdScadenza")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("DataScadenza")
                    .HasColumnType("TEXT");

                // The contact is stored here as well as on the invoice, so open items can be
                // queried per contact without a join. The two values must be kept the same.
                b.Property<int>("IdContatto")
                    .HasColumnType("INTEGER");

                b.Property<int>("IdFattura")
                    .HasColumnType("INTEGER");

                b.Property<long>("Importo")
                    .HasColumnType("INTEGER");

                b.Property<string>("Note")
                    .HasMaxLength(1000)
                    .HasColumnType("TEXT");

                // NumeroRata is the position of this instalment and NumeroRate is the total count.
                // For example, the second of three instalments stores 2 and 3.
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

            // Payment terms that drive how due dates are produced for an invoice.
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

                // GiorniPrimaScadenza is the offset of the first due date, and
                // PeriodicitaRateGiorni is the gap between instalments. For example, with 30, 30
                // and 3 instalments, dates fall at +30, +60 and +90 days.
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

                // Codice is unique and works as the business key of a payment type.
                b.HasIndex("Codice")
                    .IsUnique()
                    .HasDatabaseName("UX_TbTipiPagamento_Codice");

                b.ToTable("TbTipiPagamento", (string)null);
            });

            modelBuilder.Entity("EvmeDex.Domain.Entities.AllocazionePagamento", b =>
            {
                // Deleting a payment also deletes its allocations.
                b.HasOne("EvmeDex.Domain.Entities.Pagamento", "Pagamento")
                    .WithMany("Allocazioni")
                    .HasForeignKey("IdPagamento")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                // A due date that still has allocations cannot be deleted. Its allocations must be
                // removed first, for example by deleting the payment.
                b.HasOne("EvmeDex.Domain.Entities.Scadenza", "Scadenza")
                    .WithMany("Allocazioni")
                    .HasForeignKey("IdScadenza")
                    .OnDelete(DeleteBehavior.Restrict)
                    .IsRequired();

                b.Navigation("Pagamento");

                b.Navigation("Scadenza");
            });

            // Every reference from a delivery note is Restrict. A delivery note blocks deletion of
            // its archive, its contact and the quote it came from.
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

                // The customer snapshot is owned and stored in TbDdt itself under Cliente-prefixed
                // columns. It shares the row and the key of its delivery note.
                b.OwnsOne("EvmeDex.Domain.Entities.ClienteSnapshot", "ClienteSnapshot", b1 =>
                {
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

                    b1.HasKey("DdtIdDdt");

                    b1.ToTable("TbDdt");

                    b1.WithOwner()
                        .HasForeignKey("DdtIdDdt");
                });

                b.Navigation("Archivio");

                // The snapshot is required, so a delivery note cannot be saved without one.
                // ClienteRagioneSociale and ClienteNazione must also be set.
                b.Navigation("ClienteSnapshot")
                    .IsRequired();

                b.Navigation("Contatto");

                b.Navigation("PreventivoOrigine");
            });

            // An invoice blocks deletion of its archive, its contact, its originating quote and
            // its payment type.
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

                b.HasOne("EvmeDex.Domain.Entities.Preventivo", "PreventivoOrigine")
                    .WithMany("FattureGenerate")
                    .HasForeignKey("IdPreventivoOrigine")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("EvmeDex.Domain.Entities.TipoPagamento", "TipoPagamento")
                    .WithMany("Fatture")
                    .HasForeignKey("IdTipoPagamento")
                    .OnDelete(DeleteBehavior.Restrict)
                    .IsRequired();

                // The invoice keeps its own copy of the customer data in TbFatture. This copy is
                // not updated when the contact changes.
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

                b.Navigation("ClienteSnapshot")
                    .IsRequired();

                b.Navigation("Contatto");

                b.Navigation("PreventivoOrigine");

                b.Navigation("TipoPagamento");
            });

            // Both sides are Restrict. A delivery note or an invoice that takes part in a link
            // cannot be deleted until its FatturaDdt rows are removed.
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
                // An archive that has counters cannot be deleted.
                b.HasOne("EvmeDex.Domain.Entities.Archivio", "Archivio")
                    .WithMany("Numeratori")
                    .HasForeignKey("IdArchivio")
                    .OnDelete(DeleteBehavior.Restrict)
                    .IsRequired();

                b.Navigation("Archivio");
            });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Pagamento", b =>
            {
                // The navigation has no inverse on Contatto. Payments for a contact can only be
                // queried from this side, and they still block deletion of the contact.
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

                // This reference is optional, and a payment type used by any quote cannot be
                // deleted.
                b.HasOne("EvmeDex.Domain.Entities.TipoPagamento", "TipoPagamento")
                    .WithMany("Preventivi")
                    .HasForeignKey("IdTipoPagamento")
                    .OnDelete(DeleteBehavior.Restrict);

                // The quote snapshot is stored in TbPreventivi under the same Cliente-prefixed
                // column names as the other documents.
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
                // Deleting a delivery note also deletes its lines. This only works once no invoice
                // line still points at one of those lines.
                b.HasOne("EvmeDex.Domain.Entities.Ddt", "Ddt")
                    .WithMany("Righe")
                    .HasForeignKey("IdDdt")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                // A quote line that a delivery line came from cannot be deleted while that
                // delivery line exists. So a cascade from a quote to its lines fails in that case.
                b.HasOne("EvmeDex.Domain.Entities.RigaPreventivo", "RigaPreventivoOrigine")
                    .WithMany()
                    .HasForeignKey("IdRigaPreventivoOrigine")
                    .OnDelete(DeleteBehavior.Restrict);

                b.Navigation("Ddt");

                b.Navigation("RigaPreventivoOrigine");
            });

            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaFattura", b =>
            {
                // Deleting an invoice cascades to its lines. The invoice itself can still be
                // blocked by its due dates or its links to delivery notes.
                b.HasOne("EvmeDex.Domain.Entities.Fattura", "Fattura")
                    .WithMany("Righe")
                    .HasForeignKey("IdFattura")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                // A delivery note line that an invoice line came from cannot be deleted. So
                // deleting that delivery note fails until the invoice line is removed.
                b.HasOne("EvmeDex.Domain.Entities.RigaDdt", "RigaDdtOrigine")
                    .WithMany()
                    .HasForeignKey("IdRigaDdtOrigine")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("EvmeDex.Domain.Entities.RigaPreventivo", "RigaPreventivoOrigine")
                    .WithMany()
                    .HasForeignKey("IdRigaPreventivoOrigine")
                    .OnDelete(DeleteBehavior.Restrict);

                b.Navigation("Fattura");

                b.Navigation("RigaDdtOrigine");

                b.Navigation("RigaPreventivoOrigine");
            });

            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaPreventivo", b =>
            {
                // Deleting a quote cascades to its lines, but the quote is still blocked by any
                // delivery note or invoice that points at it as origin.
                b.HasOne("EvmeDex.Domain.Entities.Preventivo", "Preventivo")
                    .WithMany("Righe")
                    .HasForeignKey("IdPreventivo")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Preventivo");
            });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Scadenza", b =>
            {
                b.HasOne("EvmeDex.Domain.Entities.Contatto", "Contatto")
                    .WithMany("Scadenze")
                    .HasForeignKey("IdContatto")
                    .OnDelete(DeleteBehavior.Restrict)
                    .IsRequired();

                // An invoice that still has due dates cannot be deleted. The due dates must be
                // removed first, and they are in turn blocked by their allocations.
                b.HasOne("EvmeDex.Domain.Entities.Fattura", "Fattura")
                    .WithMany("Scadenze")
                    .HasForeignKey("IdFattura")
                    .OnDelete(DeleteBehavior.Restrict)
                    .IsRequired();

                b.Navigation("Contatto");

                b.Navigation("Fattura");
            });

            // The collection navigations are listed here and have no columns of their own. Their
            // foreign keys are defined on the dependent entities above.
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

            modelBuilder.Entity("EvmeDex.Domain.Entities.Fattura", b =>
            {
                b.Navigation("Ddt");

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

            modelBuilder.Entity("EvmeDex.Domain.Entities.Scadenza", b =>
            {
                b.Navigation("Allocazioni");
            });

            modelBuilder.Entity("EvmeDex.Domain.Entities.TipoPagamento", b =>
            {
                b.Navigation("Fatture");

                b.Navigation("Preventivi");
            });
        }
    }
}
