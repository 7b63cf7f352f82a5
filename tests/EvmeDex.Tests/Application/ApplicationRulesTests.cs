/*
 * Unit tests of application rules that need no database: row and document totals, due dates and
 * instalment amounts, contact validation messages, and the equality of a delivery note list item.
 * Each service is built directly with new, or called statically, so each test checks only that
 * rule.
 */
using EvmeDex.Application.Contacts;
using EvmeDex.Application.DeliveryNotes;
using EvmeDex.Application.Documents;
using EvmeDex.Application.Payments;
using EvmeDex.Domain.Enums;

namespace EvmeDex.Tests.Application;

public sealed class DocumentCalculationTests
{
    private readonly DocumentCalculationService _service = new();

    [Fact]
    public void Calculates_line_and_global_discount_then_document_amounts()
    {
        // Row 1 is 100 less 10 % = 90; row 2 is 3 × 0.125 = 0.375, which is rounded before any
        // discount.
        var rows = new List<DocumentRowDto> { new() { Quantita = 1, PrezzoUnitario = 100m, ScontoPercentuale = 10m, AliquotaIva = 22m }, new() { Quantita = 3, PrezzoUnitario = 0.125m, AliquotaIva = 0m } };

        // The 5 % global discount is taken after each line discount: 90 less 5 % gives 85.50, so
        // row 1's VAT is 22 % of 85.50, which is 18.81.
        var totals = _service.Calculate(rows, 5m, 10m, 2m, -0.01m);

        // Ordine is set from each row's position in the list, starting at 1.
        Assert.Equal([1, 2], rows.Select(x => x.Ordine));
        Assert.Equal(85.50m, rows[0].Imponibile);
        Assert.Equal(18.81m, rows[0].Imposta);
        Assert.Equal(0.36m, rows[1].Imponibile); // 0.375 rounds half away to 0.38, less 5 % = 0.36
        // The totals are 100.38 gross, 14.52 of discounts (100 − 85.50 plus 0.38 − 0.36), 85.86
        // taxable and 18.81 VAT. The last three arguments are then added: 85.86 + 18.81 + 10 + 2 −
        // 0.01 = 116.66.
        Assert.Equal(new DocumentTotals(100.38m, 14.52m, 85.86m, 18.81m, 116.66m), totals);
    }

    [Theory]
    [InlineData(150, -20, 0, 0)]
    [InlineData(-10, 250, 100, 100)]
    public void Clamps_percentages_to_0_100(decimal discount, decimal vat, decimal taxable, decimal tax)
    {
        // A 150 % discount becomes 100 and leaves nothing taxable, while −20 % VAT becomes 0. A
        // −10 % discount becomes 0 and leaves 100 taxable, while 250 % VAT becomes 100 and gives a
        // tax of 100.
        var rows = new List<DocumentRowDto> { new() { Quantita = 1, PrezzoUnitario = 100m, ScontoPercentuale = discount, AliquotaIva = vat } };

        var totals = _service.Calculate(rows, 0, 0, 0, 0);

        Assert.Equal(taxable, totals.TotaleImponibile);
        Assert.Equal(tax, totals.TotaleIva);
    }
}

public sealed class PaymentScheduleCalculatorTests
{
    /// <summary>
    /// The date is 15 January. Thirty days later is 14 February, and another thirty days, across a
    /// 28-day February, is 16 March.
    /// </summary>
    private static readonly DateTime Date = new(2026, 1, 15);
    private readonly PaymentScheduleCalculator _calculator = new();

    [Theory]
    [InlineData(1, 0, 30, "2026-01-15")]
    [InlineData(1, 30, 30, "2026-02-14")]
    [InlineData(2, 30, 30, "2026-02-14,2026-03-16")]
    public void Seed_payment_types_give_their_due_dates(int count, int firstDays, int period, string expected)
    {
        var plan = _calculator.Calculate(Date, 100m, new PaymentTypeDto { NumeroRate = count, GiorniPrimaScadenza = firstDays, PeriodicitaRateGiorni = period });

        // With no first-day offset, the single due date is the document date itself.
        Assert.Equal(expected.Split(',').Select(DateTime.Parse), plan.Select(x => x.DueDate));
        // Instalments are numbered from 1 up to NumeroRate.
        Assert.Equal(Enumerable.Range(1, count), plan.Select(x => x.Number));
    }

    [Theory]
    [InlineData(true, TipoCalcoloScadenza.GiorniDaDataDocumento)]
    [InlineData(false, TipoCalcoloScadenza.FineMese)]
    public void End_of_month_moves_every_due_date(bool fineMese, TipoCalcoloScadenza kind)
    {
        // Either the FineMese flag or the FineMese calculation kind is enough to put every due
        // date on the last day of its month, which here gives 28 February and 31 March.
        var plan = _calculator.Calculate(Date, 90m, new PaymentTypeDto { NumeroRate = 2, GiorniPrimaScadenza = 30, PeriodicitaRateGiorni = 30, FineMese = fineMese, TipoCalcoloScadenza = kind });

        Assert.Equal([new DateTime(2026, 2, 28), new DateTime(2026, 3, 31)], plan.Select(x => x.DueDate));
    }

    [Fact]
    public void Remainder_cent_goes_on_the_last_instalment()
    {
        var plan = _calculator.Calculate(Date, 100m, new PaymentTypeDto { NumeroRate = 3, PeriodicitaRateGiorni = 30 });

        // 100 / 3 gives 33.33 twice, and the last instalment takes the rest: 100 − 66.66 = 33.34.
        Assert.Equal([33.33m, 33.33m, 33.34m], plan.Select(x => x.Amount));
    }
}

public sealed class ValidatorTests
{
    /// <summary>
    /// Each row expects exactly one message or none. "a@" and "p@" raise no address message, so
    /// only the six-character code is reported. A private person with an empty company name passes,
    /// because the contact editor fills that name from surname and name at save.
    /// </summary>
    [Theory]
    [InlineData(TipoSoggetto.Azienda, "", "Mario", "Rossi", null, null, null, "La ragione sociale è obbligatoria per un’azienda.")]
    [InlineData(TipoSoggetto.PersonaFisica, "ACME", "Mario", " ", null, null, null, "Nome e cognome sono obbligatori per una persona fisica.")]
    [InlineData(TipoSoggetto.Azienda, "ACME", null, null, "mario.rossi", null, null, "L’indirizzo email non è valido.")]
    [InlineData(TipoSoggetto.Azienda, "ACME", null, null, null, "pec", null, "L’indirizzo PEC non è valido.")]
    [InlineData(TipoSoggetto.Azienda, "ACME", null, null, "a@", "p@", "ABC123", "Il codice destinatario deve contenere 7 caratteri.")]
    [InlineData(TipoSoggetto.PersonaFisica, "", "Mario", "Rossi", "a@b", "", "ABC1234", null)]
    public void Contact_rules(TipoSoggetto kind, string name, string? first, string? last, string? email, string? pec, string? code, string? expected)
    {
        var errors = ContactValidator.Validate(new ContactEditDto { TipoSoggetto = kind, RagioneSociale = name, Nome = first, Cognome = last, Email = email, Pec = pec, CodiceDestinatario = code });

        // The whole list is compared, so an extra message makes the row fail.
        Assert.Equal(expected is null ? [] : [expected], errors);
    }
}

public sealed class DeliveryNoteListItemTests
{
    [Fact]
    public void Ticking_an_item_with_a_handler_keeps_its_equality_and_hash()
    {
        // Every call builds a new, equal record, so the comparisons below are by value and not by
        // reference.
        static DeliveryNoteListItem Item() => new(1, 2, 3, new DateTime(2026, 1, 15), "Rossi", null, null, StatoDdt.Emesso, 0, null);
        var ticked = Item();
        ticked.PropertyChanged += (_, _) => { };
        ticked.Selezionato = true;

        // Neither the ticked flag nor the attached handler takes part in equality or the hash,
        // while a different Numero does.
        Assert.Equal(Item(), ticked);
        Assert.Equal(Item().GetHashCode(), ticked.GetHashCode());
        Assert.NotEqual(Item() with { Numero = 4 }, ticked);
    }
}
