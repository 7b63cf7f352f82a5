/*
 * A party typed as Azienda or PersonaFisica, with identity, address, contact and e-invoicing
 * fields. It has an optional default rate and an optional default payment type, plus inverse
 * collections of its Ddt, Fatture, Preventivi and Scadenze.
 */
using EvmeDex.Domain.Enums;

namespace EvmeDex.Domain.Entities;

public sealed class Contatto
{
    public int IdContatto { get; set; }

    /// <summary>
    /// TipoSoggetto has no initializer, so a new instance is Azienda, the enum's zero member.
    /// </summary>
    public TipoSoggetto TipoSoggetto { get; set; }

    public string RagioneSociale { get; set; } = string.Empty;

    public string? Nome { get; set; }

    public string? Cognome { get; set; }

    public string? PartitaIva { get; set; }

    public string? CodiceFiscale { get; set; }

    public string? Indirizzo { get; set; }

    public string? Cap { get; set; }

    public string? Comune { get; set; }

    public string? Provincia { get; set; }

    /// <summary>
    /// Nazione defaults to "IT" and Attivo to true.
    /// </summary>
    public string Nazione { get; set; } = "IT";

    public string? Telefono { get; set; }

    public string? Cellulare { get; set; }

    public string? Email { get; set; }

    public string? Pec { get; set; }

    public string? CodiceDestinatario { get; set; }

    public string? Note { get; set; }

    public bool Attivo { get; set; } = true;

    /// <summary>
    /// Each nullable id pairs with the navigation below it: IdAliquotaIvaPredefinita with
    /// AliquotaIvaPredefinita, and IdTipoPagamentoPredefinito with TipoPagamentoPredefinito. Both
    /// pairs may be null.
    /// </summary>
    public int? IdAliquotaIvaPredefinita { get; set; }

    public int? IdTipoPagamentoPredefinito { get; set; }

    public AliquotaIva? AliquotaIvaPredefinita { get; set; }

    public TipoPagamento? TipoPagamentoPredefinito { get; set; }

    public ICollection<Ddt> Ddt { get; set; } = new List<Ddt>();

    public ICollection<Fattura> Fatture { get; set; } = new List<Fattura>();

    public ICollection<Preventivo> Preventivi { get; set; } = new List<Preventivo>();

    public ICollection<Scadenza> Scadenze { get; set; } = new List<Scadenza>();
}
