/*
 * Integration tests of the delivery note service on a started database from DocumentTestData. They
 * cover saving a draft, issuing it with a number, refusing faulty notes, cancelling and deleting
 * by state, and turning issued notes of one customer into a single draft invoice. Each test builds
 * its own data and disposes it at the end.
 */
using EvmeDex.Application.Contacts;
using EvmeDex.Domain.Enums;
using Microsoft.Extensions.DependencyInjection;
using static EvmeDex.Tests.Documents.DocumentTestData;

namespace EvmeDex.Tests.Documents;

public sealed class DeliveryNoteTests
{
    /// <summary>
    /// All three refused invoice creations below share this message: mixed customers, an already
    /// invoiced note, and a draft.
    /// </summary>
    private const string NotInvoiceable = "I DDT devono essere emessi, non fatturati e dello stesso cliente.";

    [Fact]
    public async Task Delivery_note_is_saved_as_draft_and_issued_with_its_number()
    {
        await using var data = await CreateAsync();
        var draft = await data.Notes.SaveAsync(data.Note(data.Rossi));
        // Note() sets no destination, so the destination is taken from Rossi's address, and a
        // draft has no number yet.
        Assert.Equal((null, StatoDdt.Bozza, "Via Roma 1", "Milano"), (draft.Numero, draft.Stato, draft.IndirizzoDestinazione, draft.ComuneDestinazione));

        await data.Notes.IssueAsync(draft.IdDdt);
        var second = await data.IssuedNoteAsync(data.Bianchi);

        var issued = await data.Notes.GetAsync(draft.IdDdt);
        // Bianchi's note is issued after Rossi's and gets 2, so numbering runs across customers
        // within the archive.
        Assert.Equal((1, StatoDdt.Emesso, 2), (issued.Numero, issued.Stato, (await data.Notes.GetAsync(second)).Numero));
        Assert.Equal("Il DDT non è in bozza.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Notes.IssueAsync(draft.IdDdt))).Message);
        Assert.Equal("Solo un DDT in bozza è modificabile.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Notes.SaveAsync(issued))).Message);
    }

    [Fact]
    public async Task A_note_without_destination_is_not_issued()
    {
        await using var data = await CreateAsync();
        // Verdi is saved with a name only, so the note has no destination to copy.
        var verdi = await data.Services.GetRequiredService<IContactService>().SaveAsync(new ContactEditDto { RagioneSociale = "Verdi S.p.A." });
        var draft = await data.Notes.SaveAsync(data.Note(verdi.IdContatto));

        Assert.Equal("Indicare destinazione e almeno una riga.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Notes.IssueAsync(draft.IdDdt))).Message);
        var stored = await data.Notes.GetAsync(draft.IdDdt);
        // A refused issue leaves the note a draft and uses up no number.
        Assert.Equal((null, StatoDdt.Bozza), (stored.Numero, stored.Stato));
    }

    [Theory]
    [InlineData("", "Inserire almeno una riga valida.")]
    [InlineData("Cavo", "Archivio e cliente sono obbligatori.")]
    public async Task A_mistake_in_a_note_is_refused_and_saves_nothing(string text, string message)
    {
        await using var data = await CreateAsync();
        // An empty description makes the only row invalid, and customer 0 stands for a missing
        // customer.
        var dto = data.Note(message.StartsWith("Archivio") ? 0 : data.Rossi).With(x => { x.Righe[0].Descrizione = text; });

        Assert.Equal(message, (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Notes.SaveAsync(dto))).Message);
        // An empty search shows that the refused save wrote nothing at all.
        Assert.Empty(await data.Notes.SearchAsync(data.Archive, ""));
    }

    [Fact]
    public async Task Issued_note_is_cancelled_unless_a_live_invoice_holds_it_and_only_a_draft_is_deleted()
    {
        await using var data = await CreateAsync();
        var issued = await data.IssuedNoteAsync(data.Rossi);
        var invoice = await data.Notes.CreateInvoiceAsync([issued], data.Payments["CONT"]);

        // While the draft invoice made from the note exists, cancelling the note is refused;
        // deleting that invoice frees it.
        Assert.Equal("Il DDT è collegato a una fattura emessa e non può essere annullato.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Notes.CancelAsync(issued))).Message);
        Assert.Equal("È possibile eliminare soltanto una bozza.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Notes.DeleteAsync(issued))).Message);
        await data.Invoices.DeleteDraftAsync(invoice);
        await data.Notes.CancelAsync(issued);
        var cancelled = await data.Notes.GetAsync(issued);
        // A cancelled note keeps its number.
        Assert.Equal((StatoDdt.Annullato, 1), (cancelled.Stato, cancelled.Numero));
        Assert.Equal("Solo un DDT emesso può essere annullato.", (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Notes.CancelAsync(issued))).Message);

        var draft = await data.Notes.SaveAsync(data.Note(data.Rossi));
        await data.Notes.DeleteAsync(draft.IdDdt);
        // After a draft is deleted, GetAsync returns null for its id.
        Assert.Null(await data.Notes.GetAsync(draft.IdDdt));
    }

    [Fact]
    public async Task Issued_notes_of_one_customer_make_one_draft_invoice_once()
    {
        await using var data = await CreateAsync();
        // Three issued notes are for Rossi, one is for Bianchi, and a further Rossi note stays a
        // draft.
        var (a, b, c, other) = (await data.IssuedNoteAsync(data.Rossi), await data.IssuedNoteAsync(data.Rossi), await data.IssuedNoteAsync(data.Rossi), await data.IssuedNoteAsync(data.Bianchi));
        var draft = (await data.Notes.SaveAsync(data.Note(data.Rossi))).IdDdt;

        var invoice = await data.Invoices.GetAsync(await data.Notes.CreateInvoiceAsync([a, b], data.Payments["CONT"]));

        // The invoice is an unnumbered draft with the given customer and payment type. Each note
        // is 3 × 10 = 30, so two notes are 60 taxable plus 22 % VAT, giving 73.20.
        Assert.Equal((StatoFattura.Bozza, null, data.Rossi, data.Payments["CONT"], 73.20m), (invoice.Stato, invoice.Numero, invoice.IdContatto, invoice.IdTipoPagamento, invoice.TotaleDocumento));
        // The linked note ids are sorted because their order is not checked.
        Assert.Equal([a, b], invoice.DdtIds.Order());
        // The rows of both notes are numbered again from 1 in the invoice.
        Assert.Equal([1, 2], invoice.Righe.Select(x => x.Ordine));
        // Sorted by id, in creation order, only a and b count a linked invoice.
        Assert.Equal([1, 1, 0, 0, 0], (await data.Notes.SearchAsync(data.Archive, "")).OrderBy(x => x.IdDdt).Select(x => x.FattureCollegate));
        // c with other mixes customers, c with a reuses an invoiced note, and draft is not issued.
        foreach (int[] ids in new int[][] { [c, other], [c, a], [draft] })
            Assert.Equal(NotInvoiceable, (await Assert.ThrowsAsync<InvalidOperationException>(() => data.Notes.CreateInvoiceAsync(ids, data.Payments["CONT"]))).Message);
    }
}
