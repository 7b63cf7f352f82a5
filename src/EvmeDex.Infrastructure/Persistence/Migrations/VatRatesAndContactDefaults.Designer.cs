using System;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace EvmeDex.Infrastructure.Persistence.Migrations
{
    [DbContext(typeof(EvmeDexDbContext))]
    [Migration("20260722093719_VatRatesAndContactDefaults")]
    partial class VatRatesAndContactDefaults
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "10.0.9");

            modelBuilder.Entity("EvmeDex.Domain.Entities.AliquotaIva", b =>
                {
                    b.Property<int>("IdAliquotaIva")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Attiva")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Codice")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    b.Property<string>("Descrizione")
                        .IsRequired()
                        .HasMaxLength(150)
                        .HasColumnType("TEXT");

                    b.Property<string>("Esigibilita")
                        .IsRequired()
                        .HasMaxLength(1)
                        .HasColumnType("TEXT");

                    b.Property<string>("Natura")
                        .HasMaxLength(10)
                        .HasColumnType("TEXT");

                    b.Property<string>("Note")
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.Property<long>("Percentuale")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Predefinita")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdAliquotaIva");

                    b.HasIndex("Codice")
                        .IsUnique()
                        .HasDatabaseName("UX_TbAliquoteIva_Codice");

                    b.ToTable("TbAliquoteIva", (string)null);
                });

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

                    b.HasIndex("IdScadenza");

                    b.HasIndex("IdPagamento", "IdScadenza")
                        .IsUnique();

                    b.ToTable("TbPagamentiAllocazioni", (string)null);
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Archivio", b =>
                {
                    b.Property<int>("IdArchivio")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("Anno")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdArchivio")
                        .HasName("PK_TbArchivi");

                    b.HasIndex("Anno")
                        .IsUnique()
                        .HasDatabaseName("UX_TbArchivi_Anno");

                    b.ToTable("TbArchivi", (string)null);
                });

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

                    b.Property<string>("CodiceNazione")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasColumnType("TEXT")
                        .HasMaxLength(2)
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

                    b.Property<int>("EmailIMAPPort")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(993);

                    b.Property<string>("EmailIMAPServer")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasColumnType("TEXT")
                        .HasMaxLength(50)
                        .HasDefaultValue("imaps.aruba.it");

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
                        .HasColumnType("TEXT")
                        .HasMaxLength(50)
                        .HasDefaultValue("smtps.aruba.it");

                    b.Property<string>("EmailUserName")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<string>("IBAN")
                        .HasMaxLength(34)
                        .HasColumnType("TEXT");

                    b.Property<int?>("IdArticoloSpesaSepa")
                        .HasColumnType("INTEGER");

                    b.Property<long>("ImportoSpesaSepa")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(0L);

                    b.Property<string>("Indirizzo")
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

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
                        .HasColumnType("TEXT")
                        .HasMaxLength(50)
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
                        .HasColumnType("TEXT")
                        .HasMaxLength(50)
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

                    b.Property<int>("TipoSoggetto")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdContatto")
                        .HasName("PK_TbContatti");

                    b.HasIndex("IdAliquotaIvaPredefinita");

                    b.HasIndex("IdTipoPagamentoPredefinito");

                    b.ToTable("TbContatti", (string)null);
                });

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

                    b.Property<int?>("Numero")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("NumeroColli")
                        .HasColumnType("INTEGER");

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

                    b.HasIndex("IdArchivio", "Sezionale", "Numero")
                        .IsUnique()
                        .HasDatabaseName("UX_TbDdt_ArchivioNumero");

                    b.ToTable("TbDdt", (string)null);
                });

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

                    b.Property<int?>("IdPreventivoOrigine")
                        .HasColumnType("INTEGER");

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

                    b.HasIndex("IdArchivio", "Sezionale", "Numero")
                        .IsUnique()
                        .HasDatabaseName("UX_TbFatture_ArchivioNumero");

                    b.ToTable("TbFatture", (string)null);
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.FatturaDdt", b =>
                {
                    b.Property<int>("IdFattura")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdDdt")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdFattura", "IdDdt")
                        .HasName("PK_TbFattureDdt");

                    b.HasIndex("IdDdt");

                    b.ToTable("TbFattureDdt", (string)null);
                });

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

                    b.Property<int>("UltimoNumero")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Versione")
                        .IsConcurrencyToken()
                        .HasColumnType("INTEGER");

                    b.HasKey("IdNumeratoreDocumento");

                    b.HasIndex("IdArchivio", "TipoDocumento", "Sezionale")
                        .IsUnique();

                    b.ToTable("TbNumeratoriDocumento", (string)null);
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Pagamento", b =>
                {
                    b.Property<int>("IdPagamento")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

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

                    b.HasIndex("IdArchivio", "Sezionale", "Numero")
                        .IsUnique();

                    b.ToTable("TbPreventivi", (string)null);
                });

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

                    b.HasIndex("IdDdt", "Ordine")
                        .IsUnique()
                        .HasDatabaseName("UX_TbDdtRighe_DdtOrdine");

                    b.ToTable("TbDdtRighe", (string)null);
                });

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

                    b.HasIndex("IdFattura", "Ordine")
                        .IsUnique()
                        .HasDatabaseName("UX_TbFattureRighe_FatturaOrdine");

                    b.ToTable("TbFattureRighe", (string)null);
                });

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

                    b.HasIndex("IdPreventivo", "Ordine")
                        .IsUnique();

                    b.ToTable("TbPreventiviRighe", (string)null);
                });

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

                    b.HasIndex("Codice")
                        .IsUnique()
                        .HasDatabaseName("UX_TbTipiPagamento_Codice");

                    b.ToTable("TbTipiPagamento", (string)null);
                });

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

                    b.OwnsOne("EvmeDex.Domain.Entities.ClienteSnapshot", "ClienteSnapshot", b1 =>
                        {
                            b1.Property<int>("DdtIdDdt")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Cap")
                                .HasColumnType("TEXT")
                                .HasMaxLength(10)
                                .HasColumnName("ClienteCap");

                            b1.Property<string>("CodiceDestinatario")
                                .HasColumnType("TEXT")
                                .HasMaxLength(7)
                                .HasColumnName("ClienteCodiceDestinatario");

                            b1.Property<string>("CodiceFiscale")
                                .HasColumnType("TEXT")
                                .HasMaxLength(20)
                                .HasColumnName("ClienteCodiceFiscale");

                            b1.Property<string>("Cognome")
                                .HasColumnType("TEXT")
                                .HasMaxLength(100)
                                .HasColumnName("ClienteCognome");

                            b1.Property<string>("Comune")
                                .HasColumnType("TEXT")
                                .HasMaxLength(100)
                                .HasColumnName("ClienteComune");

                            b1.Property<string>("Email")
                                .HasColumnType("TEXT")
                                .HasMaxLength(254)
                                .HasColumnName("ClienteEmail");

                            b1.Property<string>("Indirizzo")
                                .HasColumnType("TEXT")
                                .HasMaxLength(250)
                                .HasColumnName("ClienteIndirizzo");

                            b1.Property<string>("Nazione")
                                .IsRequired()
                                .HasColumnType("TEXT")
                                .HasMaxLength(2)
                                .HasColumnName("ClienteNazione");

                            b1.Property<string>("Nome")
                                .HasColumnType("TEXT")
                                .HasMaxLength(100)
                                .HasColumnName("ClienteNome");

                            b1.Property<string>("PartitaIva")
                                .HasColumnType("TEXT")
                                .HasMaxLength(20)
                                .HasColumnName("ClientePartitaIva");

                            b1.Property<string>("Pec")
                                .HasColumnType("TEXT")
                                .HasMaxLength(254)
                                .HasColumnName("ClientePec");

                            b1.Property<string>("Provincia")
                                .HasColumnType("TEXT")
                                .HasMaxLength(10)
                                .HasColumnName("ClienteProvincia");

                            b1.Property<string>("RagioneSociale")
                                .IsRequired()
                                .HasColumnType("TEXT")
                                .HasMaxLength(200)
                                .HasColumnName("ClienteRagioneSociale");

                            b1.HasKey("DdtIdDdt");

                            b1.ToTable("TbDdt");

                            b1.WithOwner()
                                .HasForeignKey("DdtIdDdt");
                        });

                    b.Navigation("Archivio");

                    b.Navigation("ClienteSnapshot")
                        .IsRequired();

                    b.Navigation("Contatto");

                    b.Navigation("PreventivoOrigine");
                });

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

                    b.OwnsOne("EvmeDex.Domain.Entities.ClienteSnapshot", "ClienteSnapshot", b1 =>
                        {
                            b1.Property<int>("FatturaIdFattura")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Cap")
                                .HasColumnType("TEXT")
                                .HasMaxLength(10)
                                .HasColumnName("ClienteCap");

                            b1.Property<string>("CodiceDestinatario")
                                .HasColumnType("TEXT")
                                .HasMaxLength(7)
                                .HasColumnName("ClienteCodiceDestinatario");

                            b1.Property<string>("CodiceFiscale")
                                .HasColumnType("TEXT")
                                .HasMaxLength(20)
                                .HasColumnName("ClienteCodiceFiscale");

                            b1.Property<string>("Cognome")
                                .HasColumnType("TEXT")
                                .HasMaxLength(100)
                                .HasColumnName("ClienteCognome");

                            b1.Property<string>("Comune")
                                .HasColumnType("TEXT")
                                .HasMaxLength(100)
                                .HasColumnName("ClienteComune");

                            b1.Property<string>("Email")
                                .HasColumnType("TEXT")
                                .HasMaxLength(254)
                                .HasColumnName("ClienteEmail");

                            b1.Property<string>("Indirizzo")
                                .HasColumnType("TEXT")
                                .HasMaxLength(250)
                                .HasColumnName("ClienteIndirizzo");

                            b1.Property<string>("Nazione")
                                .IsRequired()
                                .HasColumnType("TEXT")
                                .HasMaxLength(2)
                                .HasColumnName("ClienteNazione");

                            b1.Property<string>("Nome")
                                .HasColumnType("TEXT")
                                .HasMaxLength(100)
                                .HasColumnName("ClienteNome");

                            b1.Property<string>("PartitaIva")
                                .HasColumnType("TEXT")
                                .HasMaxLength(20)
                                .HasColumnName("ClientePartitaIva");

                            b1.Property<string>("Pec")
                                .HasColumnType("TEXT")
                                .HasMaxLength(254)
                                .HasColumnName("ClientePec");

                            b1.Property<string>("Provincia")
                                .HasColumnType("TEXT")
                                .HasMaxLength(10)
                                .HasColumnName("ClienteProvincia");

                            b1.Property<string>("RagioneSociale")
                                .IsRequired()
                                .HasColumnType("TEXT")
                                .HasMaxLength(200)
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
                    b.HasOne("EvmeDex.Domain.Entities.Archivio", "Archivio")
                        .WithMany("Numeratori")
                        .HasForeignKey("IdArchivio")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Archivio");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Pagamento", b =>
                {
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

                    b.HasOne("EvmeDex.Domain.Entities.TipoPagamento", "TipoPagamento")
                        .WithMany("Preventivi")
                        .HasForeignKey("IdTipoPagamento")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.OwnsOne("EvmeDex.Domain.Entities.ClienteSnapshot", "ClienteSnapshot", b1 =>
                        {
                            b1.Property<int>("PreventivoIdPreventivo")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Cap")
                                .HasColumnType("TEXT")
                                .HasMaxLength(10)
                                .HasColumnName("ClienteCap");

                            b1.Property<string>("CodiceDestinatario")
                                .HasColumnType("TEXT")
                                .HasMaxLength(7)
                                .HasColumnName("ClienteCodiceDestinatario");

                            b1.Property<string>("CodiceFiscale")
                                .HasColumnType("TEXT")
                                .HasMaxLength(20)
                                .HasColumnName("ClienteCodiceFiscale");

                            b1.Property<string>("Cognome")
                                .HasColumnType("TEXT")
                                .HasMaxLength(100)
                                .HasColumnName("ClienteCognome");

                            b1.Property<string>("Comune")
                                .HasColumnType("TEXT")
                                .HasMaxLength(100)
                                .HasColumnName("ClienteComune");

                            b1.Property<string>("Email")
                                .HasColumnType("TEXT")
                                .HasMaxLength(254)
                                .HasColumnName("ClienteEmail");

                            b1.Property<string>("Indirizzo")
                                .HasColumnType("TEXT")
                                .HasMaxLength(250)
                                .HasColumnName("ClienteIndirizzo");

                            b1.Property<string>("Nazione")
                                .IsRequired()
                                .HasColumnType("TEXT")
                                .HasMaxLength(2)
                                .HasColumnName("ClienteNazione");

                            b1.Property<string>("Nome")
                                .HasColumnType("TEXT")
                                .HasMaxLength(100)
                                .HasColumnName("ClienteNome");

                            b1.Property<string>("PartitaIva")
                                .HasColumnType("TEXT")
                                .HasMaxLength(20)
                                .HasColumnName("ClientePartitaIva");

                            b1.Property<string>("Pec")
                                .HasColumnType("TEXT")
                                .HasMaxLength(254)
                                .HasColumnName("ClientePec");

                            b1.Property<string>("Provincia")
                                .HasColumnType("TEXT")
                                .HasMaxLength(10)
                                .HasColumnName("ClienteProvincia");

                            b1.Property<string>("RagioneSociale")
                                .IsRequired()
                                .HasColumnType("TEXT")
                                .HasMaxLength(200)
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
                    b.HasOne("EvmeDex.Domain.Entities.AliquotaIva", "AliquotaIvaAnagrafica")
                        .WithMany("RigheDdt")
                        .HasForeignKey("IdAliquotaIva")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("EvmeDex.Domain.Entities.Ddt", "Ddt")
                        .WithMany("Righe")
                        .HasForeignKey("IdDdt")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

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

                    b.HasOne("EvmeDex.Domain.Entities.Fattura", "Fattura")
                        .WithMany("Righe")
                        .HasForeignKey("IdFattura")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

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
                    b.Navigation("ContattiPredefiniti");

                    b.Navigation("Fatture");

                    b.Navigation("Preventivi");
                });
#pragma warning restore 612, 618
        }
    }
}
