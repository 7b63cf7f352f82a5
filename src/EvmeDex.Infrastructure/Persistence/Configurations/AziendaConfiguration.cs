/*
 * Maps the Azienda entity to the TbAzienda table, fixing column lengths, required flags and
 * database defaults for company identity, address, mail and certified-mail settings, shared-folder
 * credentials and banking fields. Its two monetary amounts go through SqliteDecimalConverters, so
 * they are stored as whole cents in INTEGER columns rather than as decimals.
 */
using EvmeDex.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace EvmeDex.Infrastructure.Persistence.Configurations;

internal sealed class AziendaConfiguration : IEntityTypeConfiguration<Azienda>
{
    public void Configure(EntityTypeBuilder<Azienda> builder)
    {
        builder.ToTable("TbAzienda");
        builder.HasKey(x => x.IdAzienda).HasName("PK_TbAzienda");
        builder.Property(x => x.IdAzienda).ValueGeneratedOnAdd();

        // RagioneSociale is the only required identity text; the tax code and address columns
        // below are optional, with length caps only.
        builder.Property(x => x.RagioneSociale).IsRequired().HasMaxLength(200);
        builder.Property(x => x.PartitaIVA).HasMaxLength(20);
        builder.Property(x => x.CodiceFiscale).HasMaxLength(20);

        builder.Property(x => x.Indirizzo).HasMaxLength(200);
        builder.Property(x => x.CAP).HasMaxLength(10);
        builder.Property(x => x.Comune).HasMaxLength(100);
        builder.Property(x => x.Provincia).HasMaxLength(10);
        builder.Property(x => x.Nazione).HasMaxLength(100);
        // A required two-character code; when an insert supplies no value, the database fills in
        // "IT".
        builder.Property(x => x.CodiceNazione).IsRequired().HasMaxLength(2).HasDefaultValue("IT");

        builder.Property(x => x.Telefono).HasMaxLength(50);
        builder.Property(x => x.Cellulare).HasMaxLength(50);

        builder.Property(x => x.EmailAddress).HasMaxLength(200);
        builder.Property(x => x.EmailConsulente).HasMaxLength(50);
        // Mail and certified-mail server settings are required and carry database defaults: port
        // 465 for SMTP, port 993 for IMAP, and SSL turned on.
        builder.Property(x => x.EmailSMTPServer).IsRequired().HasMaxLength(50).HasDefaultValue("smtps.aruba.it");
        builder.Property(x => x.EmailSMTPPort).IsRequired().HasDefaultValue(465);
        builder.Property(x => x.EmailIMAPServer).IsRequired().HasMaxLength(50).HasDefaultValue("imaps.aruba.it");
        builder.Property(x => x.EmailIMAPPort).IsRequired().HasDefaultValue(993);
        builder.Property(x => x.EmailSMTPSSL).IsRequired().HasDefaultValue(true);
        builder.Property(x => x.EmailUserName).HasMaxLength(200);
        builder.Property(x => x.EmailPassword).HasMaxLength(1000);

        builder.Property(x => x.PECAddress).HasMaxLength(200);
        builder.Property(x => x.PECSMTPServer).IsRequired().HasMaxLength(50).HasDefaultValue("smtps.pec.aruba.it");
        builder.Property(x => x.PECSMTPPort).IsRequired().HasDefaultValue(465);
        builder.Property(x => x.PECIMAPServer).IsRequired().HasMaxLength(50).HasDefaultValue("imaps.pec.aruba.it");
        builder.Property(x => x.PECIMAPPort).IsRequired().HasDefaultValue(993);
        builder.Property(x => x.PECSMTPSSL).IsRequired().HasDefaultValue(true);
        builder.Property(x => x.PECUserName).HasMaxLength(200);
        builder.Property(x => x.PECPassword).HasMaxLength(1000);

        builder.Property(x => x.SitoWeb).HasMaxLength(200);

        builder.Property(x => x.SharedDataPath).HasMaxLength(500);
        builder.Property(x => x.SharedDataUser).HasMaxLength(50);
        builder.Property(x => x.SharedDataPassword).HasMaxLength(1000);

        // The logo is kept as raw bytes in a BLOB column, with no size limit set here.
        builder.Property(x => x.Logo).HasColumnType("BLOB");
        builder.Property(x => x.CreditorIdentifier).HasMaxLength(50);
        builder.Property(x => x.CodiceSDI).HasMaxLength(20);
        builder.Property(x => x.RegimeFiscale).HasMaxLength(10);
        builder.Property(x => x.IBAN).HasMaxLength(34);
        builder.Property(x => x.REA).HasMaxLength(50);
        // Capital is stored as a nullable INTEGER of cents: 12345.675 is multiplied by 100 to give
        // 1234567.5, rounded away from zero to 1234568, and read back as 12345.68. A null stays
        // null.
        builder.Property(x => x.CapitaleSociale)
            .HasColumnType("INTEGER")
            .HasConversion(SqliteDecimalConverters.NullableScale2);
        builder.Property(x => x.Note).HasColumnType("TEXT");
        builder.Property(x => x.DataCreazione).IsRequired();
        // Stored as non-nullable cents in the same way. The database default of zero is given as a
        // long to match the INTEGER column.
        builder.Property(x => x.ImportoSpesaSepa)
            .HasColumnType("INTEGER")
            .HasConversion(SqliteDecimalConverters.Scale2)
            .IsRequired()
            .HasDefaultValue(0L);
    }
}
