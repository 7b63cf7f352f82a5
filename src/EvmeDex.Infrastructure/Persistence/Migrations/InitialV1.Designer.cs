using EvmeDex.Infrastructure.Persistence;
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace EvmeDex.Infrastructure.Persistence.Migrations
{
    [DbContext(typeof(EvmeDexDbContext))]
    [Migration("20260721210832_InitialV1")]
    public partial class InitialV1 : Migration
    {
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "10.0.9");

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
                        .HasMaxLength(100)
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
                        .HasMaxLength(50)
                        .HasColumnType("TEXT")
                        .HasDefaultValue("imaps.pec.aruba.it");

                    b.Property<string>("PECPassword")
                        .HasMaxLength(100)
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
                        .HasMaxLength(50)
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

                    b.Property<int>("Stato")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdDdt")
                        .HasName("PK_TbDdt");

                    b.HasIndex("IdContatto");

                    b.HasIndex("IdArchivio", "Numero")
                        .IsUnique()
                        .HasDatabaseName("UX_TbDdt_ArchivioNumero");

                    b.ToTable("TbDdt", (string)null);
                });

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

                    b.Property<long>("TotaleDocumento")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleImponibile")
                        .HasColumnType("INTEGER");

                    b.Property<long>("TotaleIva")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdFattura")
                        .HasName("PK_TbFatture");

                    b.HasIndex("IdContatto");

                    b.HasIndex("IdArchivio", "Numero")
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

                    b.HasIndex("IdFattura", "Ordine")
                        .IsUnique()
                        .HasDatabaseName("UX_TbFattureRighe_FatturaOrdine");

                    b.ToTable("TbFattureRighe", (string)null);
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

                    b.HasKey("IdScadenza")
                        .HasName("PK_TbScadenze");

                    b.HasIndex("IdContatto");

                    b.HasIndex("IdFattura");

                    b.ToTable("TbScadenze", (string)null);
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

                    b.Navigation("Archivio");

                    b.Navigation("Contatto");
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

                    b.Navigation("Archivio");

                    b.Navigation("Contatto");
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

            modelBuilder.Entity("EvmeDex.Domain.Entities.Pagamento", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.Scadenza", "Scadenza")
                        .WithMany("Pagamenti")
                        .HasForeignKey("IdScadenza")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Scadenza");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaDdt", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.Ddt", "Ddt")
                        .WithMany("Righe")
                        .HasForeignKey("IdDdt")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Ddt");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.RigaFattura", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.Fattura", "Fattura")
                        .WithMany("Righe")
                        .HasForeignKey("IdFattura")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Fattura");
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

            modelBuilder.Entity("EvmeDex.Domain.Entities.Archivio", b =>
                {
                    b.Navigation("Ddt");

                    b.Navigation("Fatture");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.Contatto", b =>
                {
                    b.Navigation("Ddt");

                    b.Navigation("Fatture");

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

            modelBuilder.Entity("EvmeDex.Domain.Entities.Scadenza", b =>
                {
                    b.Navigation("Pagamenti");
                });
#pragma warning restore 612, 618
        }
    }
}
