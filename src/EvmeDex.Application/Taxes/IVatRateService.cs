/*
 * Declares listing, saving and deleting VAT rates, in the same shape as the payment-type contract:
 * inactive rates included by default and a bool delete result.
 */
namespace EvmeDex.Application.Taxes;

public interface IVatRateService
{
    Task<IReadOnlyList<VatRateDto>> GetAllAsync(bool includeInactive = true, CancellationToken cancellationToken = default);

    Task<VatRateDto> SaveAsync(VatRateDto vatRate, CancellationToken cancellationToken = default);

    Task<bool> DeleteAsync(int id, CancellationToken cancellationToken = default);
}
