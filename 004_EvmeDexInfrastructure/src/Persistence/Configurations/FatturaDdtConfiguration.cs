using EvmeDex.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace EvmeDex.Infrastructure.Persistence.Configurations;

/// <summary>
/// Join table between invoices and delivery notes; the composite key stops the same pair being
/// linked twice.
/// </summary>
internal sealed class FatturaDdtConfiguration : IEntityTypeConfiguration<FatturaDdt>
{
    public void Configure(EntityTypeBuilder<FatturaDdt> builder)
    {
        builder.ToTable("TbFattureDdt");

        builder.HasKey(x => new { x.IdFattura, x.IdDdt })
            .HasName("PK_TbFattureDdt");

        // Cascade removes the links with the invoice, but Restrict on the delivery-note side
        // blocks deleting an invoiced delivery note.
        builder.HasOne(x => x.Fattura)
            .WithMany(x => x.Ddt)
            .HasForeignKey(x => x.IdFattura)
            .OnDelete(DeleteBehavior.Cascade);

        builder.HasOne(x => x.Ddt)
            .WithMany(x => x.Fatture)
            .HasForeignKey(x => x.IdDdt)
            .OnDelete(DeleteBehavior.Restrict);
    }
}
