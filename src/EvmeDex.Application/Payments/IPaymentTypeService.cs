/*
 * Declares listing, saving and deleting payment types. Listing includes inactive entries unless
 * the caller passes false, and delete reports its outcome as a bool.
 */
namespace EvmeDex.Application.Payments;

public interface IPaymentTypeService
{
    Task<IReadOnlyList<PaymentTypeDto>> GetAllAsync(bool includeInactive = true, CancellationToken cancellationToken = default);

    Task<PaymentTypeDto> SaveAsync(PaymentTypeDto paymentType, CancellationToken cancellationToken = default);

    Task<bool> DeleteAsync(int id, CancellationToken cancellationToken = default);
}
