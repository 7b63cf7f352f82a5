/*
 * Declares the delivery-note contract: search within one archive with an optional state filter,
 * loading and saving by DTO, issue, cancel and delete by id, and invoice creation from several
 * notes.
 */
using EvmeDex.Domain.Enums;

namespace EvmeDex.Application.DeliveryNotes;

public interface IDeliveryNoteService
{
    Task<IReadOnlyList<DeliveryNoteListItem>> SearchAsync(int archiveId, string search, StatoDdt? state = null, CancellationToken cancellationToken = default);
    Task<DeliveryNoteEditDto> GetAsync(int id, CancellationToken cancellationToken = default);
    Task<DeliveryNoteEditDto> SaveAsync(DeliveryNoteEditDto dto, CancellationToken cancellationToken = default);
    Task IssueAsync(int id, CancellationToken cancellationToken = default);
    Task CancelAsync(int id, CancellationToken cancellationToken = default);
    Task DeleteAsync(int id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes a collection of delivery-note ids plus one payment type and returns a single int for
    /// the whole collection, not one per id.
    /// </summary>
    Task<int> CreateInvoiceAsync(IReadOnlyCollection<int> ddtIds, int paymentTypeId, CancellationToken cancellationToken = default);
}
