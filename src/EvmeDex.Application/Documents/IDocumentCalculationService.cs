/*
 * Declares synchronous document totals from rows plus discount, expenses, stamp duty and rounding.
 */
namespace EvmeDex.Application.Documents;

public interface IDocumentCalculationService
{
    DocumentTotals Calculate(IList<DocumentRowDto> rows,
        decimal globalDiscountPercentage,
        decimal expenses,
        decimal stampDuty,
        decimal rounding);
}
