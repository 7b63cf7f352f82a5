/*
 * Shapes quotes for two uses: QuoteListItem is an immutable row for the list, with two integer
 * counters beside the total and state, while QuoteEditDto is the mutable form the quote editor
 * binds to, holding header fields, totals and rows together.
 */
using EvmeDex.Application.Documents;
using EvmeDex.Domain.Enums;

namespace EvmeDex.Application.Quotes;

public sealed record QuoteListItem(
    int IdPreventivo,
    int? Numero,
    DateTime Data,
    DateTime DataValidita,
    string Cliente,
    string? Oggetto,
    decimal TotaleDocumento,
    StatoPreventivo Stato,
    int DdtGenerati,
    int FattureGenerate);

public sealed class QuoteEditDto
{
    public int IdPreventivo { get; set; }
    public int IdArchivio { get; set; }
    public int IdContatto { get; set; }
    public int? IdTipoPagamento { get; set; }
    public int? Numero { get; set; }
    public string Sezionale { get; set; } = string.Empty;
    /// <summary>
    /// Both default dates are read from the clock when the object is constructed, not when it is
    /// saved.
    /// </summary>
    public DateTime Data { get; set; } = DateTime.Today;
    /// <summary>
    /// A new quote holds for 30 days, as a duplicated one does.
    /// </summary>
    public DateTime DataValidita { get; set; } = DateTime.Today.AddDays(30);
    public string? Oggetto { get; set; }
    public StatoPreventivo Stato { get; set; }
    public decimal ScontoGlobalePercentuale { get; set; }
    public decimal Spese { get; set; }
    public decimal Arrotondamento { get; set; }
    public decimal TotaleLordo { get; set; }
    public decimal TotaleSconti { get; set; }
    public decimal TotaleImponibile { get; set; }
    public decimal TotaleIva { get; set; }
    public decimal TotaleDocumento { get; set; }
    public string? Note { get; set; }
    public string? CondizioniCommerciali { get; set; }
    /// <summary>
    /// A new DTO starts with an empty row list rather than null.
    /// </summary>
    public List<DocumentRowDto> Righe { get; set; } = [];
}
