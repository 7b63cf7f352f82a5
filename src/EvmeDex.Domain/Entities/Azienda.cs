/*
 * Holds the company's own data in one mutable record: tax and registry identifiers, address, and
 * two separate mail account setups (ordinary and PEC). It also holds shared data location details,
 * e-invoicing codes, a logo as raw bytes, and creation and modification timestamps. Apart from the
 * bare IdArticoloSpesaSepa, it has no id that refers to another entity and no navigation property.
 */
namespace EvmeDex.Domain.Entities;

public sealed class Azienda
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
    /// CodiceNazione defaults to "IT" while Nazione stays null until it is set, so the two fields
    /// are independent and can disagree.
    /// </summary>
    public string CodiceNazione { get; set; } = "IT";

    public string? Nazione { get; set; }
    public string? Telefono { get; set; }

    public string? Cellulare { get; set; }

    public string? EmailAddress { get; set; }

    public string? EmailConsulente { get; set; }

    public string? EmailUserName { get; set; }

    public string? EmailPassword { get; set; }

    /// <summary>
    /// Each account has its own SMTP and IMAP host, its own port and its own SSL flag, all with
    /// fixed defaults. Changing the ordinary account's settings leaves the PEC ones untouched.
    /// </summary>
    public string EmailSMTPServer { get; set; } = "smtps.aruba.it";

    public int EmailSMTPPort { get; set; } = 465;

    public string EmailIMAPServer { get; set; } = "imaps.aruba.it";

    public int EmailIMAPPort { get; set; } = 993;

    public bool EmailSMTPSSL { get; set; } = true;

    public string? PECAddress { get; set; }

    public string? PECUserName { get; set; }

    public string? PECPassword { get; set; }

    public string PECSMTPServer { get; set; } = "smtps.pec.aruba.it";

    public int PECSMTPPort { get; set; } = 465;

    public string PECIMAPServer { get; set; } = "imaps.pec.aruba.it";

    public int PECIMAPPort { get; set; } = 993;

    public bool PECSMTPSSL { get; set; } = true;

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

    /// <summary>
    /// DataCreazione has no initializer, so a new instance holds DateTime.MinValue until it is set.
    /// DataModifica stays null until assigned.
    /// </summary>
    public DateTime DataCreazione { get; set; }

    public DateTime? DataModifica { get; set; }
    /// <summary>
    /// ImportoSpesaSepa is a non-nullable decimal that starts at zero. IdArticoloSpesaSepa is a
    /// nullable id with no navigation beside it.
    /// </summary>
    public decimal ImportoSpesaSepa { get; set; }

    public int? IdArticoloSpesaSepa { get; set; }
}
