/*
 * Invoice contracts for the application layer: a flat list item for search results, an editable
 * DTO with header fields, rows, linked DDT ids and computed totals, and the service interface that
 * searches, loads, saves, issues, deletes drafts and creates credit notes. The totals fields
 * mirror DocumentTotals, and the rows use DocumentRowDto, the shape DocumentCalculationService
 * fills.
 */
using EvmeDex.Application.Documents;
using EvmeDex.Domain.Enums;

namespace EvmeDex.Application.Invoices;

public sealed record InvoiceListItem(
    int IdFattura,
    int? Numero,
    DateTime Data,
    string Cliente,
    decimal TotaleDocumento,
    decimal Pagato,
    decimal Residuo,
    StatoFattura Stato,
    bool XmlGenerato,
    bool EmailInviata,
    TipoFattura Tipo,
    int? IdFatturaOrigine,
    bool HaNotaCreditoAttiva)
{
    /// <summary>
    /// Any type other than NotaCredito is labelled as an ordinary invoice.
    /// </summary>
    public string TipoDescrizione => Tipo == TipoFattura.NotaCredito ? "Nota di credito" : "Fattura";
}

public sealed class InvoiceEditDto
{
    public int IdFattura { get; set; }
    public int IdArchivio { get; set; }
    public int IdContatto { get; set; }
    public int IdTipoPagamento { get; set; }
    public int? IdPreventivoOrigine { get; set; }
    public int? IdFatturaOrigine { get; set; }
    public TipoFattura Tipo { get; set; }
    public string Sezionale { get; set; } = string.Empty;
    public int? Numero { get; set; }
    public DateTime Data { get; set; } = DateTime.Today;
    public StatoFattura Stato { get; set; }
    public string Oggetto { get; set; } = null!;
    public string? Causale { get; set; }
    public string? RiferimentoOrdine { get; set; }
    public decimal ScontoGlobalePercentuale { get; set; }
    public decimal Spese { get; set; }
    public decimal Bollo { get; set; }
    public decimal Arrotondamento { get; set; }
    public string? Note { get; set; }
    /// <summary>
    /// These rows are the type DocumentCalculationService.Calculate renumbers and fills, so their
    /// list order becomes Ordine after a calculation.
    /// </summary>
    public List<DocumentRowDto> Righe { get; set; } = [];
    public List<int> DdtIds { get; set; } = [];
    /// <summary>
    /// These are the same five fields as DocumentTotals, kept alongside the rows they summarise.
    /// </summary>
    public decimal TotaleLordo { get; set; }
    public decimal TotaleSconti { get; set; }
    public decimal TotaleImponibile { get; set; }
    public decimal TotaleIva { get; set; }
    public decimal TotaleDocumento { get; set; }
}

public interface IInvoiceService
{
    Task<IReadOnlyList<InvoiceListItem>> SearchAsync(int archiveId, string search, StatoFattura? state = null, CancellationToken cancellationToken = default);
    Task<InvoiceEditDto> GetAsync(int id, CancellationToken cancellationToken = default);
    Task<InvoiceEditDto> SaveAsync(InvoiceEditDto dto, CancellationToken cancellationToken = default);
    Task IssueAsync(int id, CancellationToken cancellationToken = default);
    Task<int> CreateCreditNoteAsync(int invoiceId, CancellationToken cancellationToken = default);
    Task DeleteDraftAsync(int id, CancellationToken cancellationToken = default);
}
