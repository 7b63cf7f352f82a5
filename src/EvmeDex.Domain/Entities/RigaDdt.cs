/*
 * One line of a Ddt. Ordine holds its position within the document.
 */
namespace EvmeDex.Domain.Entities;

public sealed class RigaDdt
{
    public int IdRigaDdt { get; set; }

    public int IdDdt { get; set; }

    public int? IdAliquotaIva { get; set; }

    public int Ordine { get; set; }

    public string Descrizione { get; set; } = string.Empty;

    public decimal Quantita { get; set; }

    public string? UnitaMisura { get; set; }

    /// <summary>
    /// Price, discount, rate and TotaleIndicativo are all nullable, so a line may carry only a
    /// description and a quantity.
    /// </summary>
    public decimal? PrezzoUnitario { get; set; }

    public decimal? ScontoPercentuale { get; set; }

    /// <summary>
    /// AliquotaIva holds a decimal rate directly. It is kept apart from IdAliquotaIva and
    /// AliquotaIvaAnagrafica, so the two can differ.
    /// </summary>
    public decimal? AliquotaIva { get; set; }

    public decimal? TotaleIndicativo { get; set; }

    /// <summary>
    /// This is an optional link back to the RigaPreventivo the line came from.
    /// </summary>
    public int? IdRigaPreventivoOrigine { get; set; }

    public Ddt Ddt { get; set; } = null!;

    public RigaPreventivo? RigaPreventivoOrigine { get; set; }

    public AliquotaIva? AliquotaIvaAnagrafica { get; set; }
}
