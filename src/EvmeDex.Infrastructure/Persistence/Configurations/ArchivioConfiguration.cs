/*
 * Maps the Archivio entity to the TbArchivi table, whose key the store generates on insert.
 */
using EvmeDex.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace EvmeDex.Infrastructure.Persistence.Configurations;

internal sealed class ArchivioConfiguration : IEntityTypeConfiguration<Archivio>
{
    public void Configure(EntityTypeBuilder<Archivio> builder)
    {
        builder.ToTable("TbArchivi");
        builder.HasKey(x => x.IdArchivio).HasName("PK_TbArchivi");
        builder.Property(x => x.IdArchivio).ValueGeneratedOnAdd();
        builder.Property(x => x.Anno).IsRequired();
        // The unique index allows only one archive per year, so saving a second row with an
        // existing Anno is refused by the database.
        builder.HasIndex(x => x.Anno).IsUnique().HasDatabaseName("UX_TbArchivi_Anno");
    }
}
