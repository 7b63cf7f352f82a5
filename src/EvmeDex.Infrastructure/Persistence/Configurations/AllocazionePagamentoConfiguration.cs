/*
 * Maps the link between a payment and a due date to TbPagamentiAllocazioni, with the allocated
 * amount held in an INTEGER column through the shared Scale2 converter.
 */
using EvmeDex.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace EvmeDex.Infrastructure.Persistence.Configurations;

internal sealed class AllocazionePagamentoConfiguration : IEntityTypeConfiguration<AllocazionePagamento>
{
    public void Configure(EntityTypeBuilder<AllocazionePagamento> builder)
    {
        builder.ToTable("TbPagamentiAllocazioni");

        builder.HasKey(x => x.IdAllocazionePagamento);

        builder.Property(x => x.Importo)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale2);

        // A payment can be allocated to a given due date only once, so saving a second row with
        // the same pair fails on this index.
        builder.HasIndex(x => new { x.IdPagamento, x.IdScadenza })
            .IsUnique();

        builder.HasOne(x => x.Pagamento)
            .WithMany(x => x.Allocazioni)
            .HasForeignKey(x => x.IdPagamento)
            .OnDelete(DeleteBehavior.Cascade);

        // Deleting a payment also deletes its allocations, but a due date that still has
        // allocations cannot be deleted.
        builder.HasOne(x => x.Scadenza)
            .WithMany(x => x.Allocazioni)
            .HasForeignKey(x => x.IdScadenza)
            .OnDelete(DeleteBehavior.Restrict);
    }
}
