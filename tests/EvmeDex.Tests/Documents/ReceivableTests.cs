/*
 * Checks receivables built from issued invoices in a freshly started document data set. It covers
 * searching instalments by customer and state with a summary, and registering, editing and
 * cancelling partial payments while the history is kept. It also covers a customer statement with
 * its totals. Each test invoice comes from DocumentTestData with a total of 299, and its payment
 * type code sets how many instalments it gets and when they fall due.
 */
using EvmeDex.Application.Receivables;
using EvmeDex.Domain.Entities;
using EvmeDex.Domain.Enums;
using EvmeDex.Tests.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using static EvmeDex.Tests.Documents.DocumentTestData;

namespace EvmeDex.Tests.Documents;

public sealed class ReceivableTests
{
    [Fact]
    public async Task Receivables_are_searched_by_customer_and_state_with_the_summary()
    {
        await using var data = await CreateAsync();
        var receivables = data.Services.GetRequiredService<IReceivableService>();
        // Dated 90 days ago with BON30, this invoice's single instalment fell due 60 days ago and
        // is the only overdue one.
        await data.IssuedInvoiceAsync(data.Invoice("BON30", DateTime.Today.AddDays(-90)));
        // BON3060 splits this invoice into two instalments, so Rossi has three instalments in all.
        await data.IssuedInvoiceAsync(data.Invoice("BON3060"));
        await data.IssuedInvoiceAsync(data.Invoice("CONT", customer: data.Bianchi));

        // Across all customers, 897 is three invoices of 299 and 299 is the overdue part. Nothing
        // is collected yet, and there are four instalments, one of them overdue.
        Assert.Equal(new ReceivableSummary(897m, 299m, 0m, 4, 1), (await receivables.SearchAsync(data.Archive)).Summary);
        var rossi = await receivables.SearchAsync(data.Archive, data.Rossi);
        // For Rossi alone, two invoices give 598, with the same overdue 299, among three
        // instalments.
        Assert.Equal((3, new ReceivableSummary(598m, 299m, 0m, 3, 1)), (rossi.Items.Count, rossi.Summary));
        var overdue = (await receivables.SearchAsync(data.Archive, data.Rossi, StatoScadenza.Scaduta)).Items.Single();
        // 90 days back plus 30 gives a due date 60 days ago and 60 days of delay, with the full
        // 299 still owed.
        Assert.Equal((DateTime.Today.AddDays(-60), 299m, 60), (overdue.DataScadenza, overdue.Residuo, overdue.GiorniRitardo));
        // Bianchi's CONT instalment counts as open, not overdue.
        Assert.Equal(["Bianchi S.n.c."], (await receivables.SearchAsync(data.Archive, data.Bianchi, StatoScadenza.Aperta)).Items.Select(x => x.Cliente));
        Assert.Empty((await receivables.SearchAsync(data.Archive, data.Bianchi, StatoScadenza.Scaduta)).Items);
    }

    [Fact]
    public async Task Payments_are_registered_in_parts_edited_and_cancelled_with_the_history_kept()
    {
        await using var data = await CreateAsync();
        var receivables = data.Services.GetRequiredService<IReceivableService>();
        await data.IssuedInvoiceAsync(data.Invoice("CONT"));
        // A CONT invoice has exactly one instalment, and every payment below goes to it.
        var dueId = (await receivables.SearchAsync(data.Archive)).Items.Single().IdScadenza;
        async Task<(StatoScadenza, decimal)> Due() { var x = (await receivables.SearchAsync(data.Archive)).Items.Single(); return (x.Stato, x.Residuo); }
        PaymentEditDto Pay(decimal amount) => new() { IdScadenza = dueId, Importo = amount, Metodo = "Bonifico" };

        var part = await receivables.RegisterPaymentAsync(Pay(100m));
        // 299 - 100 leaves 199, so the instalment is partly paid.
        Assert.Equal((StatoScadenza.ParzialmentePagata, 199m), await Due());
        // A payment above the 199 left is refused, and the message starts with the residual still
        // available.
        Assert.StartsWith("L'importo supera il residuo disponibile di 199", (await Assert.ThrowsAsync<InvalidOperationException>(() => receivables.RegisterPaymentAsync(Pay(200m)))).Message);
        // A zero amount fails the required-fields check. Neither refused payment changes the
        // instalment.
        Assert.Equal("Scadenza, data e importo positivo sono obbligatori.", (await Assert.ThrowsAsync<InvalidOperationException>(() => receivables.RegisterPaymentAsync(Pay(0m)))).Message);
        Assert.Equal((StatoScadenza.ParzialmentePagata, 199m), await Due());
        var rest = await receivables.RegisterPaymentAsync(Pay(199m));
        // The remaining 199 settles the instalment exactly.
        Assert.Equal((StatoScadenza.Pagata, 0m), await Due());

        part.Importo = 80m;
        // Registering a payment that already has an id edits it, so 299 - 80 - 199 leaves 20.
        await receivables.RegisterPaymentAsync(part);
        Assert.Equal((StatoScadenza.ParzialmentePagata, 20m), await Due());
        // Cancelling the 199 payment gives back its amount, 299 - 80 = 219, but keeps the payment
        // on record.
        await receivables.CancelPaymentAsync(rest.IdPagamento);
        Assert.Equal((StatoScadenza.ParzialmentePagata, 219m), await Due());
        // The history still holds both payments, with the cancelled one flagged.
        Assert.Equal([(part.IdPagamento, 80m, false), (rest.IdPagamento, 199m, true)],
            (await receivables.GetPaymentHistoryAsync(dueId)).OrderBy(x => x.IdPagamento).Select(x => (x.IdPagamento, x.Importo, x.Annullato)));
        // Only the uncancelled 80 counts as collected, and the invoice's paid and residual amounts
        // follow the instalment.
        Assert.Equal(80m, (await receivables.SearchAsync(data.Archive)).Summary.TotaleIncassato);
        var invoice = (await data.Invoices.SearchAsync(data.Archive, "")).Single();
        Assert.Equal((299m, 80m, 219m), (invoice.TotaleDocumento, invoice.Pagato, invoice.Residuo));
    }

    [Fact]
    public async Task Customer_statement_gives_invoices_payments_and_totals()
    {
        await using var data = await CreateAsync();
        var receivables = data.Services.GetRequiredService<IReceivableService>();
        await data.IssuedInvoiceAsync(data.Invoice("BON30", DateTime.Today.AddDays(-90)));
        await data.IssuedInvoiceAsync(data.Invoice("CONT"));
        await data.IssuedInvoiceAsync(data.Invoice("CONT", customer: data.Bianchi));
        // Rossi's two instalments come back with the overdue BON30 one first and the CONT one
        // second, which the comment below relies on.
        var dues = (await receivables.SearchAsync(data.Archive, data.Rossi)).Items;
        var split = await receivables.RegisterPaymentAsync(new PaymentEditDto { IdScadenza = dues[1].IdScadenza, Importo = 100m });
        // This 50 on the overdue instalment is cancelled at once, so it shows in the statement but
        // adds nothing to the totals.
        var cancelled = await receivables.RegisterPaymentAsync(new PaymentEditDto { IdScadenza = dues[0].IdScadenza, Importo = 50m });
        await receivables.CancelPaymentAsync(cancelled.IdPagamento);
        // The first payment also covers 20 of the overdue instalment, and a draft carries an
        // instalment of its own.
        var draft = (await data.Invoices.SaveAsync(data.Invoice("CONT"))).IdFattura;
        // A separate context writes these changes straight to the tables, bypassing the receivable
        // service. It is disposed before the service reads again.
        await using (var db = data.Services.CreateContext())
        {
            (await db.Pagamenti.SingleAsync(x => x.IdPagamento == split.IdPagamento)).Importo = 120m;
            db.AllocazioniPagamento.Add(new AllocazionePagamento { IdPagamento = split.IdPagamento, IdScadenza = dues[0].IdScadenza, Importo = 20m });
            db.Scadenze.Add(new Scadenza { IdContatto = data.Rossi, IdFattura = draft, DataScadenza = DateTime.Today, Importo = 299m });
            await db.SaveChangesAsync();
        }
        split.Importo = 90m;
        // Editing the payment down to 90 through the service leaves the hand-made 20 allocation in
        // place, as the totals below show.
        await receivables.RegisterPaymentAsync(split);

        var statement = await receivables.GetCustomerStatementAsync(data.Rossi, data.Archive);

        // 598 covers the two issued invoices but not the draft, and 110 = 90 + 20 is collected.
        // 488 = 598 - 110 is still owed, and 279 = 299 - 20 is left on the overdue instalment.
        Assert.Equal(("Rossi S.r.l.", new CustomerStatementSummary(598m, 110m, 488m, 279m)), (statement.Cliente, statement.Summary));
        // Three instalments are listed: one for each of the two issued invoices, plus the one
        // added for the draft.
        Assert.Equal(3, statement.Scadenze.Count);
        // Both payments appear, including the cancelled 50.
        Assert.Equal([false, true], statement.Pagamenti.OrderBy(x => x.IdPagamento).Select(x => x.Annullato));
    }
}
