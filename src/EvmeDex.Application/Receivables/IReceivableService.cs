/*
 * Declares receivable search within one archive with optional contact, state and date filters. It
 * also declares payment registration and cancellation, payment history per due, and a customer
 * statement.
 */
using EvmeDex.Domain.Enums;
using EvmeDex.Application.Documents;

namespace EvmeDex.Application.Receivables;

public interface IReceivableService
{
    Task<ReceivableSearchResult> SearchAsync(int archiveId, int? contactId = null, StatoScadenza? state = null, DateTime? from = null, DateTime? to = null, CancellationToken cancellationToken = default);

    Task<PaymentEditDto> RegisterPaymentAsync(PaymentEditDto payment, CancellationToken cancellationToken = default);

    Task CancelPaymentAsync(int paymentId, CancellationToken cancellationToken = default);

    Task<IReadOnlyList<PaymentHistoryItem>> GetPaymentHistoryAsync(int dueId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Unlike SearchAsync, the archive id here is optional and the contact id is required.
    /// </summary>
    Task<CustomerStatement> GetCustomerStatementAsync(int contactId, int? archiveId = null, CancellationToken cancellationToken = default);
}
