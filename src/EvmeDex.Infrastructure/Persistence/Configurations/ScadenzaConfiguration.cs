/*
 * Maps due dates to TbScadenze, each tied to an invoice and a contact, with the amount in an
 * INTEGER column and the state stored as its enum integer.
 */
using EvmeDex.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace EvmeDex.Infrastructure.Persistence.Configurations;

internal sealed class ScadenzaConfiguration : IEntityTypeConfiguration<Scadenza>
{
    public void Configure(EntityTypeBuilder<Scadenza> builder)
    {
        builder.ToTable("TbScadenze");

        builder.HasKey(x => x.IdScadenza)
            .HasName("PK_TbScadenze");

        builder.Property(x => x.IdScadenza)
            .ValueGeneratedOnAdd();

        builder.Property(x => x.Importo)
            .HasColumnType("INTEGER")
            .HasConversion<long>(SqliteDecimalConverters.Scale2);

        // Unlike the enums on Fattura, this one has no IsRequired, so whether it is required
        // follows the property's own type.
        builder.Property(x => x.Stato)
            .HasConversion<int>();

        builder.Property(x => x.Note)
            .HasMaxLength(1000);

        // Restrict: an invoice with due dates cannot be deleted, even though its lines would
        // cascade.
        builder.HasOne(x => x.Fattura)
            .WithMany(x => x.Scadenze)
            .HasForeignKey(x => x.IdFattura)
            .OnDelete(DeleteBehavior.Restrict);

        // A contact with due dates cannot be deleted. Through AllocazionePagamentoConfiguration, a
        // due date with payments allocated to it cannot be deleted either.
        builder.HasOne(x => x.Contatto)
            .WithMany(x => x.Scadenze)
            .HasForeignKey(x => x.IdContatto)
            .OnDelete(DeleteBehavior.Restrict);
    }
}
