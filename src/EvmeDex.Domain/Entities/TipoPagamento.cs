/*
 * A payment type holding the due-date parameters: GiorniPrimaScadenza, a FineMese flag,
 * TipoCalcoloScadenza, NumeroRate and PeriodicitaRateGiorni. It also has an optional e-invoicing
 * code, an Attivo flag and a Predefinito flag.
 */
using EvmeDex.Domain.Enums;

namespace EvmeDex.Domain.Entities;

public sealed class TipoPagamento
{
    public int IdTipoPagamento { get; set; }

    public string Codice { get; set; } = string.Empty;

    public string Descrizione { get; set; } = string.Empty;

    public bool Attivo { get; set; } = true;

    public int GiorniPrimaScadenza { get; set; }

    /// <summary>
    /// FineMese exists both as this bool and as a TipoCalcoloScadenza member, and the class does
    /// not reconcile the two.
    /// </summary>
    public bool FineMese { get; set; }

    public TipoCalcoloScadenza TipoCalcoloScadenza { get; set; }

    /// <summary>
    /// By default there is one rate every 30 days, and TipoCalcoloScadenza is
    /// GiorniDaDataDocumento, its zero member.
    /// </summary>
    public int NumeroRate { get; set; } = 1;

    public int PeriodicitaRateGiorni { get; set; } = 30;

    public string? CodicePagamentoFatturaElettronica { get; set; }

    public string? Note { get; set; }

    public bool Predefinito { get; set; }

    public ICollection<Preventivo> Preventivi { get; set; } = new List<Preventivo>();

    public ICollection<Fattura> Fatture { get; set; } = new List<Fattura>();

    public ICollection<Contatto> ContattiPredefiniti { get; set; } = new List<Contatto>();
}
