/*
 * Mutable VAT rate model; new instances start active, with Esigibilita "I".
 */
namespace EvmeDex.Application.Taxes;

public sealed class VatRateDto
{
    public int IdAliquotaIva { get; set; }

    public string Codice { get; set; } = string.Empty;

    public string Descrizione { get; set; } = string.Empty;

    public decimal Percentuale { get; set; }

    public string? Natura { get; set; }

    public string Esigibilita { get; set; } = "I";

    public bool Attiva { get; set; } = true;

    public bool Predefinita { get; set; }

    public string Note { get; set; }

    /// <summary>
    /// N2 uses the current culture, so 22 shows as "22.00" or "22,00".
    /// </summary>
    public string DisplayName =>
        $"{Codice} - {Descrizione} ({Percentuale:N2}%)";
}
