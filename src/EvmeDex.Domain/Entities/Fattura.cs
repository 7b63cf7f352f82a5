/*
 * A Fattura or NotaCredito, chosen by Tipo, that belongs to one Archivio, one Contatto and one
 * TipoPagamento. It can optionally be derived from a Preventivo or from another Fattura. It
 * carries a ClienteSnapshot, discount, expense, stamp and rounding amounts, stored totals, and
 * flags for XML generation and e-mail sending. It also holds its lines, its linked Ddt and its
 * Scadenze.
 */
using EvmeDex.Domain.Enums;

namespace EvmeDex.Domain.Entities;

public sealed class Fattura
{
    public int IdFattura { get; set; }

    public int IdArchivio { get; set; }

    public int IdContatto { get; set; }

    /// <summary>
    /// IdTipoPagamento is a non-nullable int here, so every Fattura names a payment type, unlike
    /// Preventivo.
    /// </summary>
    public int IdTipoPagamento { get; set; }

    public int? IdPreventivoOrigine { get; set; }

    /// <summary>
    /// IdFatturaOrigine and FatturaOrigine refer to another Fattura of the same class.
    /// </summary>
    public int? IdFatturaOrigine { get; set; }

    /// <summary>
    /// Tipo has no initializer, so it defaults to TipoFattura.Fattura. Stato starts at Bozza.
    /// </summary>
    public TipoFattura Tipo { get; set; }

    public int? Numero { get; set; }

    public string Sezionale { get; set; } = string.Empty;

    public DateTime Data { get; set; }

    public StatoFattura Stato { get; set; } = StatoFattura.Bozza;

    public ClienteSnapshot ClienteSnapshot { get; set; } = new();

    public string? Oggetto { get; set; }

    public string? Causale { get; set; }

    public string? RiferimentoOrdine { get; set; }

    public decimal ScontoGlobalePercentuale { get; set; }

    public decimal Spese { get; set; }

    public decimal Bollo { get; set; }

    public decimal Arrotondamento { get; set; }

    public string? Note { get; set; }

    /// <summary>
    /// The totals are plain stored decimals. Nothing in this class recomputes them from Righe,
    /// ScontoGlobalePercentuale, Spese, Bollo or Arrotondamento, so code that changes those must
    /// keep the totals in step.
    /// </summary>
    public decimal TotaleLordo { get; set; }

    public decimal TotaleSconti { get; set; }

    public decimal TotaleImponibile { get; set; }

    public decimal TotaleIva { get; set; }

    public decimal TotaleDocumento { get; set; }

    public bool XmlGenerato { get; set; }

    public bool EmailInviata { get; set; }

    /// <summary>
    /// These navigations start as null!, so they are null on a new instance until assigned.
    /// </summary>
    public Archivio Archivio { get; set; } = null!;

    public Contatto Contatto { get; set; } = null!;

    public TipoPagamento TipoPagamento { get; set; } = null!;

    public Preventivo? PreventivoOrigine { get; set; }

    public Fattura? FatturaOrigine { get; set; }

    public ICollection<Fattura> NoteCredito { get; set; } = new List<Fattura>();

    public ICollection<RigaFattura> Righe { get; set; } = new List<RigaFattura>();

    public ICollection<FatturaDdt> Ddt { get; set; } = new List<FatturaDdt>();

    public ICollection<Scadenza> Scadenze { get; set; } = new List<Scadenza>();
}
