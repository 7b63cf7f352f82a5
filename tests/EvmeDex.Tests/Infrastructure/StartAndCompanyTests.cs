/*
 * Checks start-up and company features of the infrastructure against real SQLite files in
 * temporary folders. Initialisation migrates and seeds only once, the migrations yield the same
 * schema as the model, and an older database upgrades with its data carried over. Archives per
 * year are listed newest first and guarded against bad years. Company settings validate, trim, and
 * keep passwords out of plain text in storage; the final theory builds the DPAPI credential
 * protector itself rather than resolving one from the services.
 */
using EvmeDex.Application.Archives;
using EvmeDex.Application.Company;
using EvmeDex.Infrastructure;
using EvmeDex.Infrastructure.Company;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.Extensions.DependencyInjection;

namespace EvmeDex.Tests.Infrastructure;

public sealed class StartAndCompanyTests
{
    [Fact]
    public async Task Start_migrates_and_seeds_a_fresh_file_and_a_second_start_adds_nothing()
    {
        await using var services = await TestDatabase.CreateServicesAsync();
        // The services come back already initialised, so this is a second start and must add
        // nothing.
        await services.GetRequiredService<DatabaseInitializer>().InitializeAsync();

        await using var db = services.CreateContext();
        // No migration is left to apply, and no model change lacks a migration.
        Assert.Empty(await db.Database.GetPendingMigrationsAsync());
        Assert.False(db.Database.HasPendingModelChanges());
        // Exactly one archive exists, for the current year, alongside the seeded company, three
        // payment types and five VAT rates.
        Assert.Equal([DateTime.Today.Year], await db.Archivi.Select(x => x.Anno).ToListAsync());
        Assert.Equal("EvmeDex Demo S.r.l.", (await db.Azienda.SingleAsync()).RagioneSociale);
        Assert.Equal(3, await db.TipiPagamento.CountAsync());
        Assert.Equal(5, await db.AliquoteIva.CountAsync());
    }

    [Fact]
    public async Task Migrated_schema_equals_the_one_the_configurations_describe()
    {
        await using var migrated = await TestDatabase.CreateServicesAsync();
        // This provider has only the infrastructure and its own database file, which EnsureCreated
        // builds from the model rather than from migrations.
        await using var created = new ServiceCollection().AddEvmeDexInfrastructure()
            .AddSingleton(new DatabaseSettings(Path.Combine(Directory.CreateTempSubdirectory("evmedex-").FullName, "created.db"))).BuildServiceProvider();
        await using (var db = created.CreateContext()) await db.Database.EnsureCreatedAsync();

        // Both schemas are sorted lists of lines, so any column, index or key difference fails the
        // test.
        Assert.Equal(await SchemaAsync(created), await SchemaAsync(migrated));
    }

    [Fact]
    public async Task An_older_database_keeps_its_payments_and_gives_its_invoices_the_default_payment_type()
    {
        await using var services = new ServiceCollection().AddEvmeDexInfrastructure()
            .AddSingleton(new DatabaseSettings(Path.Combine(Directory.CreateTempSubdirectory("evmedex-").FullName, "old.db"))).BuildServiceProvider();
        await using var db = services.CreateContext();
        var migrator = db.GetService<IMigrator>();
        // Stops at the named migration, leaving the database in an older shape where a payment
        // belongs directly to an instalment.
        await migrator.MigrateAsync("20260721211528_ProtectCompanyCredentials");
        // Inserting "Primo" first makes Rossi contact 2. The later IdContatto 2 then cannot be
        // confused with the id 1 that the archive, invoice and instalment share.
        await db.Database.ExecuteSqlRawAsync("INSERT INTO TbArchivi (Anno) VALUES (2026); INSERT INTO TbContatti (Attivo, Nazione, RagioneSociale) VALUES (1, 'IT', 'Primo'), (1, 'IT', 'Rossi'); "
            + "INSERT INTO TbFatture (IdArchivio, IdContatto, Data, Numero, Stato, TotaleDocumento, TotaleImponibile, TotaleIva) VALUES (1, 2, '2026-01-10', 1, 1, 12200, 10000, 2200); "
            + "INSERT INTO TbScadenze (IdContatto, IdFattura, DataScadenza, Importo) VALUES (2, 1, '2026-02-10', 12200); INSERT INTO TbPagamenti (IdScadenza, Data, Importo) VALUES (1, '2026-02-01', 5000);");

        // Applies the remaining migrations to the populated file.
        await migrator.MigrateAsync();

        var payment = await db.Pagamenti.Include(x => x.Allocazioni).SingleAsync();
        // The payment gains its instalment's customer and a single allocation of its whole amount
        // to instalment 1.
        Assert.Equal((2, 1, payment.Importo), (payment.IdContatto, payment.Allocazioni.Single().IdScadenza, payment.Allocazioni.Single().Importo));
        // The invoice, inserted without a payment type, now has BON30.
        Assert.Equal("BON30", (await db.Fatture.Include(x => x.TipoPagamento).SingleAsync()).TipoPagamento.Codice);
        // All three seeded types exist after the upgrade.
        Assert.Equal(["BON30", "BON3060", "CONT"], await db.TipiPagamento.OrderBy(x => x.Codice).Select(x => x.Codice).ToListAsync());
    }

    /// <summary>Tables with their columns (name, type, not null, key), indexes and foreign keys; defaults left out.</summary>
    private static async Task<List<string>> SchemaAsync(IServiceProvider services)
    {
        await using var db = services.CreateContext();
        // Each result row is one text line. Columns are listed with table, name, type, not-null
        // flag and key position. Only indexes made by CREATE INDEX (origin 'c') are listed, so the
        // automatic indexes behind keys and unique constraints are left out. Foreign keys are
        // listed with column, target and delete rule. The doubled backslashes reach SQL as escaped
        // underscores under ESCAPE, so the two underscores match literally and tables starting
        // with them are skipped along with SQLite's own tables.
        var sql = "SELECT m.name || ' ' || p.name || ' ' || p.type || ' ' || p.\"notnull\" || ' ' || p.pk AS Value FROM sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table' AND m.name NOT LIKE '\\_\\_%' ESCAPE '\\' AND m.name NOT LIKE 'sqlite%' "
            + "UNION ALL SELECT m.name || ' index ' || i.name || ' ' || i.\"unique\" FROM sqlite_master m, pragma_index_list(m.name) i WHERE m.type = 'table' AND i.origin = 'c' "
            + "UNION ALL SELECT m.name || ' fk ' || f.\"from\" || ' ' || f.\"table\" || ' ' || f.\"to\" || ' ' || f.on_delete FROM sqlite_master m, pragma_foreign_key_list(m.name) f WHERE m.type = 'table'";
        // Sorting removes any dependence on the order in which SQLite returns rows.
        return (await db.Database.SqlQueryRaw<string>(sql).ToListAsync()).Order().ToList();
    }

    [Fact]
    public async Task Archives_list_newest_first_create_a_year_and_refuse_a_duplicate_or_a_year_before_2000()
    {
        await using var services = await TestDatabase.CreateServicesAsync();
        var archives = services.GetRequiredService<IArchiveService>();
        var year = DateTime.Today.Year;

        // Creates next year on top of the seeded current year.
        var created = await archives.CreateAsync(year + 1);

        // The newest year comes first.
        Assert.Equal([year + 1, year], (await archives.GetAvailableAsync()).Select(x => x.Anno));
        Assert.True(created.IdArchivio > 0);
        // The current year already exists and 1999 is before 2000, so both are refused and neither
        // adds an archive.
        await Assert.ThrowsAsync<InvalidOperationException>(() => archives.CreateAsync(year));
        await Assert.ThrowsAsync<InvalidOperationException>(() => archives.CreateAsync(1999));
        Assert.Equal(2, (await archives.GetAvailableAsync()).Count);
    }

    [Fact]
    public async Task Company_settings_read_and_save_with_passwords_stored_protected_and_read_back_plain()
    {
        await using var services = await TestDatabase.CreateServicesAsync();
        var company = services.GetRequiredService<IAziendaSettingsService>();

        var settings = await company.GetAsync();
        Assert.Equal("EvmeDex Demo S.r.l.", settings.RagioneSociale);
        // The seeded demo password reads back as plain text.
        Assert.Equal("DemoEmail#2026", settings.EmailPassword);
        // Spaces around the name are trimmed on save.
        settings.RagioneSociale = "  Rossi S.p.A. ";
        settings.PECPassword = "Pec!nuova";
        var saved = await company.SaveAsync(settings);

        // Saving updates the same company row rather than adding a new one.
        Assert.Equal(settings.IdAzienda, saved.IdAzienda);
        var read = await company.GetAsync();
        // The new PEC password reads back plain, and the passwords left alone keep their values.
        Assert.Equal(("Rossi S.p.A.", "DemoEmail#2026", "Pec!nuova", "DemoShare#2026"), (read.RagioneSociale, read.EmailPassword, read.PECPassword, read.SharedDataPassword));
        await using var db = services.CreateContext();
        var stored = await db.Azienda.SingleAsync();
        // The stored columns differ from the plain text, so the protector ran before writing.
        Assert.NotEqual("Pec!nuova", stored.PECPassword);
        Assert.NotEqual("DemoEmail#2026", stored.EmailPassword);
    }

    [Fact]
    public async Task Company_settings_save_reports_every_validation_message_and_stores_nothing()
    {
        await using var services = await TestDatabase.CreateServicesAsync();
        var company = services.GetRequiredService<IAziendaSettingsService>();
        var settings = await company.GetAsync();
        // Sets four separate faults: a blank name, port 0, an empty PEC IMAP server and a negative
        // SEPA charge.
        settings.RagioneSociale = " ";
        settings.EmailSMTPPort = 0;
        settings.PECIMAPServer = "";
        settings.ImportoSpesaSepa = -1m;

        var error = await Assert.ThrowsAsync<AziendaValidationException>(() => company.SaveAsync(settings));

        // Each fault yields its own entry in the exception's list.
        Assert.Equal(4, error.Errors.Count);
        // The refused save left the stored name as it was.
        Assert.Equal("EvmeDex Demo S.r.l.", (await company.GetAsync()).RagioneSociale);
    }

    [Theory]
    [InlineData(null, null)]
    [InlineData("password in chiaro", "password in chiaro")]
    [InlineData("dpapi:v1:non è base64!", null)]
    public void Dpapi_protector_passes_null_reads_unprefixed_text_as_is_and_gives_null_for_a_damaged_value(string? stored, string? expected)
    {
        // Built directly rather than taken from the service provider.
        var protector = new DpapiCredentialProtector();

        // Text without the versioned prefix comes back unchanged. A prefixed value whose payload
        // isn't valid base64 gives null instead of throwing.
        Assert.Equal(expected, protector.Unprotect(stored));
        // Protect also passes null through as null.
        Assert.Null(protector.Protect(null));
    }
}
