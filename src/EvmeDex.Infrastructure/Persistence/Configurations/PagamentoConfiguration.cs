/*
 * Maps payments to TbPagamenti, with the amount in an INTEGER column and each payment linked to a
 * contact. Their allocations to due dates are configured in AllocazionePagamentoConfiguration and
 * are deleted together with the payment.
 */
using EvmeDex.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace EvmeDex.Infrastructure.Persistence.Configurations;

internal sealed class PagamentoConfiguration : IEntityTypeConfiguration<Pagamento>
{
    public void Configure(EntityTypeBuilder<Pagamento> builder)
    {
        builder.ToTable("TbPagamenti");

        builder.HasKey(x => x.IdPagamento)
            .HasName("PK_TbPagamenti");

        builder.Property(x => x.IdPagamento)
            .ValueGeneratedOnAdd();

        builder.Property(x => x.Importo)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale2);

        builder.Property(x => x.Metodo)
            .HasMaxLength(100);

        builder.Property(x => x.Riferimento)
            .HasMaxLength(200);

        builder.Property(x => x.Note)
            .HasMaxLength(1000);

        // WithMany() gives Contatto no collection of payments, and Restrict stops a contact that
        // has payments from being deleted.
        builder.HasOne(x => x.Contatto)
            .WithMany()
            .HasForeignKey(x => x.IdContatto)
            .OnDelete(DeleteBehavior.Restrict);
    }
}
