/*
 * Holds one company's settings in a mutable record, checks it with a validator and declares
 * contracts for loading and saving those settings and for protecting credential strings. Validate
 * runs every rule, gathers the failing messages and throws them together in one
 * AziendaValidationException. The code here never calls Validate or the two interfaces.
 */
namespace EvmeDex.Application.Company;

public sealed record AziendaSettingsDto
{
    public int IdAzienda { get; set; }
    public string RagioneSociale { get; set; } = string.Empty;
    public string? PartitaIVA { get; set; }
    public string? CodiceFiscale { get; set; }
    public string? Indirizzo { get; set; }
    public string? CAP { get; set; }
    public string? Comune { get; set; }
    public string? Provincia { get; set; }
    /// <summary>
    /// Both country fields start as "IT". A new instance therefore has a country even when nothing
    /// sets one.
    /// </summary>
    public string? Nazione { get; set; } = "IT";
    public string? CodiceNazione { get; set; } = "IT";
    public string? Telefono { get; set; }
    public string? Cellulare { get; set; }
    public string? EmailAddress { get; set; }
    public string? EmailConsulente { get; set; }

    /// <summary>
    /// The mail server and port defaults are non-blank and within 1 to 65535, so a freshly created
    /// instance passes every server and port rule in Validate.
    /// </summary>
    public string? EmailSMTPServer { get; set; } = "smtps.aruba.it";
    public int EmailSMTPPort { get; set; } = 465;
    public string? EmailIMAPServer { get; set; } = "imaps.aruba.it";
    public int EmailIMAPPort { get; set; } = 993;
    public bool EmailSMTPSSL { get; set; } = true;
    public string? EmailUserName { get; set; }
    public string? EmailPassword { get; set; }

    public string? PECAddress { get; set; }
    public string? PECSMTPServer { get; set; } = "smtps.pec.aruba.it";
    public int PECSMTPPort { get; set; } = 465;
    public string? PECIMAPServer { get; set; } = "imaps.pec.aruba.it";
    public int PECIMAPPort { get; set; } = 993;
    public bool PECSMTPSSL { get; set; } = true;
    public string? PECUserName { get; set; }
    public string? PECPassword { get; set; }

    public string? SitoWeb { get; set; }
    public string? SharedDataPath { get; set; }
    public string? SharedDataUser { get; set; }
    public string? SharedDataPassword { get; set; }
    public string? CreditorIdentifier { get; set; }
    public string? CodiceSDI { get; set; }
    public string? RegimeFiscale { get; set; }
    public string? IBAN { get; set; }

    public byte[]? Logo { get; set; }
    public string? REA { get; set; }
    public decimal? CapitaleSociale { get; set; }
    public string? Note { get; set; }
    public DateTime DataCreazione { get; set; }
    public DateTime? DataModifica { get; set; }

    /// <summary>
    /// This amount is non-nullable, so it is zero unless set. Validate accepts zero but rejects any
    /// negative value, such as -0.01.
    /// </summary>
    public decimal ImportoSpesaSepa { get; set; }
    public int? IdArticoloSpesaSepa { get; set; }
}

public sealed class AziendaValidationException : Exception
{
    /// <summary>
    /// Validate fills this with the message of each failed rule, in check order. The base exception
    /// message is never set here.
    /// </summary>
    public IReadOnlyList<string> Errors { get; init; }
}

public static class AziendaSettingsValidator
{
    /// <summary>
    /// Each check adds a message instead of returning early, so one call reports every problem. If
    /// no check fails, the method returns normally. A null argument fails on the first property
    /// access.
    /// </summary>
    public static void Validate(AziendaSettingsDto settings)
    {
        var errors = new List<string>();

        if (string.IsNullOrWhiteSpace(settings.RagioneSociale))
            errors.Add("La ragione sociale è obbligatoria.");

        if (string.IsNullOrWhiteSpace(settings.EmailSMTPServer))
            errors.Add("Il server SMTP email è obbligatorio.");

        // The pattern rejects 0 and 70000 but accepts both 1 and 65535. The same range applies to
        // all four ports.
        if (settings.EmailSMTPPort is < 1 or > 65535)
            errors.Add("La porta SMTP email non è valida.");

        if (string.IsNullOrWhiteSpace(settings.EmailIMAPServer))
            errors.Add("Il server IMAP email è obbligatorio.");

        if (settings.EmailIMAPPort is < 1 or > 65535)
            errors.Add("La porta IMAP email non è valida.");

        if (string.IsNullOrWhiteSpace(settings.PECSMTPServer))
            errors.Add("Il server SMTP PEC è obbligatorio.");

        if (settings.PECSMTPPort is < 1 or > 65535)
            errors.Add("La porta SMTP PEC non è valida.");

        if (string.IsNullOrWhiteSpace(settings.PECIMAPServer))
            errors.Add("Il server IMAP PEC è obbligatorio.");

        if (settings.PECIMAPPort is < 1 or > 65535)
            errors.Add("La porta IMAP PEC non è valida.");

        if (settings.ImportoSpesaSepa < 0)
            errors.Add("L’importo della spesa SEPA non può essere negativo.");

        // For example, a blank RagioneSociale together with EmailSMTPPort set to 0 throws with two
        // messages in Errors.
        if (errors.Count > 0)
            throw new AziendaValidationException { Errors = errors };
    }
}

public interface IAziendaSettingsService
{
    Task<AziendaSettingsDto> GetAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// SaveAsync returns a settings object rather than nothing.
    /// </summary>
    Task<AziendaSettingsDto> SaveAsync(AziendaSettingsDto settings, CancellationToken cancellationToken = default);
}

public interface ICredentialProtector
{
    string? Protect(string? plainText);

    string? Unprotect(string? protectedText);
}
