/*
 * Drives the view models and services as the running program wires them, checking dependency
 * lifetimes, archive switching, demo-mode numbering limits, command availability, editor totals
 * and validation, error logging and out-of-order loads. InitializeAsync must run before any test:
 * it builds the provider with the preferences and dialog overrides and reads the one seeded
 * archive. DisposeAsync releases the provider and the SQLite pools before deleting the temporary
 * directory. RecordingDialogs collects every error and warning shown, and its Answer decides every
 * confirmation.
 */
using Calvilor.Licensing.Client.Wpf;
using EvmeDex.Application.Archives;
using EvmeDex.Application.Company;
using EvmeDex.Application.Contacts;
using EvmeDex.Application.DeliveryNotes;
using EvmeDex.Application.Documents;
using EvmeDex.Application.Invoices;
using EvmeDex.Application.Licensing;
using EvmeDex.Application.Output;
using EvmeDex.Application.Payments;
using EvmeDex.Application.Quotes;
using EvmeDex.Application.Receivables;
using EvmeDex.Application.Taxes;
using EvmeDex.Domain.Enums;
using EvmeDex.Infrastructure.Persistence;
using EvmeDex.Services;
using EvmeDex.Services.Application;
using EvmeDex.Tests.Infrastructure;
using EvmeDex.Stubs.Dpapi;
using EvmeDex.ViewModels;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;

namespace EvmeDex.Tests.Program;

/// <summary>
/// The program's own registration, with what a run on Linux adds after it: a temporary database,
/// the DPAPI stand-in, a temporary licence directory and preferences file, and a recording double
/// for the person at the screen.
/// </summary>
public sealed class ProgramTests : IAsyncLifetime
{
    /// <summary>
    /// Holds the preferences file and is removed in DisposeAsync.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("evmedex-program-").FullName;
    private readonly RecordingDialogs _dialogs = new();
    private ServiceProvider _services = null!;
    private int _archive;

    private string PreferencesPath => Path.Combine(_dir, "ultimo-archivio.txt");
    private T Get<T>() where T : notnull => _services.GetRequiredService<T>();

    public async Task InitializeAsync()
    {
        // These registrations come after the program's own, so the later singletons are the ones
        // GetRequiredService returns.
        _services = await TestDatabase.CreateServicesAsync(services => services
            .AddSingleton<IUserPreferencesService>(new UserPreferencesService(PreferencesPath))
            .AddSingleton<IUserDialogService>(_dialogs));
        // Single assumes the seeded database has exactly one archive.
        _archive = (await Get<IArchiveService>().GetAvailableAsync()).Single().IdArchivio;
    }

    public async Task DisposeAsync()
    {
        await _services.DisposeAsync();
        // Pooled SQLite connections can keep database files open; clearing the pools closes them
        // before files are deleted.
        SqliteConnection.ClearAllPools();
        Directory.Delete(_dir, true);
    }

    [Fact]
    public async Task Registration_resolves_the_main_window_and_a_fresh_model_for_every_dialog_in_demo_mode()
    {
        var main = Get<MainWindowViewModel>();

        // The main window model is a singleton, while each dialog model listed must be a new
        // instance on every resolution.
        Assert.Same(main, Get<MainWindowViewModel>());
        foreach (var dialog in new[] { typeof(QuoteEditViewModel), typeof(DeliveryNoteEditViewModel), typeof(InvoiceEditViewModel), typeof(ContactEditViewModel),
                     typeof(PaymentEditViewModel), typeof(CustomerStatementViewModel), typeof(EmailComposeViewModel) })
            Assert.NotSame(_services.GetRequiredService(dialog), _services.GetRequiredService(dialog));
        // One object serves both licensing interfaces, so status and management always agree.
        Assert.Same(Get<IProductLicenseStatusProvider>(), Get<IProductLicenseManagementService>());
        Assert.StartsWith("Modalità DEMO", main.LicenseStatus);
        Assert.True(Directory.Exists(Get<ProductLicensingClient>().LicenseDirectory));
        // The licensing company details come from the seeded company settings.
        var company = await Get<LicensingProductOptions>().CompanyDetailsProvider!(CancellationToken.None);
        Assert.Equal(("EvmeDex Demo S.r.l.", "01234567890"), (company!.CompanyName, company.VatNumber));
    }

    [Fact]
    public async Task Switching_the_archive_remembers_the_year_and_reloads_every_archive_screen()
    {
        var contact = await NewContactAsync();
        var current = (await Get<IArchiveService>().GetAvailableAsync()).Single();
        var other = await Get<IArchiveService>().CreateAsync(current.Anno + 1);
        await Get<IQuoteService>().SaveAsync(new QuoteEditDto { IdArchivio = _archive, IdContatto = contact, Righe = [new() { Descrizione = "Posa", PrezzoUnitario = 10 }] });
        await Get<IDeliveryNoteService>().SaveAsync(DeliveryNote(contact));
        var invoice = await Get<IInvoiceService>().SaveAsync(await InvoiceAsync(contact));
        await Get<IInvoiceService>().IssueAsync(invoice.IdFattura);
        var main = Get<MainWindowViewModel>();

        // Selecting the other archive and then the current one forces a reload into the archive
        // that holds the documents.
        main.SelectedArchive = other;
        main.SelectedArchive = current;
        // Screens reload asynchronously; poll every 20 ms for at most 500 tries, about 10 s, until
        // the receivables list fills.
        for (var wait = 0; wait < 500 && main.Receivables.Items.Count == 0; wait++) await Task.Delay(20);

        // A fresh preferences service reads the file, proving the year was written to disk.
        Assert.Equal(current.Anno, new UserPreferencesService(PreferencesPath).GetLastArchiveYear());
        Assert.Single(main.Quotes.Quotes);
        Assert.Single(main.DeliveryNotes.Items);
        Assert.Single(main.Invoices.Items);
        Assert.Single(main.Receivables.Items);
        Assert.Empty(_dialogs.Errors);
    }

    [Fact]
    public async Task Delivery_notes_and_invoices_issue_in_demo_mode_until_ten_of_a_kind_are_numbered()
    {
        var contact = await NewContactAsync();
        // Eleven drafts of each kind are saved; saving is not limited, only issuing.
        for (var i = 0; i < 11; i++)
        {
            await Get<IDeliveryNoteService>().SaveAsync(DeliveryNote(contact));
            await Get<IInvoiceService>().SaveAsync(await InvoiceAsync(contact));
        }
        var notes = Get<DeliveryNotesViewModel>();
        var invoices = Get<InvoicesViewModel>();
        await notes.SetArchiveAsync(_archive);
        await invoices.SetArchiveAsync(_archive);

        // Each pass issues the first remaining draft; the eleventh attempt of each kind is refused
        // with a dialog error rather than an exception.
        for (var i = 0; i < 11; i++)
        {
            notes.Selected = notes.Items.First(x => x.Stato == StatoDdt.Bozza);
            await notes.IssueCommand.ExecuteAsync();
            invoices.Selected = invoices.Items.First(x => x.Stato == StatoFattura.Bozza);
            await invoices.IssueCommand.ExecuteAsync();
        }

        // Ten of each kind got a number and the eleventh stayed a draft.
        Assert.Equal(10, notes.Items.Count(x => x.Numero is not null));
        Assert.Equal(10, invoices.Items.Count(x => x.Numero is not null));
        Assert.Equal(["La versione senza licenza consente al massimo 10 DDT. Attivare la licenza per continuare.",
            "La versione senza licenza consente al massimo 10 fatture. Attivare la licenza per continuare."], _dialogs.Errors);
        // Invoicing already issued delivery notes still works at the limit, since it only creates
        // a draft invoice.
        foreach (var note in notes.Items.Where(x => x.Stato == StatoDdt.Emesso).Take(2)) note.Selezionato = true;
        await notes.CreateInvoiceCommand.ExecuteAsync();
        Assert.StartsWith("Fattura in bozza creata (ID ", notes.StatusMessage);
    }

    /// <summary>
    /// Each note is "state contact [ticked *] [invoiced f]"; selected is an index or -1.
    /// </summary>
    [Theory]
    [InlineData("E1", 0, true)]
    [InlineData("B1", 0, false)]
    [InlineData("E1f", 0, false)]
    [InlineData("E1", -1, false)]
    [InlineData("E1* E1* B1", 2, true)]
    [InlineData("E1* E2* E1", 2, false)]
    public async Task Delivery_notes_are_invoiced_together_only_when_issued_not_invoiced_and_of_one_customer(string items, int selected, bool allowed)
    {
        var notes = Get<DeliveryNotesViewModel>();
        await notes.SetArchiveAsync(_archive);
        // Ids follow the position from 1; E means issued, anything else draft; the second
        // character is the contact id digit; f sets the invoiced count to 1 and * ticks the item.
        foreach (var (code, id) in items.Split(' ').Select((x, i) => (x, i + 1)))
            notes.Items.Add(new DeliveryNoteListItem(id, code[1] - '0', null, DateTime.Today, "Cliente", null, null, code[0] == 'E' ? StatoDdt.Emesso : StatoDdt.Bozza,
                code.Contains('f') ? 1 : 0, null) { Selezionato = code.Contains('*') });
        // Ticked issued notes of one customer allow invoicing even while a draft is selected, as
        // E1* E1* B1 shows; ticked notes of contacts 1 and 2 block it.
        notes.Selected = selected < 0 ? null : notes.Items[selected];

        // Items are added after SetArchiveAsync has loaded the empty archive, and only CanExecute
        // is checked, so the command never runs.
        Assert.Equal(allowed, notes.CreateInvoiceCommand.CanExecute(null));
    }

    /// <summary>
    /// Expected: edit, issue, credit note, XML, and whether delete warns that it cannot delete.
    /// </summary>
    [Theory]
    [InlineData(StatoFattura.Bozza, TipoFattura.Fattura, false, "TTFFF")]
    [InlineData(StatoFattura.Emessa, TipoFattura.Fattura, false, "FFTTF")]
    [InlineData(StatoFattura.Emessa, TipoFattura.Fattura, true, "FFFTT")]
    [InlineData(StatoFattura.Emessa, TipoFattura.NotaCredito, false, "FFFTT")]
    public async Task Invoice_commands_follow_the_state_and_kind_of_the_selected_document(StatoFattura state, TipoFattura kind, bool credited, string expected)
    {
        var invoices = Get<InvoicesViewModel>();
        // A hand-built list item that is not stored in the database; the last argument marks it as
        // already credited.
        invoices.Selected = new InvoiceListItem(1, 1, DateTime.Today, "Cliente", 100, 0, 100, state, false, false, kind, null, credited);
        // Confirm returns false, so a delete that asks for confirmation does nothing; only a
        // refused delete shows a warning.
        _dialogs.Answer = false;

        await invoices.DeleteCommand.ExecuteAsync();

        // Letters follow the order edit, issue, credit note, XML, delete warning; an issued,
        // credited invoice gives FFFTT: only XML stays enabled and delete warns.
        var actual = new[] { invoices.EditCommand, invoices.IssueCommand, invoices.CreateCreditNoteCommand, invoices.XmlCommand }.Select(x => x.CanExecute(null))
            .Append(_dialogs.Warnings.Count == 1);
        Assert.Equal(expected, string.Concat(actual.Select(x => x ? 'T' : 'F')));
    }

    [Fact]
    public async Task Quote_editor_totals_take_each_rows_rate_the_expenses_and_follow_row_changes()
    {
        var rates = await Get<IVatRateService>().GetAllAsync();
        // The contact's default rate is IVA10, so new rows start at 10%.
        var contact = await NewContactAsync(rates.Single(x => x.Codice == "IVA10").IdAliquotaIva);
        var editor = Get<QuoteEditViewModel>();
        bool? closed = null;
        editor.RequestClose += x => closed = x;
        await editor.InitializeAsync(_archive, null);
        editor.SelectedContact = editor.Contacts.Single(x => x.IdContatto == contact);

        editor.AddRowCommand.Execute(null);
        (editor.Rows[0].Descrizione, editor.Rows[0].Quantita, editor.Rows[0].PrezzoUnitario) = ("Consulenza", 2, 50);
        // Row 0 is 2 × 50 = 100; its duplicate is then switched to IVA4.
        editor.DuplicateRowCommand.Execute(null);
        editor.Rows[1].IdAliquotaIva = rates.Single(x => x.Codice == "IVA4").IdAliquotaIva;
        editor.Model.Spese = 5;
        editor.RecalculateCommand.Execute(null);

        // Net 200, VAT 10 + 4 = 14, total 200 + 14 + 5 expenses = 219, the expenses adding no VAT
        // here.
        Assert.Equal((200m, 14m, 219m), (editor.Model.TotaleImponibile, editor.Model.TotaleIva, editor.Model.TotaleDocumento));
        editor.SelectedRow = editor.Rows[0];
        editor.RemoveRowCommand.Execute(null);
        // Removing the 10% row leaves 100 net, 4 VAT and 100 + 4 + 5 = 109.
        Assert.Equal((4m, 109m), (editor.Model.TotaleIva, editor.Model.TotaleDocumento));
        await editor.SaveCommand.ExecuteAsync();
        // RequestClose with true is raised only after a successful save.
        Assert.True(closed);
        Assert.Equal(109m, (await Get<IQuoteService>().GetAsync(editor.Model.IdPreventivo))!.TotaleDocumento);
    }

    [Fact]
    public async Task Contact_editor_shows_every_validator_message_then_saves_and_the_list_deletes_it()
    {
        var editor = Get<ContactEditViewModel>();
        bool? closed = null;
        editor.RequestClose += x => closed = x;
        await editor.InitializeAsync(null);
        (editor.Model.TipoSoggetto, editor.Model.Nome, editor.Model.Email) = (TipoSoggetto.PersonaFisica, "Mario", "mario.rossi");

        await editor.SaveCommand.ExecuteAsync();
        // The validator messages are joined by new lines into one warning, and the window stays
        // open.
        Assert.Equal(["Nome e cognome sono obbligatori per una persona fisica." + Environment.NewLine + "L’indirizzo email non è valido."], _dialogs.Warnings);
        Assert.Null(closed);

        (editor.Model.Cognome, editor.Model.Email, editor.Model.IdAliquotaIvaPredefinita) = ("Rossi", "mario@rossi.it", editor.VatRates[1].IdAliquotaIva);
        // With surname, a valid email and the second VAT rate set, the save goes through.
        await editor.SaveCommand.ExecuteAsync();
        Assert.True(closed);
        var contacts = Get<ContactsViewModel>();
        await contacts.RefreshAsync();
        contacts.SelectedContact = contacts.Contacts.Single();
        // The chosen default VAT rate is stored and shown in the contacts list.
        Assert.Equal(editor.VatRates[1].IdAliquotaIva, contacts.SelectedContact.IdAliquotaIvaPredefinita);
        // Answer defaults to true, so the delete confirmation is accepted.
        await contacts.DeleteCommand.ExecuteAsync();
        Assert.Equal(("Contatto eliminato", 0), (contacts.StatusMessage, contacts.Contacts.Count));
    }

    [Fact]
    public async Task A_private_person_saved_through_the_editor_is_named_in_the_contacts_search_and_an_invoice()
    {
        var editor = Get<ContactEditViewModel>();
        await editor.InitializeAsync(null);
        (editor.Model.TipoSoggetto, editor.Model.Nome, editor.Model.Cognome) = (TipoSoggetto.PersonaFisica, " Mario ", "Rossi");
        await editor.SaveCommand.ExecuteAsync();

        var contact = (await Get<IContactService>().SearchAsync("rossi")).Single();
        // The stored name is the surname then the trimmed first name, and the invoice HTML uses it
        // too.
        Assert.Equal("Rossi Mario", contact.RagioneSociale);
        var invoice = await Get<IInvoiceService>().SaveAsync(await InvoiceAsync(contact.IdContatto));
        Assert.Contains("Rossi Mario", (await Get<IDocumentHtmlService>().RenderAsync(DocumentOutputKind.Fattura, invoice.IdFattura)).Html);
    }

    [Fact]
    public void Error_log_writes_the_context_and_the_exception_to_the_days_file()
    {
        // The cast requires the registered log to be the file-based one.
        var log = (FileApplicationLog)Get<IApplicationLog>();
        var context = "Prova " + Guid.NewGuid();

        log.Write(context, new InvalidOperationException("Errore di prova"));

        // One file per day, named with today's date as yyyyMMdd.
        var text = File.ReadAllText(Path.Combine(log.LogDirectory, $"EvmeDex-{DateTime.Today:yyyyMMdd}.log"));
        Assert.Contains("Contesto: " + context, text);
        Assert.Contains("System.InvalidOperationException: Errore di prova", text);
    }

    [Fact]
    public Task Payment_history_keeps_only_the_last_selection_when_an_earlier_load_ends_later() => Task.Run(() =>
    {
        // Run without the test's synchronization context, so each load goes on as soon as its result is set.
        var service = new GatedHistory();
        // The view model is built by hand so GatedHistory decides when each instalment's history
        // arrives.
        var receivables = new ReceivablesViewModel(service, Get<IContactService>(), Get<IPaymentEditorService>(), _dialogs, Get<ICustomerStatementWindowService>());
        var first = new ReceivableListItem(1, 1, "Rossi", 1, TipoFattura.Fattura, 1, DateTime.Today, 1, 1, DateTime.Today, 100m, 0m, 100m, 0, StatoScadenza.Aperta);
        var payment = new PaymentHistoryItem(1, DateTime.Today, 50m, "Bonifico", "", "", false);

        receivables.Selected = first;
        receivables.Selected = first with { IdScadenza = 2 };
        // Instalment 2, selected last, finishes first; instalment 1, selected earlier, then
        // finishes and must be ignored, leaving only payment 2.
        service.Loads[2].SetResult([payment with { IdPagamento = 2 }]);
        service.Loads[1].SetResult([payment]);

        Assert.Equal([2], receivables.PaymentHistory.Select(x => x.IdPagamento));
    });

    [Fact]
    public async Task Company_settings_load_show_every_validation_message_and_save()
    {
        var company = Get<AziendaSettingsViewModel>();
        await company.InitializeAsync();
        Assert.Equal("EvmeDex Demo S.r.l.", company.Model.RagioneSociale);
        (company.Model.RagioneSociale, company.Model.EmailSMTPServer) = ("", "");

        await company.SaveCommand.ExecuteAsync();
        // Both required fields missing give one error with the two messages on separate lines.
        Assert.Equal(["La ragione sociale è obbligatoria." + Environment.NewLine + "Il server SMTP email è obbligatorio."], _dialogs.Errors);

        (company.Model.RagioneSociale, company.Model.EmailSMTPServer, company.Model.Logo) = ("Nuova S.r.l.", "smtp.example.com", [1, 2, 3]);
        // Clearing the logo after setting bytes makes the saved Logo null.
        company.ClearLogoCommand.Execute(null);
        await company.SaveCommand.ExecuteAsync();
        var saved = await Get<IAziendaSettingsService>().GetAsync();
        Assert.Equal(("Nuova S.r.l.", null, "Dati azienda salvati"), (saved.RagioneSociale, saved.Logo, company.StatusMessage));
    }

    /// <summary>
    /// Creates a company contact with an optional default VAT rate and returns its id.
    /// </summary>
    private async Task<int> NewContactAsync(int? vatRate = null) => (await Get<IContactService>().SaveAsync(
        new ContactEditDto { RagioneSociale = "Rossi Impianti S.r.l.", Indirizzo = "Via Po 1", Comune = "Torino", IdAliquotaIvaPredefinita = vatRate })).IdContatto;

    private DeliveryNoteEditDto DeliveryNote(int contact) => new() { IdArchivio = _archive, IdContatto = contact, Righe = [new() { Descrizione = "Tubi" }] };

    private async Task<InvoiceEditDto> InvoiceAsync(int contact) => new()
    {
        IdArchivio = _archive, IdContatto = contact, Oggetto = "Lavori",
        IdTipoPagamento = (await Get<IPaymentTypeService>().GetAllAsync()).Single(x => x.Predefinito).IdTipoPagamento,
        Righe = [new DocumentRowDto { Descrizione = "Posa", PrezzoUnitario = 100 }]
    };

    /// <summary>Gives each instalment's payment history only when the test sets it.</summary>
    private sealed class GatedHistory : IReceivableService
    {
        /// <summary>
        /// Completion sources exist for instalments 1 and 2 only; any other id throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<int, TaskCompletionSource<IReadOnlyList<PaymentHistoryItem>>> Loads { get; } = new() { [1] = new(), [2] = new() };
        public Task<IReadOnlyList<PaymentHistoryItem>> GetPaymentHistoryAsync(int dueId, CancellationToken cancellationToken = default) => Loads[dueId].Task;
        /// <summary>
        /// Every other member throws, so any unexpected call fails the test.
        /// </summary>
        public Task<ReceivableSearchResult> SearchAsync(int archiveId, int? contactId = null, StatoScadenza? state = null, DateTime? from = null, DateTime? to = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<PaymentEditDto> RegisterPaymentAsync(PaymentEditDto payment, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task CancelPaymentAsync(int paymentId, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<CustomerStatement> GetCustomerStatementAsync(int contactId, int? archiveId = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
    }

    private sealed class RecordingDialogs : IUserDialogService
    {
        public List<string> Errors { get; } = [];
        public List<string> Warnings { get; } = [];
        /// <summary>
        /// Returned by every Confirm call; true unless a test changes it.
        /// </summary>
        public bool Answer { get; set; } = true;
        public void ShowError(string message, string title) => Errors.Add(message);
        public void ShowWarning(string message, string title) => Warnings.Add(message);
        public bool Confirm(string message, string title) => Answer;
    }
}
