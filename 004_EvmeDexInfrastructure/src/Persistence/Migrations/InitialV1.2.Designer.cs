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
    [Migration("20260721210832_InitialV1")]
    partial class InitialV1
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "9.0.13");

            modelBuilder.Entity("EvmeDex.Domain.Entities.TabellaProdotto", b =>
                {
                    b.Property<int>("IdProdotto")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdCategoria")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("DataAggiornamento")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("DataCreazione")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Disponibilita")
                        .HasColumnType("INTEGER");

                    b.Property<string>("DurataConservazione")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<bool?>("IsDeleted")
                        .ValueGeneratedOnAddOrUpdate()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsKeyProduct")
                        .HasColumnType("INTEGER");

                    b.Property<string>("NoteInterne")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<string>("Nome")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<decimal>("Prezzo")
                        .HasColumnType("TEXT");

                    b.Property<decimal?>("PrezzoDomenica")
                        .HasColumnType("TEXT");

                    b.Property<string>("UnitaMisura")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    b.Property<decimal?>("VendutoIeri")
                        .HasColumnType("TEXT");

                    b.Property<decimal?>("VendutoOggi")
                        .HasColumnType("TEXT");

                    b.Property<decimal?>("VendutoRavenna")
                        .HasColumnType("TEXT");

                    b.Property<decimal?>("VendutoSettimana")
                        .HasColumnType("TEXT");

                    b.Property<decimal?>("VendutoZola")
                        .HasColumnType("TEXT");

                    b.HasKey("IdProdotto");

                    b.HasIndex("IdCategoria");

                    b.ToTable("Prodotti");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.TbAnagraficaGenerale", b =>
                {
                    b.Property<int>("IdAnagrafica")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Azienda")
                        .HasColumnType("TEXT");

                    b.Property<string>("Categoria")
                        .HasColumnType("TEXT");

                    b.Property<string>("Cellulare")
                        .HasColumnType("TEXT");

                    b.Property<string>("Cognome")
                        .HasColumnType("TEXT");

                    b.Property<string>("CondizioniPagamento")
                        .HasColumnType("TEXT");

                    b.Property<string>("Indirizzo")
                        .HasColumnType("TEXT");

                    b.Property<bool?>("IsDelete")
                        .ValueGeneratedOnAddOrUpdate()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Nome")
                        .HasColumnType("TEXT");

                    b.Property<string>("Note")
                        .HasColumnType("TEXT");

                    b.Property<string>("NoteAmministrazione")
                        .HasColumnType("TEXT");

                    b.Property<string>("PartitaIva")
                        .HasColumnType("TEXT");

                    b.Property<decimal?>("PercentualeSconto")
                        .HasColumnType("TEXT");

                    b.Property<string>("Telefono")
                        .HasColumnType("TEXT");

                    b.HasKey("IdAnagrafica");

                    b.ToTable("TbAnagraficaGenerali");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.TbCategoria", b =>
                {
                    b.Property<int>("IdCategoria")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool?>("IsDeleted")
                        .ValueGeneratedOnAddOrUpdate()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Nome")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<int>("Ordine")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdCategoria");

                    b.ToTable("TbCategorie");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.TbDdt", b =>
                {
                    b.Property<int>("IdDdt")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("AdditionalInfo")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<string>("Calendario")
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    b.Property<int>("IdCalendarioRiferimento")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.HasKey("IdDdt");

                    b.ToTable("TbDdt");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.TbFattura", b =>
                {
                    b.Property<int>("IdFattura")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("AdditionalInfo")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<string>("Calendario")
                        .HasMaxLength(2000)
                        .HasColumnType("TEXT");

                    b.Property<int>("IdCalendarioRiferimento")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.HasKey("IdFattura");

                    b.ToTable("TbFatture");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.TbFattureDdt", b =>
                {
                    b.Property<int>("IdFattura")
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdDdt")
                        .HasColumnType("INTEGER");

                    b.HasKey("IdFattura", "IdDdt");

                    b.HasIndex("IdDdt");

                    b.ToTable("TbFattureDdt");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.TbListino", b =>
                {
                    b.Property<int>("IdListino")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.HasKey("IdListino");

                    b.ToTable("TbListini");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.TbProdotto", b =>
                {
                    b.Property<int>("IdProdotto")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("IdCategoria")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("DataAggiornamento")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("DataCreazione")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Disponibilita")
                        .HasColumnType("INTEGER");

                    b.Property<string>("DurataConservazione")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<bool?>("IsDeleted")
                        .ValueGeneratedOnAddOrUpdate()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsKeyProduct")
                        .HasColumnType("INTEGER");

                    b.Property<string>("NoteInterne")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<string>("Nome")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.Property<decimal>("Prezzo")
                        .HasColumnType("TEXT");

                    b.Property<decimal?>("PrezzoDomenica")
                        .HasColumnType("TEXT");

                    b.Property<string>("UnitaMisura")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("TEXT");

                    b.Property<decimal?>("VendutoIeri")
                        .HasColumnType("TEXT");

                    b.Property<decimal?>("VendutoOggi")
                        .HasColumnType("TEXT");

                    b.Property<decimal?>("VendutoRavenna")
                        .HasColumnType("TEXT");

                    b.Property<decimal?>("VendutoSettimana")
                        .HasColumnType("TEXT");

                    b.Property<decimal?>("VendutoZola")
                        .HasColumnType("TEXT");

                    b.HasKey("IdProdotto");

                    b.HasIndex("IdCategoria");

                    b.ToTable("TbProdotti");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.TbUtente", b =>
                {
                    b.Property<int>("IdUtente")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool?>("IsDeleted")
                        .ValueGeneratedOnAddOrUpdate()
                        .HasColumnType("INTEGER");

                    b.Property<string>("PasswordHash")
                        .HasMaxLength(500)
                        .HasColumnType("TEXT");

                    b.Property<string>("Username")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("TEXT");

                    b.HasKey("IdUtente");

                    b.HasIndex("Username")
                        .IsUnique();

                    b.ToTable("TbUtenti");
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.TabellaProdotto", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.TbCategoria", null)
                        .WithMany()
                        .HasForeignKey("IdCategoria")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.TbFattureDdt", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.TbDdt", null)
                        .WithMany()
                        .HasForeignKey("IdDdt")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("EvmeDex.Domain.Entities.TbFattura", null)
                        .WithMany()
                        .HasForeignKey("IdFattura")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("EvmeDex.Domain.Entities.TbProdotto", b =>
                {
                    b.HasOne("EvmeDex.Domain.Entities.TbCategoria", null)
                        .WithMany()
                        .HasForeignKey("IdCategoria")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();
                });
#pragma warning restore 612, 618
        }
    }
}
