/*
 * Maps invoices to TbFatture. Enums are stored as integers, and the money totals and global
 * discount percentage go into INTEGER columns through the shared decimal converters. The customer
 * is kept as an owned snapshot. Numbers are unique per archive and sezionale, and every link to
 * another record uses Restrict, so a referenced record cannot be deleted. Deleting an invoice also
 * deletes its lines (RigaFatturaConfiguration), but its due dates (ScadenzaConfiguration) and DDT
 * links block the delete.
 */
using EvmeDex.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace EvmeDex.Infrastructure.Persistence.Configurations;

internal sealed class FatturaConfiguration : IEntityTypeConfiguration<Fattura>
{
    public void Configure(EntityTypeBuilder<Fattura> builder)
    {
        builder.ToTable("TbFatture");

        builder.HasKey(x => x.IdFattura)
            .HasName("PK_TbFatture");

        builder.Property(x => x.IdFattura)
            .ValueGeneratedOnAdd();

        // Stored as the enum's integer value, so renumbering enum members changes the meaning of
        // rows already saved; the same holds for Tipo below.
        builder.Property(x => x.Stato)
            .HasConversion<int>()
            .IsRequired();

        builder.Property(x => x.Tipo)
            .HasConversion<int>()
            .IsRequired();

        builder.Property(x => x.Oggetto)
            .HasMaxLength(500);

        builder.Property(x => x.Note)
            .HasMaxLength(2000);

        builder.Property(x => x.TotaleImponibile)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale2);

        builder.Property(x => x.TotaleIva)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale2);

        builder.Property(x => x.TotaleDocumento)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale2);

        builder.Property(x => x.Sezionale)
            .IsRequired()
            .HasMaxLength(10);

        // Uses the Scale3 converter, unlike the money amounts around it, which use Scale2;
        // swapping them would misread values already stored.
        builder.Property(x => x.ScontoGlobalePercentuale)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale3);

        // These five properties of Fattura are addressed by name, so renaming any of them needs the
        // string changed here as well.
        foreach (var propName in new[] { "TotaleLordo", "TotaleSconti", "Spese", "Bollo", "Arrotondamento" })
        {
            builder.Property<decimal>(propName)
                .HasColumnType("INTEGER")
                .HasConversion<long>(SqliteDecimalConverters.Scale2);
        }

        // Number 5 may exist once in sezionale A and once in sezionale B of the same archive, but
        // a second 5 in A fails on save.
        builder.HasIndex(x => new { x.IdArchivio, x.Sezionale, x.Numero })
            .IsUnique()
            .HasDatabaseName("UX_TbFatture_ArchivioNumero");

        builder.HasOne(x => x.Archivio)
            .WithMany(x => x.Fatture)
            .HasForeignKey(x => x.IdArchivio)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.Contatto)
            .WithMany(x => x.Fatture)
            .HasForeignKey(x => x.IdContatto)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.TipoPagamento)
            .WithMany(x => x.Fatture)
            .HasForeignKey(x => x.IdTipoPagamento)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.PreventivoOrigine)
            .WithMany(x => x.FattureGenerate)
            .HasForeignKey(x => x.IdPreventivoOrigine)
            .OnDelete(DeleteBehavior.Restrict);

        // IdFatturaOrigine points at another row of this same table, which lists such rows in
        // NoteCredito; that row cannot be deleted while any row points at it.
        builder.HasOne(x => x.FatturaOrigine)
            .WithMany(x => x.NoteCredito)
            .HasForeignKey(x => x.IdFatturaOrigine)
            .OnDelete(DeleteBehavior.Restrict);

        // The owned snapshot is saved and loaded as part of the invoice rather than as an entity
        // of its own, and IsRequired makes EF Core expect every invoice to carry one.
        builder.OwnsOne(x => x.ClienteSnapshot, SnapshotConfiguration.Configure);
        builder.Navigation(x => x.ClienteSnapshot).IsRequired();
    }
}
