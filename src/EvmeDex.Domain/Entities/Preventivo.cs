/*
 * A Preventivo for one Contatto in one Archivio, with issue and validity dates, a ClienteSnapshot
 * and an optional TipoPagamento. It carries discount, expense and rounding amounts, stored totals,
 * notes and commercial terms. It also holds its lines and the Ddt and Fatture created from it.
 */
using EvmeDex.Domain.Enums;

namespace EvmeDex.Domain.Entities;

public sealed class Preventivo
{
    public int IdPreventivo { get; set; }

    public int IdArchivio { get; set; }

    public int IdContatto { get; set; }

    /// <summary>
    /// IdTipoPagamento is nullable here, so a Preventivo may have no payment type, whereas a
    /// Fattura must have one.
    /// </summary>
    public int? IdTipoPagamento { get; set; }

    public int? Numero { get; set; }

    public string Sezionale { get; set; } = string.Empty;

    public DateTime Data { get; set; }

    /// <summary>
    /// DataValidita is a separate non-nullable date with no initializer, and nothing in this class
    /// ties it to Data.
    /// </summary>
    public DateTime DataValidita { get; set; }

    public ClienteSnapshot ClienteSnapshot { get; set; } = new();

    public string? Oggetto { get; set; }

    /// <summary>
    /// Stato starts at Bozza.
    /// </summary>
    public StatoPreventivo Stato { get; set; } = StatoPreventivo.Bozza;

    public decimal ScontoGlobalePercentuale { get; set; }

    public decimal Spese { get; set; }

    public decimal Arrotondamento { get; set; }

    /// <summary>
    /// The totals are stored values. This class does not compute them from Righe.
    /// </summary>
    public decimal TotaleLordo { get; set; }

    public decimal TotaleSconti { get; set; }

    public decimal TotaleImponibile { get; set; }

    public decimal TotaleIva { get; set; }

    public decimal TotaleDocumento { get; set; }

    public string? Note { get; set; }

    public string? CondizioniCommerciali { get; set; }

    public Archivio Archivio { get; set; } = null!;

    public Contatto Contatto { get; set; } = null!;

    public TipoPagamento? TipoPagamento { get; set; }

    public ICollection<RigaPreventivo> Righe { get; set; } = new List<RigaPreventivo>();

    public ICollection<Ddt> DdtGenerati { get; set; } = new List<Ddt>();

    public ICollection<Fattura> FattureGenerate { get; set; } = new List<Fattura>();
}
