namespace EvmeDex.Domain.Entities;

/// <summary>
/// Holds a copy of a customer's name, address, tax and delivery fields inside a Ddt, Fattura or
/// Preventivo. It has no id or link back, so later edits to a Contatto do not change it. Nazione
/// defaults to "IT".
/// </summary>
public sealed class ClienteSnapshot
{
    public string RagioneSociale { get; set; } = string.Empty;

    public string? Nome { get; set; }

    public string? Cognome { get; set; }

    public string? Indirizzo { get; set; }

    public string? Cap { get; set; }

    public string? Comune { get; set; }

    public string? Provincia { get; set; }

    public string Nazione { get; set; } = "IT";

    public string? PartitaIva { get; set; }

    public string? CodiceFiscale { get; set; }

    public string? CodiceDestinatario { get; set; }

    public string? Pec { get; set; }

    public string? Email { get; set; }
}
