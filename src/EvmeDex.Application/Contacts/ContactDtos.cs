using EvmeDex.Domain.Enums;

namespace EvmeDex.Application.Contacts;

/// <summary>
/// Vista leggera usata nelle liste contatti e nei selettori.
/// </summary>
/// <param name="IdContatto">Identificativo contatto.</param>
/// <param name="TipoSoggetto">Tipologia anagrafica.</param>
/// <param name="RagioneSociale">Ragione sociale azienda.</param>
/// <param name="Nome">Nome persona fisica.</param>
/// <param name="Cognome">Cognome persona fisica.</param>
/// <param name="PartitaIva">Partita IVA.</param>
/// <param name="CodiceFiscale">Codice fiscale.</param>
/// <param name="Comune">Comune principale.</param>
/// <param name="Provincia">Provincia.</param>
/// <param name="Telefono">Telefono fisso.</param>
/// <param name="Email">Email.</param>
/// <param name="Pec">PEC.</param>
/// <param name="Attivo">Stato attivo.</param>
/// <param name="IdAliquotaIvaPredefinita">IVA predefinita.</param>
/// <param name="IdTipoPagamentoPredefinito">Pagamento predefinito.</param>
public sealed record ContactListItem(
    int IdContatto,
    TipoSoggetto TipoSoggetto,
    string? RagioneSociale,
    string? Nome,
    string? Cognome,
    string? PartitaIva,
    string? CodiceFiscale,
    string? Comune,
    string? Provincia,
    string? Telefono,
    string? Email,
    string? Pec,
    bool Attivo,
    int? IdAliquotaIvaPredefinita,
    int? IdTipoPagamentoPredefinito);

/// <summary>
/// Contenitore completo usato da inserimento e modifica contatto.
/// </summary>
public sealed class ContactEditDto
{
    /// <summary>
    /// Identificativo contatto; zero per inserimento.
    /// </summary>
    public int IdContatto { get; set; }

    /// <summary>
    /// Tipologia anagrafica.
    /// </summary>
    public TipoSoggetto TipoSoggetto { get; set; }

    /// <summary>
    /// Ragione sociale per azienda.
    /// </summary>
    public string RagioneSociale { get; set; } = string.Empty;

    /// <summary>
    /// Nome persona fisica.
    /// </summary>
    public string? Nome { get; set; }

    /// <summary>
    /// Cognome persona fisica.
    /// </summary>
    public string? Cognome { get; set; }

    /// <summary>
    /// Indirizzo principale.
    /// </summary>
    public string? Indirizzo { get; set; }

    /// <summary>
    /// CAP principale.
    /// </summary>
    public string? Cap { get; set; }

    /// <summary>
    /// Comune principale.
    /// </summary>
    public string? Comune { get; set; }

    /// <summary>
    /// Provincia principale.
    /// </summary>
    public string? Provincia { get; set; }

    /// <summary>
    /// Nazione principale.
    /// </summary>
    public string Nazione { get; set; } = "IT";

    /// <summary>
    /// Partita IVA.
    /// </summary>
    public string? PartitaIva { get; set; }

    /// <summary>
    /// Codice fiscale.
    /// </summary>
    public string? CodiceFiscale { get; set; }

    /// <summary>
    /// Codice destinatario SDI.
    /// </summary>
    public string? CodiceDestinatario { get; set; }

    /// <summary>
    /// Indirizzo PEC.
    /// </summary>
    public string? Pec { get; set; }

    /// <summary>
    /// Telefono fisso.
    /// </summary>
    public string? Telefono { get; set; }

    /// <summary>
    /// Telefono mobile.
    /// </summary>
    public string? Cellulare { get; set; }

    /// <summary>
    /// Email principale.
    /// </summary>
    public string? Email { get; set; }

    /// <summary>
    /// Contatto attivo.
    /// </summary>
    public bool Attivo { get; set; } = true;

    /// <summary>
    /// Note.
    /// </summary>
    public string? Note { get; set; }

    /// <summary>
    /// IVA predefinita.
    /// </summary>
    public int? IdAliquotaIvaPredefinita { get; set; }

    /// <summary>
    /// Pagamento predefinito.
    /// </summary>
    public int? IdTipoPagamentoPredefinito { get; set; }
}

/// <summary>
/// Validatore minimo delle anagrafiche locali.
/// </summary>
public static class ContactValidator
{
    /// <summary>
    /// Restituisce errori bloccanti prima dell'invio API.
    /// </summary>
    /// <param name="contact">Contatto editabile.</param>
    /// <returns>Messaggi di validazione.</returns>
    public static IReadOnlyList<string> Validate(ContactEditDto contact)
    {
        // Collects every failing rule instead of stopping at the first one, so the user sees all
        // the blocking messages in a single pass. An empty list means the contact passes these
        // checks.
        List<string> errors = [];

        // Whitespace-only counts as missing. The name check depends on TipoSoggetto, so for a
        // PersonaFisica the RagioneSociale field is ignored here even when it is left at its empty
        // default.
        if (contact.TipoSoggetto == TipoSoggetto.Azienda && string.IsNullOrWhiteSpace(contact.RagioneSociale))
            errors.Add("La ragione sociale è obbligatoria per un’azienda.");

        // Both parts are required. A PersonaFisica with a name but a blank surname produces the
        // same single message as one missing both.
        if (contact.TipoSoggetto == TipoSoggetto.PersonaFisica &&
            (string.IsNullOrWhiteSpace(contact.Nome) || string.IsNullOrWhiteSpace(contact.Cognome)))
            errors.Add("Nome e cognome sono obbligatori per una persona fisica.");

        // Empty or whitespace-only email is allowed, since the field is optional. A non-empty
        // value only has to contain an '@' somewhere, so "a@" passes and "mario.rossi" fails.
        // Surrounding spaces are not trimmed.
        if (!string.IsNullOrWhiteSpace(contact.Email) && !contact.Email.Contains('@'))
            errors.Add("L’indirizzo email non è valido.");

        // The PEC address gets the same presence-of-'@' check as the email and is just as optional
        // when blank.
        if (!string.IsNullOrWhiteSpace(contact.Pec) && !contact.Pec.Contains('@'))
            errors.Add("L’indirizzo PEC non è valido.");

        // The code is checked only by raw length and is not trimmed, so a value with leading or
        // trailing spaces is measured with them. For example, "ABC1234" passes, while "ABC123" and
        // " ABC1234" fail. Blank means no code and is accepted.
        if (!string.IsNullOrWhiteSpace(contact.CodiceDestinatario) && contact.CodiceDestinatario.Length != 7)
            errors.Add("Il codice destinatario deve contenere 7 caratteri.");

        // The concrete list is returned as IReadOnlyList, which signals to callers that they read
        // the messages rather than add to them.
        return errors;
    }
}
