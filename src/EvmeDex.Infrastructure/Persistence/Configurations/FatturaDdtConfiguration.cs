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

        // Restrict on both sides: the links are removed before their invoice is deleted, and an
        // invoiced delivery note cannot be deleted.
        builder.HasOne(x => x.Fattura)
            .WithMany(x => x.Ddt)
            .HasForeignKey(x => x.IdFattura)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.Ddt)
            .WithMany(x => x.Fatture)
            .HasForeignKey(x => x.IdDdt)
            .OnDelete(DeleteBehavior.Restrict);
    }
}
