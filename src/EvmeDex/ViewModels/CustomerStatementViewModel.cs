/*
 * Loads a customer statement for one contact and archive and previews the same pair as the
 * SituazioneCliente document. InitializeAsync must run first, because until then PreviewCommand
 * sends ids of 0.
 */
using System.Threading.Tasks;
using EvmeDex.Application.Output;
using EvmeDex.Application.Receivables;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;

namespace EvmeDex.ViewModels;

public sealed class CustomerStatementViewModel : ObservableObject
{
    private readonly IReceivableService service;
    private readonly IDocumentPreviewService preview;
    private CustomerStatement? statement;
    private int contactId;
    private int archiveId;
    public CustomerStatement? Statement { get => statement; private set => SetProperty(ref statement, value); }
    public AsyncRelayCommand PreviewCommand { get; }

    public CustomerStatementViewModel(IReceivableService service, IDocumentPreviewService preview)
    {
        this.service = service;
        this.preview = preview;
        // Reads the fields when it runs, so it uses the ids from the latest InitializeAsync call.
        PreviewCommand = new AsyncRelayCommand(async () =>
            await preview.ShowAsync(DocumentOutputKind.SituazioneCliente, contactId, archiveId));
    }

    public async Task InitializeAsync(int contact, int archive)
    {
        // The ids are stored before the load is awaited, so they are set even if loading the
        // statement fails.
        contactId = contact;
        archiveId = archive;
        Statement = await service.GetCustomerStatementAsync(contact, archive);
    }
}
