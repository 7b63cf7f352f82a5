/*
 * Tests the master-data services on a fresh, started database. It covers contact search by text
 * and active state. It also checks that contacts, payment types and VAT rates are removed when
 * nothing refers to them, but only deactivated when a document or a contact's default does. Along
 * the way it checks how codes are normalised and that duplicate or incomplete entries are refused.
 */
using EvmeDex.Application.Contacts;
using EvmeDex.Application.Payments;
using EvmeDex.Application.Taxes;
using EvmeDex.Domain.Entities;
using EvmeDex.Domain.Enums;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace EvmeDex.Tests.Infrastructure;

public sealed class MasterDataTests
{
    [Fact]
    public async Task Contacts_are_searched_by_text_and_activity()
    {
        await using var services = await TestDatabase.CreateServicesAsync();
        var contacts = services.GetRequiredService<IContactService>();
        // The name is stored trimmed, as the search results below show.
        await contacts.SaveAsync(new ContactEditDto { RagioneSociale = " Rossi Impianti S.r.l. ", PartitaIva = "01234567890" });
        // This inactive natural person is shown by its surname in the local Search helper.
        await contacts.SaveAsync(new ContactEditDto { TipoSoggetto = TipoSoggetto.PersonaFisica, Nome = "Mario", Cognome = "Rossi", Attivo = false });
        await contacts.SaveAsync(new ContactEditDto { RagioneSociale = "Bianchi S.n.c." });

        // Shows the surname for people and the company name otherwise.
        async Task<string[]> Search(string text, ContactActivityFilter filter) =>
            (await contacts.SearchAsync(text, filter)).Select(x => x.Cognome ?? x.RagioneSociale!).ToArray();

        // Text matching ignores case and finds the person's surname as well as the company name.
        Assert.Equal(["Rossi", "Rossi Impianti S.r.l."], await Search("rossi", ContactActivityFilter.Tutti));
        Assert.Equal(["Rossi Impianti S.r.l."], await Search("rossi", ContactActivityFilter.Attivi));
        Assert.Equal(["Rossi"], await Search("", ContactActivityFilter.NonAttivi));
        // A fragment of the VAT number also finds the contact.
        Assert.Equal(["Rossi Impianti S.r.l."], await Search("4567", ContactActivityFilter.Tutti));
        // Both companies are active, and only the person is not.
        Assert.Equal(2, (await contacts.SearchAsync("", ContactActivityFilter.Attivi)).Count);
    }

    [Fact]
    public async Task Contact_delete_removes_one_no_document_uses_and_deactivates_one_a_document_uses()
    {
        await using var services = await TestDatabase.CreateServicesAsync();
        var contacts = services.GetRequiredService<IContactService>();
        var free = await contacts.SaveAsync(new ContactEditDto { RagioneSociale = "Libero S.r.l." });
        var used = await contacts.SaveAsync(new ContactEditDto { RagioneSociale = "Usato S.r.l." });
        await using (var db = services.CreateContext())
        {
            // Adds a DDT directly for the second contact. The fresh database has a single archive,
            // so SingleAsync finds it.
            db.Ddt.Add(new Ddt { IdArchivio = (await db.Archivi.SingleAsync()).IdArchivio, IdContatto = used.IdContatto, Data = DateTime.Today, ClienteSnapshot = new() { RagioneSociale = "Usato S.r.l." } });
            await db.SaveChangesAsync();
        }

        Assert.Equal(ContactDeleteResult.Deleted, await contacts.DeleteOrDeactivateAsync(free.IdContatto));
        // The contact a DDT uses is kept but made inactive instead of being removed.
        Assert.Equal(ContactDeleteResult.Deactivated, await contacts.DeleteOrDeactivateAsync(used.IdContatto));

        var all = await contacts.SearchAsync("", ContactActivityFilter.Tutti);
        // Only the used contact remains, now inactive.
        Assert.Equal((used.IdContatto, false), (all.Single().IdContatto, all.Single().Attivo));
    }

    [Fact]
    public async Task Payment_types_are_listed_saved_deleted_when_unused_and_deactivated_when_used()
    {
        await using var services = await TestDatabase.CreateServicesAsync();
        var types = services.GetRequiredService<IPaymentTypeService>();
        var contacts = services.GetRequiredService<IContactService>();

        // Saves an inactive type with a lower-case code surrounded by spaces.
        var riba = await types.SaveAsync(new PaymentTypeDto { Codice = " riba ", Descrizione = "Ri.Ba. 60 giorni", GiorniPrimaScadenza = 60, Attivo = false });
        // The code is trimmed and upper-cased on save.
        Assert.Equal("RIBA", riba.Codice);
        Assert.Equal("BON30", (await types.GetAllAsync()).First().Codice);
        // The call with true returns four types and the call with false returns three, because
        // only the true call includes the inactive RIBA.
        Assert.Equal((4, 3), ((await types.GetAllAsync(true)).Count, (await types.GetAllAsync(false)).Count));
        // "Riba" collides with the stored RIBA, so the code uniqueness check ignores case.
        await Assert.ThrowsAsync<InvalidOperationException>(() => types.SaveAsync(new PaymentTypeDto { Codice = "Riba", Descrizione = "Doppio" }));

        var cont = (await types.GetAllAsync()).Single(x => x.Codice == "CONT");
        await contacts.SaveAsync(new ContactEditDto { RagioneSociale = "Cliente S.r.l.", IdTipoPagamentoPredefinito = cont.IdTipoPagamento });

        // True means the type was removed, since no contact uses RIBA.
        Assert.True(await types.DeleteAsync(riba.IdTipoPagamento));
        // False means CONT was only deactivated, because a contact has it as default.
        Assert.False(await types.DeleteAsync(cont.IdTipoPagamento));
        Assert.Equal(["BON30", "BON3060"], (await types.GetAllAsync(false)).Select(x => x.Codice));
        // The parameterless call still counts the now inactive CONT.
        Assert.Equal(3, (await types.GetAllAsync()).Count);
    }

    [Fact]
    public async Task Vat_rates_are_listed_saved_deleted_when_unused_and_deactivated_when_used()
    {
        await using var services = await TestDatabase.CreateServicesAsync();
        var rates = services.GetRequiredService<IVatRateService>();
        var contacts = services.GetRequiredService<IContactService>();

        // Five rates come seeded, in this order.
        Assert.Equal(["IVA22", "IVA10", "IVA5", "IVA4", "N2.2"], (await rates.GetAllAsync()).Select(x => x.Codice));
        // A zero rate without a VAT nature is refused.
        await Assert.ThrowsAsync<InvalidOperationException>(() => rates.SaveAsync(new VatRateDto { Codice = "ES", Descrizione = "Esente", Percentuale = 0m }));
        // Both the code and the nature are upper-cased on save.
        var n4 = await rates.SaveAsync(new VatRateDto { Codice = "n4", Descrizione = "Esente art. 10", Percentuale = 0m, Natura = "n4" });
        Assert.Equal(("N4", "N4"), (n4.Codice, (await rates.GetAllAsync()).Single(x => x.IdAliquotaIva == n4.IdAliquotaIva).Natura));

        var iva10 = (await rates.GetAllAsync()).Single(x => x.Codice == "IVA10");
        await contacts.SaveAsync(new ContactEditDto { RagioneSociale = "Cliente S.r.l.", IdAliquotaIvaPredefinita = iva10.IdAliquotaIva });

        Assert.True(await rates.DeleteAsync(n4.IdAliquotaIva));
        // IVA10 is a contact's default, so it is deactivated rather than deleted.
        Assert.False(await rates.DeleteAsync(iva10.IdAliquotaIva));
        Assert.Equal(["IVA22", "IVA5", "IVA4", "N2.2"], (await rates.GetAllAsync(false)).Select(x => x.Codice));
        // The count is five again, because N4 is gone and the inactive IVA10 is still counted.
        Assert.Equal(5, (await rates.GetAllAsync()).Count);
    }
}
