/*
 * Holds one rate record: a code, a description, a decimal Percentuale, an optional Natura and an
 * Esigibilita flag. It also holds the inverse collections of the RigaPreventivo, RigaDdt and
 * RigaFattura lines and the Contatto records that point to it.
 */
namespace EvmeDex.Domain.Entities;

public sealed class AliquotaIva
{
    public int IdAliquotaIva { get; set; }

    public string Codice { get; set; } = string.Empty;

    public string Descrizione { get; set; } = string.Empty;

    public decimal Percentuale { get; set; }

    public string? Natura { get; set; }

    /// <summary>
    /// Esigibilita defaults to "I" and Attiva to true. Predefinita is a plain flag, so nothing in
    /// this class stops several rates from being Predefinita at once.
    /// </summary>
    public string Esigibilita { get; set; } = "I";

    public bool Predefinita { get; set; }

    public bool Attiva { get; set; } = true;

    public string? Note { get; set; }

    public ICollection<RigaPreventivo> RighePreventivo { get; set; } = new List<RigaPreventivo>();

    public ICollection<RigaDdt> RigheDdt { get; set; } = new List<RigaDdt>();

    public ICollection<RigaFattura> RigheFattura { get; set; } = new List<RigaFattura>();

    public ICollection<Contatto> ContattiPredefiniti { get; set; } = new List<Contatto>();
}
