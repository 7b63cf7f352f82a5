using EvmeDex.Domain.Enums;

namespace EvmeDex.Application.Payments;

public sealed class PaymentScheduleCalculator : IPaymentScheduleCalculator
{
    /// <summary>
    /// The first instalment falls GiorniPrimaScadenza days after the document date and each next one
    /// PeriodicitaRateGiorni days later; FineMese moves each date to the end of its month. The total
    /// is split to the cent and the remainder goes on the last instalment.
    /// </summary>
    public IReadOnlyList<InstallmentPlanItem> Calculate(DateTime documentDate, decimal total, PaymentTypeDto paymentType)
    {
        var count = Math.Max(1, paymentType.NumeroRate);
        var endOfMonth = paymentType.FineMese || paymentType.TipoCalcoloScadenza == TipoCalcoloScadenza.FineMese;
        var share = Math.Round(total / count, 2, MidpointRounding.AwayFromZero);
        var items = new List<InstallmentPlanItem>(count);

        for (var index = 0; index < count; index++)
        {
            var dueDate = documentDate.Date.AddDays(paymentType.GiorniPrimaScadenza + index * paymentType.PeriodicitaRateGiorni);
            if (endOfMonth)
                dueDate = new DateTime(dueDate.Year, dueDate.Month, DateTime.DaysInMonth(dueDate.Year, dueDate.Month));

            var amount = index == count - 1 ? total - share * (count - 1) : share;
            items.Add(new InstallmentPlanItem(index + 1, dueDate, amount));
        }

        return items;
    }
}
