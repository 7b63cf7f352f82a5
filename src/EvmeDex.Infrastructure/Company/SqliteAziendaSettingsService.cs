/*
 * Reads and writes a single company settings record through Entity Framework, converting between
 * the Azienda entity and AziendaSettingsDto. GetAsync and SaveAsync each open their own
 * short-lived context from the factory, so no tracked state is shared between calls. Both pick the
 * row with the lowest IdAzienda when no explicit id is given. The three password fields go through
 * the credential protector: Protect on the way into the entity and Unprotect on the way out. When
 * no row exists yet, reads return preset defaults instead of null.
 */
using EvmeDex.Application.Company;
using EvmeDex.Domain.Entities;
using EvmeDex.Infrastructure.Persistence;
using Microsoft.EntityFrameworkCore;

namespace EvmeDex.Infrastructure.Company;

public sealed class SqliteAziendaSettingsService : IAziendaSettingsService
{
    /// <summary>
    /// The factory supplies a fresh context per operation, which is why each method disposes its
    /// own with await using.
    /// </summary>
    private readonly IDbContextFactory<EvmeDexDbContext> _contextFactory;
    /// <summary>
    /// Used by Apply and ToDto on the email, PEC and shared-data passwords, so stored and returned
    /// values differ by this transformation.
    /// </summary>
    private readonly ICredentialProtector _credentialProtector;

    public SqliteAziendaSettingsService(
        IDbContextFactory<EvmeDexDbContext> contextFactory,
        ICredentialProtector credentialProtector)
    {
        _contextFactory = contextFactory;
        _credentialProtector = credentialProtector;
    }

    /// <summary>
    /// AsNoTracking fits here because the loaded entity is only mapped to a dto and never saved.
    /// With several rows, ordering by IdAzienda makes the lowest id win every time. An empty table
    /// yields CreateDefaults.
    /// </summary>
    public async Task<AziendaSettingsDto> GetAsync(CancellationToken cancellationToken = default)
    {
        await using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

        var azienda = await context.Azienda
            .AsNoTracking()
            .OrderBy(x => x.IdAzienda)
            .FirstOrDefaultAsync(cancellationToken);

        return azienda is null ? CreateDefaults() : ToDto(azienda);
    }

    /// <summary>
    /// Validation runs before any context is opened. A positive IdAzienda is looked up by key. Zero
    /// or a negative id falls back to the lowest-id row, so saving a default dto (id 0) updates the
    /// existing row if there is one.
    /// </summary>
    public async Task<AziendaSettingsDto> SaveAsync(AziendaSettingsDto settings, CancellationToken cancellationToken = default)
    {
        AziendaSettingsValidator.Validate(settings);

        await using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        var azienda = settings.IdAzienda > 0
            ? await context.Azienda.FindAsync([settings.IdAzienda], cancellationToken)
            : await context.Azienda.OrderBy(x => x.IdAzienda).FirstOrDefaultAsync(cancellationToken);
        var now = DateTime.Now;

        // This is reached when the table is empty or a positive id matched nothing. Apply never
        // copies IdAzienda, so the requested id is not carried onto the new row.
        if (azienda is null)
        {
            // DataCreazione is set only here. On insert it equals DataModifica because both use
            // the same local-time now.
            azienda = new Azienda { DataCreazione = now };
            context.Azienda.Add(azienda);
        }

        Apply(settings, azienda);
        azienda.DataModifica = now;

        // ToDto runs after the save so the returned dto carries the row's persisted key and the
        // re-read passwords.
        await context.SaveChangesAsync(cancellationToken);
        return ToDto(azienda);
    }

    /// <summary>
    /// Copies every editable field onto the tracked entity. IdAzienda, DataCreazione and
    /// DataModifica are left to SaveAsync. RagioneSociale is the only field trimmed, so "  Rossi
    /// srl " is stored as "Rossi srl".
    /// </summary>
    private void Apply(AziendaSettingsDto source, Azienda target)
    {
        target.RagioneSociale = source.RagioneSociale.Trim();
        target.PartitaIVA = source.PartitaIVA;
        target.CodiceFiscale = source.CodiceFiscale;
        target.Indirizzo = source.Indirizzo;
        target.CAP = source.CAP;
        target.Comune = source.Comune;
        target.Provincia = source.Provincia;
        target.Nazione = source.Nazione;
        target.CodiceNazione = source.CodiceNazione;
        target.Telefono = source.Telefono;
        target.Cellulare = source.Cellulare;
        target.EmailAddress = source.EmailAddress;
        target.EmailConsulente = source.EmailConsulente;
        target.EmailSMTPServer = source.EmailSMTPServer;
        target.EmailSMTPPort = source.EmailSMTPPort;
        target.EmailIMAPServer = source.EmailIMAPServer;
        target.EmailIMAPPort = source.EmailIMAPPort;
        target.EmailSMTPSSL = source.EmailSMTPSSL;
        target.EmailUserName = source.EmailUserName;
        target.EmailPassword = _credentialProtector.Protect(source.EmailPassword);
        target.PECAddress = source.PECAddress;
        target.PECSMTPServer = source.PECSMTPServer;
        target.PECSMTPPort = source.PECSMTPPort;
        target.PECIMAPServer = source.PECIMAPServer;
        target.PECIMAPPort = source.PECIMAPPort;
        target.PECSMTPSSL = source.PECSMTPSSL;
        target.PECUserName = source.PECUserName;
        target.PECPassword = _credentialProtector.Protect(source.PECPassword);
        target.SitoWeb = source.SitoWeb;
        target.SharedDataPath = source.SharedDataPath;
        target.SharedDataUser = source.SharedDataUser;
        target.SharedDataPassword = _credentialProtector.Protect(source.SharedDataPassword);
        target.CreditorIdentifier = source.CreditorIdentifier;
        target.CodiceSDI = source.CodiceSDI;
        target.RegimeFiscale = source.RegimeFiscale;
        target.IBAN = source.IBAN;
        // ToArray builds a separate array, so later changes to the dto's logo buffer do not reach
        // the entity. A null logo stays null.
        target.Logo = source.Logo?.ToArray();
        target.REA = source.REA;
        target.CapitaleSociale = source.CapitaleSociale;
        target.Note = source.Note;
        target.ImportoSpesaSepa = source.ImportoSpesaSepa;
        target.IdArticoloSpesaSepa = source.IdArticoloSpesaSepa;
    }

    /// <summary>
    /// This is the reverse of Apply, and it also exposes the id and both timestamps. Passwords pass
    /// through Unprotect, so callers receive them in the form originally given to Protect.
    /// </summary>
    private AziendaSettingsDto ToDto(Azienda source)
        => new()
        {
            IdAzienda = source.IdAzienda,
            RagioneSociale = source.RagioneSociale,
            PartitaIVA = source.PartitaIVA,
            CodiceFiscale = source.CodiceFiscale,
            Indirizzo = source.Indirizzo,
            CAP = source.CAP,
            Comune = source.Comune,
            Provincia = source.Provincia,
            Nazione = source.Nazione,
            CodiceNazione = source.CodiceNazione,
            Telefono = source.Telefono,
            Cellulare = source.Cellulare,
            EmailAddress = source.EmailAddress,
            EmailConsulente = source.EmailConsulente,
            EmailSMTPServer = source.EmailSMTPServer,
            EmailSMTPPort = source.EmailSMTPPort,
            EmailIMAPServer = source.EmailIMAPServer,
            EmailIMAPPort = source.EmailIMAPPort,
            EmailSMTPSSL = source.EmailSMTPSSL,
            EmailUserName = source.EmailUserName,
            EmailPassword = _credentialProtector.Unprotect(source.EmailPassword),
            PECAddress = source.PECAddress,
            PECSMTPServer = source.PECSMTPServer,
            PECSMTPPort = source.PECSMTPPort,
            PECIMAPServer = source.PECIMAPServer,
            PECIMAPPort = source.PECIMAPPort,
            PECSMTPSSL = source.PECSMTPSSL,
            PECUserName = source.PECUserName,
            PECPassword = _credentialProtector.Unprotect(source.PECPassword),
            SitoWeb = source.SitoWeb,
            SharedDataPath = source.SharedDataPath,
            SharedDataUser = source.SharedDataUser,
            SharedDataPassword = _credentialProtector.Unprotect(source.SharedDataPassword),
            CreditorIdentifier = source.CreditorIdentifier,
            CodiceSDI = source.CodiceSDI,
            RegimeFiscale = source.RegimeFiscale,
            IBAN = source.IBAN,
            Logo = source.Logo?.ToArray(),
            REA = source.REA,
            CapitaleSociale = source.CapitaleSociale,
            Note = source.Note,
            DataCreazione = source.DataCreazione,
            DataModifica = source.DataModifica,
            ImportoSpesaSepa = source.ImportoSpesaSepa,
            IdArticoloSpesaSepa = source.IdArticoloSpesaSepa
        };

    /// <summary>
    /// Used only when no company row exists. DataCreazione is the current local time, and IdAzienda
    /// stays 0, so passing this dto back to SaveAsync inserts a new row. The preset SMTP servers
    /// use port 465 and the IMAP servers port 993, with SSL on for both the email and PEC accounts.
    /// </summary>
    private static AziendaSettingsDto CreateDefaults() =>
        new()
        {
            DataCreazione = DateTime.Now,
            CodiceNazione = "IT",
            Nazione = "Italia",
            EmailSMTPServer = "smtps.aruba.it",
            EmailSMTPPort = 465,
            EmailIMAPServer = "imaps.aruba.it",
            EmailIMAPPort = 993,
            EmailSMTPSSL = true,
            PECSMTPServer = "smtps.pec.aruba.it",
            PECSMTPPort = 465,
            PECIMAPServer = "imaps.pec.aruba.it",
            PECIMAPPort = 993,
            PECSMTPSSL = true
        };
}
