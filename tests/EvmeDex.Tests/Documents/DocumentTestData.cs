/*
 * Shared setup for the document tests. CreateAsync starts services on a test database, reads its
 * single archive, saves two customers and maps the seeded payment type codes to their ids.
 * Builders then make edit DTOs for quotes, delivery notes and invoices that point at these
 * records, and helpers save and then issue a note or an invoice. The services are resolved from
 * the provider on every access, and disposing this object disposes the provider.
 */
using EvmeDex.Application.Archives;
using EvmeDex.Application.Contacts;
using EvmeDex.Application.DeliveryNotes;
using EvmeDex.Application.Documents;
using EvmeDex.Application.Invoices;
using EvmeDex.Application.Payments;
using EvmeDex.Application.Quotes;
using EvmeDex.Domain.Enums;
using EvmeDex.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace EvmeDex.Tests.Documents;

/// <summary>A started database with its archive, two customers and the seeded payment types.</summary>
internal sealed class DocumentTestData : IAsyncDisposable
{
    /// <summary>
    /// The constructor is private, so only CreateAsync can fill the remaining properties.
    /// </summary>
    private DocumentTestData(ServiceProvider services) => Services = services;

    public ServiceProvider Services { get; }
    public int Archive { get; private set; }
    public int Rossi { get; private set; }
    public int Bianchi { get; private set; }
    /// <summary>
    /// Set by CreateAsync before the object is returned.
    /// </summary>
    public IReadOnlyDictionary<string, int> Payments { get; private set; } = null!;
    public IQuoteService Quotes => Services.GetRequiredService<IQuoteService>();
    public IDeliveryNoteService Notes => Services.GetRequiredService<IDeliveryNoteService>();
    public IInvoiceService Invoices => Services.GetRequiredService<IInvoiceService>();

    public static async Task<DocumentTestData> CreateAsync()
    {
        var data = new DocumentTestData(await TestDatabase.CreateServicesAsync());
        var contacts = data.Services.GetRequiredService<IContactService>();
        // Single throws unless exactly one archive is available.
        data.Archive = (await data.Services.GetRequiredService<IArchiveService>().GetAvailableAsync()).Single().IdArchivio;
        // Rossi has a full address and a VAT number, and delivery notes copy this address as their
        // destination.
        data.Rossi = (await contacts.SaveAsync(new ContactEditDto { RagioneSociale = "Rossi S.r.l.", Indirizzo = "Via Roma 1", Cap = "20100", Comune = "Milano", Provincia = "MI", PartitaIva = "01234567890" })).IdContatto;
        // Bianchi has only a street and a city.
        data.Bianchi = (await contacts.SaveAsync(new ContactEditDto { RagioneSociale = "Bianchi S.n.c.", Indirizzo = "Via Po 2", Comune = "Torino" })).IdContatto;
        // Keys are payment type codes such as BON30, BON3060 and CONT; a duplicate code would make
        // ToDictionary throw.
        data.Payments = (await data.Services.GetRequiredService<IPaymentTypeService>().GetAllAsync()).ToDictionary(x => x.Codice, x => x.IdTipoPagamento);
        return data;
    }

    /// <summary>
    /// VAT defaults to 22 % when no rate is given.
    /// </summary>
    public static DocumentRowDto Row(string text, decimal quantity, decimal price, decimal vat = 22m) =>
        new() { Descrizione = text, Quantita = quantity, PrezzoUnitario = price, AliquotaIva = vat };

    public QuoteEditDto Quote(StatoPreventivo state, string section = "") =>
        new() { IdArchivio = Archive, IdContatto = Rossi, IdTipoPagamento = Payments["BON30"], Sezionale = section, Stato = state, Oggetto = "Impianto", Righe = [Row("Posa", 2, 100m)] };

    public DeliveryNoteEditDto Note(int customer) =>
        new() { IdArchivio = Archive, IdContatto = customer, Causale = "Vendita", Righe = [new() { Descrizione = "Cavo", Quantita = 3, PrezzoUnitario = 10m, AliquotaIva = 22m }] };

    /// <summary>
    /// The two rows give 200 + 22 % = 244 and 50 + 10 % = 55: 250 taxable, 49 VAT and 299 in all.
    /// The date defaults to today.
    /// </summary>
    public InvoiceEditDto Invoice(string payment = "BON30", DateTime? date = null, int? customer = null) =>
        new() { IdArchivio = Archive, IdContatto = customer ?? Rossi, IdTipoPagamento = Payments[payment], Data = date ?? DateTime.Today, Oggetto = "Lavori", Righe = [Row("Posa", 2, 100m), Row("Materiale", 1, 50m, 10m)] };

    /// <summary>
    /// Saves a draft note for the customer, issues it and returns its id.
    /// </summary>
    public async Task<int> IssuedNoteAsync(int customer)
    {
        var id = (await Notes.SaveAsync(Note(customer))).IdDdt;
        await Notes.IssueAsync(id);
        return id;
    }

    /// <summary>
    /// Saves the invoice as a draft, issues it and returns its id.
    /// </summary>
    public async Task<int> IssuedInvoiceAsync(InvoiceEditDto dto)
    {
        var id = (await Invoices.SaveAsync(dto)).IdFattura;
        await Invoices.IssueAsync(id);
        return id;
    }

    public ValueTask DisposeAsync() => Services.DisposeAsync();
}

internal static class DocumentTestExtensions
{
    /// <summary>
    /// Changes the object in place and returns that same instance, so a DTO can be adjusted inside
    /// an expression.
    /// </summary>
    public static T With<T>(this T item, Action<T> change) { change(item); return item; }
}
