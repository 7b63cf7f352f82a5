/*
 * Maps the Contatto entity to TbContatti, with length caps on its text fields. It adds two foreign
 * keys, to AliquotaIvaPredefinita and TipoPagamentoPredefinito, and on the other side both of
 * these expose their contacts through a collection named ContattiPredefiniti.
 */
using EvmeDex.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace EvmeDex.Infrastructure.Persistence.Configurations;

internal sealed class ContattoConfiguration : IEntityTypeConfiguration<Contatto>
{
    public void Configure(EntityTypeBuilder<Contatto> builder)
    {
        builder.ToTable("TbContatti");
        builder.HasKey(x => x.IdContatto).HasName("PK_TbContatti");
        builder.Property(x => x.IdContatto).ValueGeneratedOnAdd();

        builder.Property(x => x.RagioneSociale).IsRequired().HasMaxLength(200);
        builder.Property(x => x.Nome).HasMaxLength(100);
        builder.Property(x => x.Cognome).HasMaxLength(100);
        builder.Property(x => x.PartitaIva).HasMaxLength(20);
        builder.Property(x => x.CodiceFiscale).HasMaxLength(20);
        builder.Property(x => x.Indirizzo).HasMaxLength(250);
        builder.Property(x => x.Cap).HasMaxLength(10);
        builder.Property(x => x.Comune).HasMaxLength(100);
        builder.Property(x => x.Provincia).HasMaxLength(5);
        // Unlike CodiceNazione in Azienda, Nazione is required and has no database default, so
        // every contact must carry its two-character code.
        builder.Property(x => x.Nazione).IsRequired().HasMaxLength(2);
        builder.Property(x => x.Telefono).HasMaxLength(50);
        builder.Property(x => x.Cellulare).HasMaxLength(50);
        builder.Property(x => x.Email).HasMaxLength(254);
        builder.Property(x => x.Pec).HasMaxLength(254);
        builder.Property(x => x.CodiceDestinatario).HasMaxLength(7);
        builder.Property(x => x.Note).HasMaxLength(2000);

        // Restrict makes the database refuse to delete the row behind AliquotaIvaPredefinita or
        // TipoPagamentoPredefinito while any contact still points to it. It neither cascades the
        // delete nor clears the key.
        builder.HasOne(x => x.AliquotaIvaPredefinita).WithMany(a => a.ContattiPredefiniti)
            .HasForeignKey(x => x.IdAliquotaIvaPredefinita).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(x => x.TipoPagamentoPredefinito).WithMany(t => t.ContattiPredefiniti)
            .HasForeignKey(x => x.IdTipoPagamentoPredefinito).OnDelete(DeleteBehavior.Restrict);
    }
}
