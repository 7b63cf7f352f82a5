/*
 * One line of a Fattura, with quantity, price, discount, a rate value and a Natura code. It also
 * holds stored Imponibile, Imposta and Totale amounts, and can be traced to a RigaPreventivo or a
 * RigaDdt.
 */
namespace EvmeDex.Domain.Entities;

public sealed class RigaFattura
{
    public int IdRigaFattura { get; set; }

    public int IdFattura { get; set; }

    public int? IdAliquotaIva { get; set; }

    public int Ordine { get; set; }

    public string Descrizione { get; set; } = string.Empty;

    public decimal Quantita { get; set; }

    public string? UnitaMisura { get; set; }

    public decimal PrezzoUnitario { get; set; }

    public decimal ScontoPercentuale { get; set; }

    /// <summary>
    /// The rate is held as its own decimal beside the optional IdAliquotaIva link. Because it is a
    /// separate field, the line keeps this value even if the linked AliquotaIva record changes.
    /// </summary>
    public decimal AliquotaIva { get; set; }

    public string? NaturaIva { get; set; }

    /// <summary>
    /// Imponibile, Imposta and Totale are stored, not computed here, so they must be kept
    /// consistent with the fields above.
    /// </summary>
    public decimal Imponibile { get; set; }

    public decimal Imposta { get; set; }

    public decimal Totale { get; set; }

    public int? IdRigaPreventivoOrigine { get; set; }

    public int? IdRigaDdtOrigine { get; set; }

    public Fattura Fattura { get; set; } = null!;

    public RigaPreventivo? RigaPreventivoOrigine { get; set; }

    public RigaDdt? RigaDdtOrigine { get; set; }

    public AliquotaIva? AliquotaIvaAnagrafica { get; set; }
}
