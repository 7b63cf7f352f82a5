/*
 * Integration tests of the invoice service on DocumentTestData. They cover totals recomputed from
 * the rows at save, deletion limited to drafts, issuing with a number, due dates and invoiced
 * notes, a single credit note per invoice, and refused edits that leave the stored invoice as it
 * was.
 */
using EvmeDex.Application.Receivables;
using EvmeDex.Domain.Enums;
using Microsoft.Extensions.DependencyInjection;
using static EvmeDex.Tests.Documents.DocumentTestData;

namespace EvmeDex.Tests.Documents;

public sealed class InvoiceTests
{
    [Fact]
    public async Task Invoice_is_saved_as_draft_with_totals_from_its_rows_and_only_a_draft_is_deleted()
    {
        await using var data = await CreateAsync();
        // The totals given by the caller are wrong on purpose, to show that the service ignores
        // them.
        var dto = data.Invoice().With(x => { x.TotaleDocumento = 1m; x.Righe[0].Totale = 1m; x.Spese = 10m; x.Bollo = 2m; });

        var draft = await data.Invoices.SaveAsync(dto);

        // The totals are 250 taxable and 49 VAT, and the document total adds the 10 and the 2: 250
        // + 49 + 10 + 2 = 311.
        Assert.Equal((null, StatoFattura.Bozza, 250m, 49m, 311m), (draft.Numero, draft.Stato, draft.TotaleImponibile, draft.TotaleIva, draft.TotaleDocumento));
        // Row totals are recomputed as taxable plus VAT: 244 and 55.
        Assert.Equal([244m, 55m], (await data.Invoices.GetAsync(draft.IdFattura)).Righe.Select(x => x.Totale));
        var issued = await data.IssuedInvoiceAsync(data.Invoice());
        Assert.Equal("È possibile eliminare soltanto una bozza.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Invoices.DeleteDraftAsync(issued))).Message);
        await data.Invoices.DeleteDraftAsync(draft.IdFattura);
        // Only the issued invoice is left after the draft is deleted.
        Assert.Equal([issued], (await data.Invoices.SearchAsync(data.Archive, "")).Select(x => x.IdFattura));
    }

    [Fact]
    public async Task Issuing_numbers_the_invoice_makes_its_due_dates_and_marks_its_notes_invoiced()
    {
        await using var data = await CreateAsync();
        int[] notes = [await data.IssuedNoteAsync(data.Rossi), await data.IssuedNoteAsync(data.Rossi)];
        // BON3060 splits the total into two instalments due at 30 and 60 days.
        var id = await data.Notes.CreateInvoiceAsync(notes, data.Payments["BON3060"]);

        await data.Invoices.IssueAsync(id);

        var invoice = await data.Invoices.GetAsync(id);
        Assert.Equal((1, StatoFattura.Emessa), (invoice.Numero, invoice.Stato));
        foreach (var note in notes) Assert.Equal(StatoDdt.Fatturato, (await data.Notes.GetAsync(note)).Stato);
        var dues = (await data.Services.GetRequiredService<IReceivableService>().SearchAsync(data.Archive)).Items;
        // Two notes total 73.20, so each instalment is 36.60, due 30 and 60 days from today.
        Assert.Equal([(DateTime.Today.AddDays(30), 36.60m), (DateTime.Today.AddDays(60), 36.60m)], dues.Select(x => (x.DataScadenza, x.Importo)));
    }

    [Fact]
    public async Task Credit_note_reverses_an_issued_invoice_once_with_its_own_number_and_due_dates()
    {
        await using var data = await CreateAsync();
        var invoice = await data.IssuedInvoiceAsync(data.Invoice());
        var draft = await data.Invoices.SaveAsync(data.Invoice());

        // The credit note is created already issued.
        var credit = await data.Invoices.GetAsync(await data.Invoices.CreateCreditNoteAsync(invoice));

        // It gets number 2 after invoice 1, because the draft holds no number. Its total is the
        // negated 299.
        Assert.Equal((TipoFattura.NotaCredito, 2, StatoFattura.Emessa, invoice, -299m), (credit.Tipo, credit.Numero, credit.Stato, credit.IdFatturaOrigine, credit.TotaleDocumento));
        // Each row keeps its price, and its quantity and total are negated.
        Assert.Equal([(-2m, -244m), (-1m, -55m)], credit.Righe.Select(x => (x.Quantita, x.Totale)));
        var due = (await data.Services.GetRequiredService<IReceivableService>().SearchAsync(data.Archive)).Items.Single(x => x.IdFattura == credit.IdFattura);
        // BON30 gives the credit note one due date 30 days out, for −299.
        Assert.Equal((DateTime.Today.AddDays(30), -299m, TipoFattura.NotaCredito), (due.DataScadenza, due.Importo, due.TipoDocumento));
        Assert.True((await data.Invoices.SearchAsync(data.Archive, "")).Single(x => x.IdFattura == invoice).HaNotaCreditoAttiva);
        // A second credit note for the same invoice is refused, and so is one from a draft.
        Assert.Equal("Per questa fattura esiste già una nota di credito attiva.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Invoices.CreateCreditNoteAsync(invoice))).Message);
        Assert.Equal("La nota di credito può essere emessa solo da una fattura emessa.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Invoices.CreateCreditNoteAsync(draft.IdFattura))).Message);
    }

    [Theory]
    [InlineData("", "Inserire almeno una riga valida; per IVA zero indicare la natura.")]
    [InlineData("Posa", "Cliente non trovato.")]
    public async Task A_mistake_in_an_edited_invoice_is_refused_and_changes_nothing(string text, string message)
    {
        await using var data = await CreateAsync();
        var draft = await data.Invoices.SaveAsync(data.Invoice());
        var edit = (await data.Invoices.GetAsync(draft.IdFattura)).With(x => { x.Righe[0].Descrizione = text; });
        // Id 999 matches no contact.
        if (message.StartsWith("Cliente")) edit.IdContatto = 999;

        Assert.Equal(message, (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Invoices.SaveAsync(edit))).Message);
        var stored = await data.Invoices.GetAsync(draft.IdFattura);
        // The stored draft still has its original customer, row and total.
        Assert.Equal((data.Rossi, "Posa", 2m, 299m), (stored.IdContatto, stored.Righe[0].Descrizione, stored.Righe[0].Quantita, stored.TotaleDocumento));
    }
}
