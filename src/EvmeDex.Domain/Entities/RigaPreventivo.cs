/*
 * One line of a Preventivo, shaped like RigaFattura but without origin links. It has non-nullable
 * price, discount and rate, an optional Natura code, and stored Imponibile, Imposta and Totale
 * amounts.
 */
namespace EvmeDex.Domain.Entities;

public sealed class RigaPreventivo
{
    public int IdRigaPreventivo { get; set; }

    public int IdPreventivo { get; set; }

    public int? IdAliquotaIva { get; set; }

    public int Ordine { get; set; }

    public string Descrizione { get; set; } = string.Empty;

    public decimal Quantita { get; set; }

    public string? UnitaMisura { get; set; }

    public decimal PrezzoUnitario { get; set; }

    public decimal ScontoPercentuale { get; set; }

    /// <summary>
    /// AliquotaIva is a decimal copy kept apart from IdAliquotaIva and AliquotaIvaAnagrafica, so
    /// editing the linked record does not alter it.
    /// </summary>
    public decimal AliquotaIva { get; set; }

    public string? NaturaIva { get; set; }

    public decimal Imponibile { get; set; }

    public decimal Imposta { get; set; }

    public decimal Totale { get; set; }

    public Preventivo Preventivo { get; set; } = null!;

    public AliquotaIva? AliquotaIvaAnagrafica { get; set; }
}
