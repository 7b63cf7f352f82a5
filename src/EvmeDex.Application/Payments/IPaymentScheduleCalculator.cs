/*
 * Declares a synchronous split of a total into installments from a date and a payment type.
 */
namespace EvmeDex.Application.Payments;

public interface IPaymentScheduleCalculator
{
    IReadOnlyList<InstallmentPlanItem> Calculate(DateTime documentDate, decimal total, PaymentTypeDto paymentType);
}
