/*
 * Exercises the quote service against a freshly started document data set from
 * DocumentTestData.CreateAsync. It covers numbering as a quote leaves draft, with separate
 * sequences per sezionale and per archive, and validation that gathers every message and stores
 * nothing. It also covers which quotes may be deleted, what a duplicate is, and the one-time
 * conversion of an accepted quote into a draft delivery note and a draft invoice. Each test builds
 * its own data set, so numbering starts at 1 in every test.
 */
using EvmeDex.Application.Archives;
using EvmeDex.Application.Quotes;
using EvmeDex.Domain.Enums;
using Microsoft.Extensions.DependencyInjection;
using static EvmeDex.Tests.Documents.DocumentTestData;

namespace EvmeDex.Tests.Documents;

public sealed class QuoteTests
{
    [Fact]
    public async Task Quote_is_saved_as_draft_numbered_when_it_leaves_draft_and_edited()
    {
        await using var data = await CreateAsync();
        // The test quote's single row nets 200, and 22% on it adds 44, which gives the 244 total.
        // A draft has no number yet.
        var draft = await data.Quotes.SaveAsync(data.Quote(StatoPreventivo.Bozza));
        Assert.Equal((null, 244m), (draft.Numero, draft.TotaleDocumento));

        draft.Stato = StatoPreventivo.Inviato;
        draft.Oggetto = "Impianto elettrico";
        // Adding 50 net raises the total by 61 (50 plus 11 at the same 22%), so 244 becomes 305.
        // The saved result must carry both rows and the changed subject.
        draft.Righe.Add(Row("Collaudo", 1, 50m));
        var sent = await data.Quotes.SaveAsync(draft);
        Assert.Equal((1, 305m, 2), (sent.Numero, sent.TotaleDocumento, sent.Righe.Count));
        Assert.Equal("Impianto elettrico", (await data.Quotes.GetAsync(sent.IdPreventivo)).Oggetto);
        // Saving an already numbered quote again keeps its number instead of taking the next one.
        Assert.Equal(1, (await data.Quotes.SaveAsync(sent)).Numero);

        // Creates a second archive for last year, where quotes are numbered on their own.
        var other = await data.Services.GetRequiredService<IArchiveService>().CreateAsync(DateTime.Today.Year - 1);
        // This quote is in the same archive with an empty sezionale, so the sequence goes on to 2.
        Assert.Equal(2, (await data.Quotes.SaveAsync(data.Quote(StatoPreventivo.Inviato))).Numero);
        // The sezionale " b " is trimmed and upper-cased to "B". It starts its own sequence at 1,
        // although the archive already holds quotes 1 and 2.
        Assert.Equal((1, "B"), await Numbered(data.Quote(StatoPreventivo.Accettato, " b ")));
        // Moving the quote to last year's archive restarts numbering at 1 for the empty sezionale.
        Assert.Equal((1, ""), await Numbered(data.Quote(StatoPreventivo.Inviato).With(x => x.IdArchivio = other.IdArchivio)));

        // Saves a quote and returns only its number and sezionale, for the tuple asserts above.
        async Task<(int?, string)> Numbered(QuoteEditDto dto) { var x = await data.Quotes.SaveAsync(dto); return (x.Numero, x.Sezionale); }
    }

    [Fact]
    public async Task Quote_save_reports_every_validation_message_at_once_and_saves_nothing()
    {
        await using var data = await CreateAsync();
        // Puts five separate faults in one quote: no archive, no customer, and a validity date
        // before the quote date. It also has a row with no description, and a row whose zero
        // fourth Row argument triggers the zero-rate nature message.
        var dto = data.Quote(StatoPreventivo.Inviato).With(x => { x.IdArchivio = 0; x.IdContatto = 0; x.DataValidita = DateTime.Today.AddDays(-1); x.Righe = [Row("", 1, 10m), Row("Esente", 1, 10m, 0m)]; });

        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => data.Quotes.SaveAsync(dto));

        // The message lists the faults one per line in a fixed order, so the whole set is checked
        // and not just the first fault.
        Assert.Equal(["Selezionare l'archivio.", "Selezionare il cliente.", "La validità non può precedere la data del preventivo.",
            "Ogni riga deve avere descrizione, quantità positiva e prezzo valido.", "Indicare la natura IVA per le righe con aliquota zero."], error.Message.Split(Environment.NewLine));
        // An empty search of the archive proves the refused save left no quote behind.
        Assert.Empty(await data.Quotes.SearchAsync(data.Archive, ""));
    }

    [Theory]
    [InlineData("", "Ogni riga deve avere descrizione, quantità positiva e prezzo valido.")]
    [InlineData("Posa", "Il cliente selezionato non esiste.")]
    public async Task A_mistake_in_an_edited_quote_is_refused_and_changes_nothing(string text, string message)
    {
        await using var data = await CreateAsync();
        var saved = await data.Quotes.SaveAsync(data.Quote(StatoPreventivo.Bozza));
        var edit = await data.Quotes.GetAsync(saved.IdPreventivo);
        edit.Righe = [Row(text, 1, 70m)];
        // Only the customer case points the quote at a contact id that doesn't exist. Its row text
        // "Posa" is valid, so the customer check is what fails.
        if (message.Contains("cliente")) edit.IdContatto = 999;

        // Each case has exactly one fault, so the message is a single line.
        Assert.Equal(message, (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Quotes.SaveAsync(edit))).Message);
        var stored = await data.Quotes.GetAsync(saved.IdPreventivo);
        // The stored quote still has its original customer, single row and total, so a refused
        // edit writes nothing.
        Assert.Equal((data.Rossi, "Posa", 244m), (stored.IdContatto, stored.Righe.Single().Descrizione, stored.TotaleDocumento));
    }

    [Fact]
    public async Task Only_a_draft_without_linked_documents_is_deleted_and_a_copy_is_a_new_draft()
    {
        await using var data = await CreateAsync();
        var draft = await data.Quotes.SaveAsync(data.Quote(StatoPreventivo.Bozza));
        var sent = await data.Quotes.SaveAsync(data.Quote(StatoPreventivo.Inviato));
        var converted = await data.Quotes.SaveAsync(data.Quote(StatoPreventivo.Accettato));
        // Converting gives the accepted quote a linked delivery note, which blocks its deletion
        // below.
        await data.Quotes.ConvertToDdtAsync(converted.IdPreventivo);

        await data.Quotes.DeleteAsync(draft.IdPreventivo);
        // One quote is not a draft and the other has a linked document. Both get the same refusal.
        foreach (var id in new[] { sent.IdPreventivo, converted.IdPreventivo })
            Assert.Equal("È possibile eliminare soltanto una bozza senza documenti collegati.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Quotes.DeleteAsync(id))).Message);

        // Duplicating a numbered quote yields a new unnumbered draft that copies subject, rows and
        // total.
        var copy = await data.Quotes.GetAsync(await data.Quotes.DuplicateAsync(sent.IdPreventivo));
        Assert.Equal((null, StatoPreventivo.Bozza, "Impianto", 244m, "Posa"), (copy.Numero, copy.Stato, copy.Oggetto, copy.TotaleDocumento, copy.Righe.Single().Descrizione));
        // The deleted draft is gone and the copy is listed. Ids are sorted, so the search order
        // does not matter.
        Assert.Equal([sent.IdPreventivo, converted.IdPreventivo, copy.IdPreventivo], (await data.Quotes.SearchAsync(data.Archive, "")).Select(x => x.IdPreventivo).Order());
    }

    [Fact]
    public async Task Accepted_quote_converts_once_into_a_draft_delivery_note_and_a_draft_invoice()
    {
        await using var data = await CreateAsync();
        var quote = await data.Quotes.SaveAsync(data.Quote(StatoPreventivo.Accettato));

        // The delivery note starts as an unnumbered draft and records its source quote. It carries
        // the destination address Via Roma 1 and copies the row with its quantity of 2.
        var note = await data.Notes.GetAsync(await data.Quotes.ConvertToDdtAsync(quote.IdPreventivo));
        Assert.Equal((StatoDdt.Bozza, null, quote.IdPreventivo, "Via Roma 1", "Posa", 2m), (note.Stato, note.Numero, note.IdPreventivoOrigine, note.IndirizzoDestinazione, note.Righe.Single().Descrizione, note.Righe.Single().Quantita));
        // The invoice also starts as an unnumbered draft and carries the quote's 200 net and 244
        // total.
        var invoice = await data.Invoices.GetAsync(await data.Quotes.ConvertToInvoiceAsync(quote.IdPreventivo));
        Assert.Equal((StatoFattura.Bozza, null, quote.IdPreventivo, 244m, 200m), (invoice.Stato, invoice.Numero, invoice.IdPreventivoOrigine, invoice.TotaleDocumento, invoice.Righe.Single().Imponibile));

        // Each kind of conversion is allowed once per quote, and a second attempt is refused with
        // its own message.
        Assert.Equal("Esiste già un DDT collegato al preventivo.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Quotes.ConvertToDdtAsync(quote.IdPreventivo))).Message);
        Assert.Equal("Esiste già una fattura collegata al preventivo.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Quotes.ConvertToInvoiceAsync(quote.IdPreventivo))).Message);
        var sent = await data.Quotes.SaveAsync(data.Quote(StatoPreventivo.Inviato));
        // A sent quote is refused by both conversions with one shared message, because only
        // accepted quotes convert.
        Assert.Equal("Solo un preventivo accettato può essere convertito.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Quotes.ConvertToDdtAsync(sent.IdPreventivo))).Message);
        Assert.Equal("Solo un preventivo accettato può essere convertito.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Quotes.ConvertToInvoiceAsync(sent.IdPreventivo))).Message);
    }
}
