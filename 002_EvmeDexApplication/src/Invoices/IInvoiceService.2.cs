using EvmeDex.Domain.Enums;

namespace EvmeDex.Application.Invoices;

public interface IInvoiceService
{
    /// <summary>
    /// A null state lists invoices in every state within the archive.
    /// </summary>
    Task<IReadOnlyList<InvoiceListItem>> SearchAsync(int archiveId, string search, StatoFattura? state = null, CancellationToken cancellationToken = default);
    Task<InvoiceEditDto> GetAsync(int id, CancellationToken cancellationToken = default);
    Task<InvoiceEditDto> SaveAsync(InvoiceEditDto dto, CancellationToken cancellationToken = default);
    Task IssueAsync(int id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Returns the id of the new credit note, not of the source invoice.
    /// </summary>
    Task<int> CreateCreditNoteAsync(int invoiceId, CancellationToken cancellationToken = default);
    /// <summary>
    /// Named for drafts only; an issued invoice is offset with CreateCreditNoteAsync instead.
    /// </summary>
    Task DeleteDraftAsync(int id, CancellationToken cancellationToken = default);
}
