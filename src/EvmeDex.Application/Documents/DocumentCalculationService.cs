/*
 * Computes document amounts row by row, writing each row's position, taxable amount, tax and total
 * back into the rows passed in, then sums them and adds the document-level charges.
 */
namespace EvmeDex.Application.Documents;

public sealed class DocumentCalculationService : IDocumentCalculationService
{
    public DocumentTotals Calculate(
        IList<DocumentRowDto> rows,
        decimal globalDiscountPercentage,
        decimal expenses,
        decimal stampDuty,
        decimal rounding)
    {
        decimal gross = 0;
        decimal discounts = 0;
        decimal taxable = 0;
        decimal tax = 0;

        for (var index = 0; index < rows.Count; index++)
        {
            var row = rows[index];
            // Renumbers rows from 1 in list order, overwriting any earlier value.
            row.Ordine = index + 1;
            var rowGross = Money(row.Quantita * row.PrezzoUnitario);
            var rowDiscount = Money(rowGross * ClampPercentage(row.ScontoPercentuale) / 100m);
            var discounted = rowGross - rowDiscount;
            // The global discount cascades onto the amount left after the row discount: for
            // example, 30.02 gross with a 10% row discount of 3.00 leaves 27.02, and 5% global on
            // that gives 1.35, so taxable is 25.67 and 22% VAT is 5.65.
            var globalDiscount = Money(discounted * ClampPercentage(globalDiscountPercentage) / 100m);
            row.Imponibile = Money(discounted - globalDiscount);
            row.Imposta = Money(row.Imponibile * ClampPercentage(row.AliquotaIva) / 100m);
            row.Totale = Money(row.Imponibile + row.Imposta);

            gross += rowGross;
            discounts += rowDiscount + globalDiscount;
            taxable += row.Imponibile;
            tax += row.Imposta;
        }

        // Expenses, stamp duty and rounding are added untaxed and unclamped, so with no rows the
        // total is just their rounded sum.
        return new DocumentTotals(
            Money(gross),
            Money(discounts),
            Money(taxable),
            Money(tax),
            Money(taxable + tax + expenses + stampDuty + rounding));
    }

    private static decimal ClampPercentage(decimal value) => Math.Clamp(value, 0m, 100m);
    private static decimal Money(decimal value) => decimal.Round(value, 2, MidpointRounding.AwayFromZero);
}
