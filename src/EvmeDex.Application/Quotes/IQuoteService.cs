/*
 * Declares quote search within one archive with an optional state filter, plus load, save and
 * delete. It also declares three operations that each take a quote id and return an int.
 */
using EvmeDex.Domain.Enums;

namespace EvmeDex.Application.Quotes;

public interface IQuoteService
{
    Task<IReadOnlyList<QuoteListItem>> SearchAsync(int archiveId, string search, StatoPreventivo? state = null, CancellationToken cancellationToken = default);
    Task<QuoteEditDto> GetAsync(int id, CancellationToken cancellationToken = default);
    Task<QuoteEditDto> SaveAsync(QuoteEditDto quote, CancellationToken cancellationToken = default);
    Task DeleteAsync(int id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Duplicate and both conversions take one quote id and return only an int, unlike SaveAsync,
    /// which returns the full DTO.
    /// </summary>
    Task<int> DuplicateAsync(int id, CancellationToken cancellationToken = default);
    Task<int> ConvertToDdtAsync(int id, CancellationToken cancellationToken = default);
    Task<int> ConvertToInvoiceAsync(int id, CancellationToken cancellationToken = default);
}
