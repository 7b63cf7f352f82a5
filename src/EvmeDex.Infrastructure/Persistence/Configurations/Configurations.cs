/*
 * Maps six entity types to their tables through EF Core's fluent API: table and key names,
 * required flags, string length limits, unique indexes and relationships. Decimal amounts are
 * stored in INTEGER columns through the scaled converters in SqliteDecimalConverters, picked per
 * property by precision (Scale2, Scale3, Scale4) and by nullability. References to archives,
 * contacts, payment types, VAT rates and source quotes use Restrict, so the referenced row can't
 * be deleted while rows point at it. Header-to-line links cascade instead. Preventivo and Ddt
 * share SnapshotConfiguration.Configure for their owned ClienteSnapshot.
 */
using EvmeDex.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace EvmeDex.Infrastructure.Persistence.Configurations;

internal sealed class TipoPagamentoConfiguration : IEntityTypeConfiguration<TipoPagamento>
{
    public void Configure(EntityTypeBuilder<TipoPagamento> builder)
    {
        builder.ToTable("TbTipiPagamento");

        builder.HasKey(x => x.IdTipoPagamento);

        builder.Property(x => x.Codice)
            .IsRequired()
            .HasMaxLength(20);

        builder.Property(x => x.Descrizione)
            .IsRequired()
            .HasMaxLength(150);

        builder.Property(x => x.CodicePagamentoFatturaElettronica)
            .HasMaxLength(10);

        builder.Property(x => x.Note)
            .HasMaxLength(1000);

        // A second TipoPagamento with an existing Codice is rejected by this index when saved, and
        // EF Core reports it as a DbUpdateException.
        builder.HasIndex(x => x.Codice)
            .IsUnique()
            .HasDatabaseName("UX_TbTipiPagamento_Codice");
    }
}

internal sealed class NumeratoreDocumentoConfiguration : IEntityTypeConfiguration<NumeratoreDocumento>
{
    public void Configure(EntityTypeBuilder<NumeratoreDocumento> builder)
    {
        builder.ToTable("TbNumeratoriDocumento");

        builder.HasKey(x => x.IdNumeratoreDocumento);

        builder.Property(x => x.Sezionale)
            .IsRequired()
            .HasMaxLength(10);

        // EF Core adds the original Versione to the WHERE clause of each UPDATE or DELETE. If
        // another writer changed the row, no rows match and SaveChanges throws
        // DbUpdateConcurrencyException. This only detects conflicts if Versione changes on every
        // update.
        builder.Property(x => x.Versione)
            .IsConcurrencyToken();

        // Allows one counter row per archive, document type and Sezionale, so two counters can't
        // hand out numbers for the same series.
        builder.HasIndex(x => new { x.IdArchivio, x.TipoDocumento, x.Sezionale })
            .IsUnique();

        // Deleting an Archivio that still has counters fails instead of removing them.
        builder.HasOne(x => x.Archivio)
            .WithMany(x => x.Numeratori)
            .HasForeignKey(x => x.IdArchivio)
            .OnDelete(DeleteBehavior.Restrict);
    }
}

internal sealed class AliquotaIvaConfiguration : IEntityTypeConfiguration<AliquotaIva>
{
    public void Configure(EntityTypeBuilder<AliquotaIva> builder)
    {
        builder.ToTable("TbAliquoteIva");

        builder.HasKey(x => x.IdAliquotaIva);

        builder.Property(x => x.Codice)
            .IsRequired()
            .HasMaxLength(20);

        builder.Property(x => x.Descrizione)
            .IsRequired()
            .HasMaxLength(150);

        // The INTEGER column type must match what the Scale3 converter produces. Every percentage
        // in this mapping uses Scale3.
        builder.Property(x => x.Percentuale)
            .HasConversion(SqliteDecimalConverters.Scale3)
            .HasColumnType("INTEGER");

        builder.Property(x => x.Natura)
            .HasMaxLength(10);

        // Holds a single character.
        builder.Property(x => x.Esigibilita)
            .IsRequired()
            .HasMaxLength(1);

        builder.Property(x => x.Note)
            .HasMaxLength(1000);

        builder.HasIndex(x => x.Codice)
            .IsUnique()
            .HasDatabaseName("UX_TbAliquoteIva_Codice");
    }
}

internal sealed class PreventivoConfiguration : IEntityTypeConfiguration<Preventivo>
{
    public void Configure(EntityTypeBuilder<Preventivo> builder)
    {
        builder.ToTable("TbPreventivi");

        builder.HasKey(x => x.IdPreventivo);

        builder.Property(x => x.Sezionale)
            .IsRequired()
            .HasMaxLength(10);

        builder.Property(x => x.Oggetto)
            .HasMaxLength(500);

        builder.Property(x => x.Note)
            .HasMaxLength(2000);

        builder.Property(x => x.CondizioniCommerciali)
            .HasMaxLength(4000);

        // Maps the seven money fields by name so they share one converter setup. nameof keeps the
        // strings in step with renamed properties, and the generic decimal argument must match
        // each property's type.
        foreach (var propertyName in new[]
                 {
                     nameof(Preventivo.TotaleLordo),
                     nameof(Preventivo.TotaleSconti),
                     nameof(Preventivo.TotaleImponibile),
                     nameof(Preventivo.TotaleIva),
                     nameof(Preventivo.TotaleDocumento),
                     nameof(Preventivo.Spese),
                     nameof(Preventivo.Arrotondamento)
                 })
        {
            builder.Property<decimal>(propertyName)
                .HasConversion(SqliteDecimalConverters.Scale2)
                .HasColumnType("INTEGER");
        }

        // The global discount is a percentage, so it uses Scale3 like the other rates rather than
        // the Scale2 used for totals.
        builder.Property(x => x.ScontoGlobalePercentuale)
            .HasConversion(SqliteDecimalConverters.Scale3)
            .HasColumnType("INTEGER");

        // Numbers are unique only within an archive and Sezionale. For example, Sezionale "A"
        // number 1 and Sezionale "B" number 1 can coexist in one archive.
        builder.HasIndex(x => new { x.IdArchivio, x.Sezionale, x.Numero })
            .IsUnique();

        builder.HasOne(x => x.Archivio)
            .WithMany(x => x.Preventivi)
            .HasForeignKey(x => x.IdArchivio)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.Contatto)
            .WithMany(x => x.Preventivi)
            .HasForeignKey(x => x.IdContatto)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.TipoPagamento)
            .WithMany(x => x.Preventivi)
            .HasForeignKey(x => x.IdTipoPagamento)
            .OnDelete(DeleteBehavior.Restrict);

        // Snapshot columns are stored in TbPreventivi itself.
        builder.OwnsOne(x => x.ClienteSnapshot, SnapshotConfiguration.Configure<Preventivo>);
        // Marks the snapshot as required, so a loaded Preventivo gets a snapshot instance even
        // when all of the snapshot's columns are null.
        builder.Navigation(x => x.ClienteSnapshot).IsRequired();
    }
}

internal sealed class RigaPreventivoConfiguration : IEntityTypeConfiguration<RigaPreventivo>
{
    public void Configure(EntityTypeBuilder<RigaPreventivo> builder)
    {
        builder.ToTable("TbPreventiviRighe");

        builder.HasKey(x => x.IdRigaPreventivo);

        builder.Property(x => x.Descrizione)
            .IsRequired()
            .HasMaxLength(2000);

        builder.Property(x => x.UnitaMisura)
            .HasMaxLength(10);

        builder.Property(x => x.NaturaIva)
            .HasMaxLength(10);

        // Quantities and unit prices use Scale4, which is finer than the Scale2 line totals
        // derived from them.
        builder.Property(x => x.Quantita)
            .HasConversion(SqliteDecimalConverters.Scale4)
            .HasColumnType("INTEGER");

        builder.Property(x => x.PrezzoUnitario)
            .HasConversion(SqliteDecimalConverters.Scale4)
            .HasColumnType("INTEGER");

        builder.Property(x => x.ScontoPercentuale)
            .HasConversion(SqliteDecimalConverters.Scale3)
            .HasColumnType("INTEGER");

        // AliquotaIva is the rate value copied onto the line, separate from the
        // AliquotaIvaAnagrafica navigation mapped below.
        builder.Property(x => x.AliquotaIva)
            .HasConversion(SqliteDecimalConverters.Scale3)
            .HasColumnType("INTEGER");

        builder.Property(x => x.Imponibile)
            .HasConversion(SqliteDecimalConverters.Scale2)
            .HasColumnType("INTEGER");

        builder.Property(x => x.Imposta)
            .HasConversion(SqliteDecimalConverters.Scale2)
            .HasColumnType("INTEGER");

        builder.Property(x => x.Totale)
            .HasConversion(SqliteDecimalConverters.Scale2)
            .HasColumnType("INTEGER");

        // Each line position is unique within its quote. Reordering lines must not pass through a
        // state where two lines share an Ordine.
        builder.HasIndex(x => new { x.IdPreventivo, x.Ordine })
            .IsUnique();

        // Deleting a Preventivo deletes its lines with it.
        builder.HasOne(x => x.Preventivo)
            .WithMany(x => x.Righe)
            .HasForeignKey(x => x.IdPreventivo)
            .OnDelete(DeleteBehavior.Cascade);

        builder.HasOne(x => x.AliquotaIvaAnagrafica)
            .WithMany(x => x.RighePreventivo)
            .HasForeignKey(x => x.IdAliquotaIva)
            .OnDelete(DeleteBehavior.Restrict);
    }
}

internal sealed class DdtConfiguration : IEntityTypeConfiguration<Ddt>
{
    public void Configure(EntityTypeBuilder<Ddt> builder)
    {
        builder.ToTable("TbDdt");

        // The primary key constraint names are set explicitly here, unlike the other entities,
        // which keep EF Core's default names.
        builder.HasKey(x => x.IdDdt)
            .HasName("PK_TbDdt");

        // The key value is assigned by the database on insert, so new rows are added with the
        // default key.
        builder.Property(x => x.IdDdt)
            .ValueGeneratedOnAdd();

        // Stato is stored as its integer value, so renumbering its members would change the
        // meaning of existing rows.
        builder.Property(x => x.Stato)
            .HasConversion<int>()
            .IsRequired();

        builder.Property(x => x.Causale)
            .HasMaxLength(200);

        builder.Property(x => x.Destinazione)
            .HasMaxLength(500);

        builder.Property(x => x.Note)
            .HasMaxLength(2000);

        builder.Property(x => x.Sezionale)
            .IsRequired()
            .HasMaxLength(10);

        // The nullable converter keeps a missing weight as NULL rather than turning it into a
        // number.
        builder.Property(x => x.Peso)
            .HasConversion(SqliteDecimalConverters.NullableScale3)
            .HasColumnType("INTEGER");

        // Same per-archive, per-Sezionale numbering rule as TbPreventivi, with an explicit index
        // name.
        builder.HasIndex(x => new { x.IdArchivio, x.Sezionale, x.Numero })
            .IsUnique()
            .HasDatabaseName("UX_TbDdt_ArchivioNumero");

        builder.HasOne(x => x.Archivio)
            .WithMany(x => x.Ddt)
            .HasForeignKey(x => x.IdArchivio)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.Contatto)
            .WithMany(x => x.Ddt)
            .HasForeignKey(x => x.IdContatto)
            .OnDelete(DeleteBehavior.Restrict);

        // A Preventivo that has produced Ddt documents can't be deleted while they reference it.
        builder.HasOne(x => x.PreventivoOrigine)
            .WithMany(x => x.DdtGenerati)
            .HasForeignKey(x => x.IdPreventivoOrigine)
            .OnDelete(DeleteBehavior.Restrict);

        builder.OwnsOne(x => x.ClienteSnapshot, SnapshotConfiguration.Configure<Ddt>);
        builder.Navigation(x => x.ClienteSnapshot).IsRequired();
    }
}

internal sealed class RigaDdtConfiguration : IEntityTypeConfiguration<RigaDdt>
{
    public void Configure(EntityTypeBuilder<RigaDdt> builder)
    {
        builder.ToTable("TbDdtRighe");

        builder.HasKey(x => x.IdRigaDdt)
            .HasName("PK_TbDdtRighe");

        builder.Property(x => x.IdRigaDdt)
            .ValueGeneratedOnAdd();

        builder.Property(x => x.Descrizione)
            .IsRequired()
            .HasMaxLength(2000);

        builder.Property(x => x.Quantita)
            .HasConversion(SqliteDecimalConverters.Scale4)
            .HasColumnType("INTEGER");

        builder.Property(x => x.UnitaMisura)
            .HasMaxLength(10);

        // Price, rate, discount and total are optional on Ddt lines, so all four use the nullable
        // converters. They keep the same scales as their counterparts on quote lines.
        builder.Property(x => x.PrezzoUnitario)
            .HasConversion(SqliteDecimalConverters.NullableScale4)
            .HasColumnType("INTEGER");

        builder.Property(x => x.AliquotaIva)
            .HasConversion(SqliteDecimalConverters.NullableScale3)
            .HasColumnType("INTEGER");

        builder.Property(x => x.ScontoPercentuale)
            .HasConversion(SqliteDecimalConverters.NullableScale3)
            .HasColumnType("INTEGER");

        builder.Property(x => x.TotaleIndicativo)
            .HasConversion(SqliteDecimalConverters.NullableScale2)
            .HasColumnType("INTEGER");

        // Each line position is unique within its Ddt.
        builder.HasIndex(x => new { x.IdDdt, x.Ordine })
            .IsUnique()
            .HasDatabaseName("UX_TbDdtRighe_DdtOrdine");

        // Deleting a Ddt deletes its lines.
        builder.HasOne(x => x.Ddt)
            .WithMany(x => x.Righe)
            .HasForeignKey(x => x.IdDdt)
            .OnDelete(DeleteBehavior.Cascade);

        // There is no inverse collection on RigaPreventivo. Because of Restrict, the cascade from
        // a Preventivo to its lines is blocked while a Ddt line still points at one of those
        // lines.
        builder.HasOne(x => x.RigaPreventivoOrigine)
            .WithMany()
            .HasForeignKey(x => x.IdRigaPreventivoOrigine)
            .OnDelete(DeleteBehavior.Restrict);

        // A VAT rate record used by Ddt lines can't be deleted while those lines reference it.
        builder.HasOne(x => x.AliquotaIvaAnagrafica)
            .WithMany(x => x.RigheDdt)
            .HasForeignKey(x => x.IdAliquotaIva)
            .OnDelete(DeleteBehavior.Restrict);
    }
}
