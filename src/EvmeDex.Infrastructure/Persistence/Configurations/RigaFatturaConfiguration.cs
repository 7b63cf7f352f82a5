/*
 * Maps invoice lines to TbFattureRighe. Quantity and unit price use the Scale4 converter,
 * percentages use Scale3 and the line amounts use Scale2, all in INTEGER columns. Each line
 * belongs to an invoice and is deleted with it. A line may reference a preventivo line and a DDT
 * line, and it links to a VAT rate record.
 */
using EvmeDex.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace EvmeDex.Infrastructure.Persistence.Configurations;

internal sealed class RigaFatturaConfiguration : IEntityTypeConfiguration<RigaFattura>
{
    public void Configure(EntityTypeBuilder<RigaFattura> builder)
    {
        builder.ToTable("TbFattureRighe");

        builder.HasKey(x => x.IdRigaFattura)
            .HasName("PK_TbFattureRighe");

        builder.Property(x => x.IdRigaFattura)
            .ValueGeneratedOnAdd();

        builder.Property(x => x.Descrizione)
            .IsRequired()
            .HasMaxLength(2000);

        builder.Property(x => x.Quantita)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale4);

        builder.Property(x => x.UnitaMisura)
            .HasMaxLength(10);

        builder.Property(x => x.PrezzoUnitario)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale4);

        builder.Property(x => x.ScontoPercentuale)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale3);

        // AliquotaIva is the rate value stored on the line itself. The link to the rate record is
        // the separate IdAliquotaIva key configured below.
        builder.Property(x => x.AliquotaIva)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale3);

        builder.Property(x => x.NaturaIva)
            .HasMaxLength(10);

        builder.Property(x => x.Imponibile)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale2);

        builder.Property(x => x.Imposta)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale2);

        builder.Property(x => x.Totale)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale2);

        // Ordine must differ among the lines of one invoice, so any renumbering that saves two
        // lines of an invoice with the same value fails.
        builder.HasIndex(x => new { x.IdFattura, x.Ordine })
            .IsUnique()
            .HasDatabaseName("UX_TbFattureRighe_FatturaOrdine");

        // Unlike the invoice's due dates and DDT links, which block the delete, lines are removed
        // together with their invoice.
        builder.HasOne(x => x.Fattura)
            .WithMany(x => x.Righe)
            .HasForeignKey(x => x.IdFattura)
            .OnDelete(DeleteBehavior.Cascade);

        // WithMany() gives the source row no collection back to invoice lines, and Restrict keeps
        // a referenced source line from being deleted.
        builder.HasOne(x => x.RigaPreventivoOrigine)
            .WithMany()
            .HasForeignKey(x => x.IdRigaPreventivoOrigine)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.RigaDdtOrigine)
            .WithMany()
            .HasForeignKey(x => x.IdRigaDdtOrigine)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.AliquotaIvaAnagrafica)
            .WithMany(x => x.RigheFattura)
            .HasForeignKey(x => x.IdAliquotaIva)
            .OnDelete(DeleteBehavior.Restrict);
    }
}
