/*
 * Line items and totals shared by documents: a row carries its inputs (quantity, price, discount,
 * VAT rate) and the amounts the calculation service writes back, and the totals record holds the
 * document-wide sums.
 */
namespace EvmeDex.Application.Documents;

public sealed class DocumentRowDto
{
    public int Id { get; set; }
    public int? IdAliquotaIva { get; set; }
    public int Ordine { get; set; }
    public string Descrizione { get; set; } = string.Empty;
    public decimal Quantita { get; set; } = 1;
    public string UnitaMisura { get; set; } = "pz";
    public decimal PrezzoUnitario { get; set; }
    public decimal ScontoPercentuale { get; set; }
    public decimal AliquotaIva { get; set; } = 22m;
    public string? NaturaIva { get; set; }
    /// <summary>
    /// Imponibile, Imposta and Totale are overwritten by DocumentCalculationService.Calculate, not
    /// read by it.
    /// </summary>
    public decimal Imponibile { get; set; }
    public decimal Imposta { get; set; }
    public decimal Totale { get; set; }
    public int? IdRigaPreventivoOrigine { get; set; }
    public int? IdRigaDdtOrigine { get; set; }
}

public sealed record DocumentTotals(
    decimal TotaleLordo,
    decimal TotaleSconti,
    decimal TotaleImponibile,
    decimal TotaleIva,
    decimal TotaleDocumento);
