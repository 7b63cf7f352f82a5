/*
 * Lists the invoices of one archive and sends the list's actions to the invoice, editor, preview
 * and XML services. SetArchiveAsync sets the archive and loads the list. Each selection-based
 * command is enabled according to the selected item's state and type, and is re-evaluated whenever
 * Selected changes. Every action that changes data refreshes the list, which clears Selected.
 * Deleting removes drafts physically. For an issued invoice with no active credit note, it offers
 * to issue a credit note instead. Any other document only gets a warning.
 */
using System.Collections.ObjectModel;
using EvmeDex.Application.Invoices;
using EvmeDex.Application.Output;
using EvmeDex.Domain.Enums;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;

namespace EvmeDex.ViewModels;

public sealed class InvoicesViewModel : ObservableObject
{
    private readonly IInvoiceService service;
    private readonly IInvoiceEditorService editor;
    private readonly IUserDialogService dialogs;
    private readonly IDocumentPreviewService preview;
    private readonly IInvoiceXmlExportService xml;
    /// <summary>
    /// The archive id stays 0 until SetArchiveAsync runs, and a value of 0 or less blocks both New
    /// and Refresh.
    /// </summary>
    private int archiveId;
    private InvoiceListItem? selected;
    private string search = string.Empty;
    private string status = string.Empty;

    public InvoicesViewModel(
        IInvoiceService service,
        IInvoiceEditorService editor,
        IUserDialogService dialogs,
        IDocumentPreviewService preview,
        IInvoiceXmlExportService xml)
    {
        this.service = service; this.editor = editor; this.dialogs = dialogs; this.preview = preview; this.xml = xml;
        RefreshCommand = new(RefreshAsync, null, ShowError);
        NewCommand = new(() => EditAsync(null), () => archiveId > 0, ShowError);
        // Edit and Issue are limited to drafts of type Fattura, so credit notes are never edited
        // or issued from here.
        EditCommand = new(() => EditAsync(Selected?.IdFattura), () => Selected is { Stato: StatoFattura.Bozza, Tipo: TipoFattura.Fattura }, ShowError);
        IssueCommand = new(IssueAsync, () => Selected is { Stato: StatoFattura.Bozza, Tipo: TipoFattura.Fattura }, ShowError);
        DeleteCommand = new(DeleteAsync, () => Selected is not null, ShowError);
        // A credit note is offered only for an issued Fattura that has no active credit note yet.
        CreateCreditNoteCommand = new(CreateCreditNoteAsync, () => Selected is { Stato: StatoFattura.Emessa, Tipo: TipoFattura.Fattura, HaNotaCreditoAttiva: false }, ShowError);
        PreviewCommand = new(PreviewAsync, () => Selected is not null, ShowError);
        // XML export is open to issued documents of any type, credit notes included.
        XmlCommand = new(ExportXmlAsync, () => Selected?.Stato == StatoFattura.Emessa, ShowError);
    }

    public ObservableCollection<InvoiceListItem> Items { get; } = new();

    public InvoiceListItem? Selected
    {
        get => selected;
        set
        {
            if (SetProperty(ref selected, value))
                NotifyCommands();
        }
    }

    public string SearchText { get => search; set => SetProperty(ref search, value); }
    public string StatusMessage { get => status; set => SetProperty(ref status, value); }
    public AsyncRelayCommand RefreshCommand { get; }
    public AsyncRelayCommand NewCommand { get; }
    public AsyncRelayCommand EditCommand { get; }
    public AsyncRelayCommand IssueCommand { get; }
    public AsyncRelayCommand DeleteCommand { get; }
    public AsyncRelayCommand CreateCreditNoteCommand { get; }
    public AsyncRelayCommand PreviewCommand { get; }
    public AsyncRelayCommand XmlCommand { get; }

    public async Task SetArchiveAsync(int archiveId)
    {
        // NewCommand depends only on the archive, so it is the one command re-evaluated here.
        this.archiveId = archiveId; NewCommand.NotifyCanExecuteChanged(); await RefreshAsync();
    }

    private async Task RefreshAsync()
    {
        // With no archive set, the method returns and Items keeps its previous contents.
        if (archiveId <= 0) return;
        var data = await service.SearchAsync(archiveId, SearchText);
        Items.Clear(); foreach (var item in data) Items.Add(item);
        // Selected is reset through the property, so the selection-based commands are disabled
        // again. For example, 12 results give the status "12 documenti".
        Selected = null; StatusMessage = $"{data.Count} documenti";
    }

    /// <summary>
    /// The list is reloaded only when the editor reports true.
    /// </summary>
    private async Task EditAsync(int? id) { if (await editor.EditAsync(archiveId, id)) await RefreshAsync(); }

    private async Task IssueAsync()
    {
        if (Selected is null || !dialogs.Confirm("Emettere la fattura e generare le scadenze?", "Fatture")) return;
        // The invoice is issued with CancellationToken.None, so the call cannot be cancelled from
        // here.
        await service.IssueAsync(Selected.IdFattura, CancellationToken.None); await RefreshAsync();
    }

    private async Task DeleteAsync()
    {
        if (Selected is null) return;
        if (Selected.Stato == StatoFattura.Bozza)
        {
            if (!dialogs.Confirm("Eliminare definitivamente la bozza?", "Fatture")) return;

            // La cancellazione fisica è riservata alle bozze.
            await service.DeleteDraftAsync(Selected.IdFattura);
            await RefreshAsync();
            return;
        }

        // Un documento emesso non viene cancellato: si genera una nota di credito.
        if (Selected is { Stato: StatoFattura.Emessa, Tipo: TipoFattura.Fattura,
                          HaNotaCreditoAttiva: false } &&
            dialogs.Confirm("Questo documento non può essere eliminato perché è stato emesso. " +
                            "Genero la nota di credito?", "Fatture"))
        {
            // This path skips the second confirmation that CreateCreditNoteAsync asks for, because
            // the user has already agreed here.
            await CreateCreditNoteCoreAsync(Selected.IdFattura);
            return;
        }

        // Execution gets here when the credit note was declined or the document is not eligible.
        // The warning is shown only when it is not eligible, so declining ends without a message.
        if (Selected is not { Stato: StatoFattura.Emessa, Tipo: TipoFattura.Fattura,
                              HaNotaCreditoAttiva: false })
        {
            dialogs.ShowWarning("Questo documento non può essere eliminato.", "Fatture");
        }
    }

    private async Task CreateCreditNoteAsync()
    {
        if (Selected is null) return;
        if (!dialogs.Confirm("Emettere una nota di credito completa? " +
                             "Il documento sarà numerato immediatamente e inserito nello scadenzario con importo negativo.",
                             "Nota di credito")) return;
        // Selected is read after the awaited confirmation, so the id comes from the item selected
        // at that moment.
        await CreateCreditNoteCoreAsync(Selected.IdFattura);
    }

    private async Task CreateCreditNoteCoreAsync(int invoiceId)
    {
        // The service returns the new credit note's id. After the refresh, that id is used to
        // select it; if the current search filter hides it, Selected stays null.
        var id = await service.CreateCreditNoteAsync(invoiceId);
        await RefreshAsync();
        Selected = Items.FirstOrDefault(x => x.IdFattura == id);
        StatusMessage = $"Nota di credito emessa (ID {id})";
    }

    private async Task PreviewAsync() { if (Selected is not null) await preview.ShowAsync(DocumentOutputKind.Fattura, Selected.IdFattura); }

    private async Task ExportXmlAsync()
    {
        if (Selected is null) return;
        var path = await xml.ExportAsync(Selected.IdFattura, Selected.Numero, Selected.Data);
        // A null path skips both the refresh and the status message.
        if (path is not null) { await RefreshAsync(); StatusMessage = "XML salvato: " + path; }
    }

    private void NotifyCommands()
    {
        // NewCommand and RefreshCommand are left out because neither depends on Selected.
        EditCommand.NotifyCanExecuteChanged(); IssueCommand.NotifyCanExecuteChanged(); DeleteCommand.NotifyCanExecuteChanged(); CreateCreditNoteCommand.NotifyCanExecuteChanged(); PreviewCommand.NotifyCanExecuteChanged(); XmlCommand.NotifyCanExecuteChanged();
    }

    private void ShowError(Exception exception) => dialogs.ShowError(exception.Message, "Fatture");
}
