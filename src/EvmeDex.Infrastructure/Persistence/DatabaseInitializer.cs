using EvmeDex.Application.Company;
using EvmeDex.Domain.Entities;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace EvmeDex.Infrastructure.Persistence;

/// <summary>
/// Esegue una volta sola, prima del Host, l’inizializzazione del database.
/// Vive fuori da IHostedService: le migration devono completarsi prima che UI, API e backup accedano al DB.
/// </summary>
public sealed class DatabaseInitializer(
    DatabaseSettings settings,
    IDbContextFactory<EvmeDexDbContext> contextFactory,
    ICredentialProtector credentialProtector)
{
    /// <summary>
    /// Fails with InvalidOperationException when the configured path has no folder part or the
    /// folder cannot be created. Seeding is guarded by existence checks, so running again against
    /// an already populated database adds nothing.
    /// </summary>
    public async Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        // For a bare file name such as "EvmeDexDB.db" this returns an empty string, and for a root
        // path it returns null; both are rejected below.
        var directory = Path.GetDirectoryName(settings.DatabasePath);
        if (string.IsNullOrWhiteSpace(directory))
            throw new InvalidOperationException("Il percorso del database non contiene una cartella valida.");

        // This does nothing if the folder already exists. Only permission and I/O errors are
        // rewrapped with the folder name; other exceptions propagate unchanged.
        try { Directory.CreateDirectory(directory); }
        catch (Exception ex) when (ex is UnauthorizedAccessException or IOException)
        {
            throw new InvalidOperationException($"Impossibile preparare la cartella del database '{directory}'. Verificare i permessi di scrittura.", ex);
        }

        await using var context = await contextFactory.CreateDbContextAsync(cancellationToken);

        try
        {
            // Removes any row left in the EF Core migrations lock table, so a lock from an
            // interrupted earlier run does not stall MigrateAsync.
            await context.Database.ExecuteSqlRawAsync("DELETE FROM \"__EFMigrationsLock\";", cancellationToken);
        }
        catch (SqliteException ex) when (ex.SqliteErrorCode == 1)
        {
            // Primo avvio: la tabella di lock non esiste ancora.
        }

        // Le migration mantengono lo schema aggiornato anche per il database demo.
        await context.Database.MigrateAsync(cancellationToken);

        // WAL mode is stored in the database file and persists for later connections, so it must
        // run after migrations have created the file.
        await context.Database.ExecuteSqlRawAsync("PRAGMA journal_mode=WAL;", cancellationToken);
        // synchronous and busy_timeout apply to the connection that executes them; 5000 makes a
        // locked database wait up to 5000 ms before failing.
        await context.Database.ExecuteSqlRawAsync("PRAGMA synchronous=FULL;", cancellationToken);
        await context.Database.ExecuteSqlRawAsync("PRAGMA busy_timeout=5000;", cancellationToken);

        // Uses the local date, so the first start in a new year adds that year's Archivio row and
        // leaves earlier years untouched.
        var currentYear = DateTime.Today.Year;
        if (!await context.Archivi.AnyAsync(x => x.Anno == currentYear, cancellationToken))
            context.Archivi.Add(new Archivio { Anno = currentYear });

        // Each seed check is independent. Emptying one table and restarting reseeds only that
        // table.
        var hasCompany = await context.Azienda.AnyAsync(cancellationToken);
        if (!hasCompany)
            context.Azienda.Add(CreateDemoCompany());

        var hasPaymentTypes = await context.TipiPagamento.AnyAsync(cancellationToken);
        if (!hasPaymentTypes)
        {
            // Only BON30 is marked as the default. BON3060 has 2 instalments at 30 days plus a
            // 30-day period, which gives due dates at 30 and 60 days.
            context.TipiPagamento.AddRange(
                new TipoPagamento { Codice = "CONT", Descrizione = "Contanti", NumeroRate = 1, Attivo = true },
                new TipoPagamento { Codice = "BON30", Descrizione = "Bonifico 30 giorni", NumeroRate = 1, GiorniPrimaScadenza = 30, Attivo = true, Predefinito = true, CodicePagamentoFatturaElettronica = "MP05" },
                new TipoPagamento { Codice = "BON3060", Descrizione = "Bonifico 30/60 giorni", NumeroRate = 2, GiorniPrimaScadenza = 30, PeriodicitaRateGiorni = 30, Attivo = true, CodicePagamentoFatturaElettronica = "MP05" }
            );
        }

        var hasVatRates = await context.AliquoteIva.AnyAsync(cancellationToken);
        if (!hasVatRates)
        {
            // IVA22 is the default rate. N2.2 is the only entry with 0% and a Natura code.
            context.AliquoteIva.AddRange(
                new AliquotaIva { Codice = "IVA22", Descrizione = "IVA ordinaria 22%", Percentuale = 22m, Esigibilita = "I", Attiva = true, Predefinita = true },
                new AliquotaIva { Codice = "IVA10", Descrizione = "IVA ridotta 10%", Percentuale = 10m, Esigibilita = "I", Attiva = true },
                new AliquotaIva { Codice = "IVA5", Descrizione = "IVA ridotta 5%", Percentuale = 5m, Esigibilita = "I", Attiva = true },
                new AliquotaIva { Codice = "IVA4", Descrizione = "IVA minima 4%", Percentuale = 4m, Esigibilita = "I", Attiva = true },
                new AliquotaIva { Codice = "N2.2", Descrizione = "Non soggette - altri casi", Percentuale = 0m, Natura = "N2.2", Esigibilita = "I", Attiva = true });
        }

        // Nothing added above reaches the database until this call. If the call fails, none of the
        // seed rows are stored.
        await context.SaveChangesAsync(cancellationToken);
    }

    /// <summary>
    /// Dati dimostrativi per il database demo iniziale.
    /// Sostituire con l’anagrafica reale dell’azienda prima dell’uso operativo.
    /// </summary>
    private Azienda CreateDemoCompany() => new()
    {
        RagioneSociale = "EvmeDex Demo S.r.l.",
        PartitaIVA = "01234567890",
        CodiceFiscale = "01234567890",
        Indirizzo = "Via Roma 1",
        CAP = "20100",
        Comune = "Milano",
        Provincia = "MI",
        Nazione = "Italia",
        CodiceNazione = "IT",
        Telefono = "02 1234567",
        Cellulare = "333 1234567",
        EmailAddress = "amministrazione@example.com",
        EmailConsulente = "consulente@example.com",
        EmailSMTPServer = "smtps.aruba.it",
        EmailSMTPPort = 465,
        EmailIMAPServer = "imaps.aruba.it",
        EmailIMAPPort = 993,
        EmailSMTPSSL = true,
        EmailUserName = "amministrazione@example.com",
        EmailPassword = credentialProtector.Protect("DemoEmail#2026"),
        PECAddress = "melleliaightdemo@pec.example.com",
        PECSMTPServer = "smtps.pec.aruba.it",
        PECSMTPPort = 465,
        PECIMAPServer = "imaps.pec.aruba.it",
        PECIMAPPort = 993,
        PECSMTPSSL = true,
        PECUserName = "melleliaightdemo@pec.example.com",
        PECPassword = credentialProtector.Protect("DemoPec#2026"),
        SitoWeb = "https://www.example.com",
        SharedDataPath = @"C:\EvmeDex\Data",
        SharedDataUser = "demo",
        SharedDataPassword = credentialProtector.Protect("DemoShare#2026"),
        CreditorIdentifier = "IT00ZZZ00000000000",
        CodiceSDI = "0000000",
        RegimeFiscale = "RF01",
        IBAN = "IT60X0542811101000000123456",
        REA = "MI-1234567",
        CapitaleSociale = 10000m,
        Note = "DATI DIMOSTRATIVI: sostituire con i dati reali dell’azienda.",
        DataCreazione = DateTime.Now,
        ImportoSpesaSepa = 0m
    };
}
