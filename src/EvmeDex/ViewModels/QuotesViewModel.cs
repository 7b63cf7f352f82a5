/*
 * Lists the quotes of one archive and runs actions on the selected quote. SetArchiveAsync stores
 * the archive id and loads the list. RefreshAsync searches by text and state filter, replaces
 * Quotes, clears the selection and writes a count into StatusMessage. Each action calls a service
 * and then RefreshAsync, so the selection is cleared afterwards. Preview and a cancelled edit are
 * the exceptions and do not refresh. Commands are enabled according to the archive id and the
 * selected quote's state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using EvmeDex.Application.Output;
using EvmeDex.Application.Quotes;
using EvmeDex.Domain.Enums;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;

namespace EvmeDex.ViewModels;

public sealed class QuotesViewModel : ObservableObject {
    private readonly IQuoteService _service;
    private readonly IQuoteEditorService _editor;
    private readonly IUserDialogService _dialogs;
    private readonly IDocumentPreviewService _preview;
    /// <summary>
    /// Stays 0 until SetArchiveAsync runs. Any value of zero or below turns RefreshAsync into a
    /// no-op and disables New.
    /// </summary>
    private int _archiveId;
    private QuoteListItem? _selected;
    private string _searchText = string.Empty;
    private StatoPreventivo? _stateFilter;
    private string _statusMessage = string.Empty;

    public QuotesViewModel(IQuoteService service, IQuoteEditorService editor,
        IUserDialogService dialogs, IDocumentPreviewService preview) {
        _service = service;
        _editor = editor;
        _dialogs = dialogs;
        _preview = preview;
        Quotes = new ObservableCollection<QuoteListItem>();
        // The leading null entry stands for "no state filter".
        StateFilters = [null, .. Enum.GetValues<StatoPreventivo>()
            .Cast<StatoPreventivo?>()];
        RefreshCommand = new AsyncRelayCommand(RefreshAsync, null, ShowError);
        NewCommand = new AsyncRelayCommand(() => EditAsync(null), () => _archiveId > 0, ShowError);
        EditCommand = new AsyncRelayCommand(() => EditAsync(Selected?.IdPreventivo),
            () => Selected is not null, ShowError);
        DeleteCommand = new AsyncRelayCommand(DeleteAsync, () => Selected is not null, ShowError);
        DuplicateCommand = new AsyncRelayCommand(DuplicateAsync, () => Selected is not null, ShowError);
        // Both conversions are enabled only when the selected quote's state is Accettato.
        ConvertToDdtCommand = new AsyncRelayCommand(ConvertToDdtAsync,
            () => Selected?.Stato == StatoPreventivo.Accettato, ShowError);
        ConvertToInvoiceCommand = new AsyncRelayCommand(ConvertToInvoiceAsync,
            () => Selected?.Stato == StatoPreventivo.Accettato, ShowError);
        PreviewCommand = new AsyncRelayCommand(PreviewAsync, () => Selected is not null, ShowError);
    }

    public ObservableCollection<QuoteListItem> Quotes { get; }
    public IReadOnlyList<StatoPreventivo?> StateFilters { get; }

    public QuoteListItem? Selected {
        get => _selected;
        set {
            if (SetProperty(ref _selected, value)) {
                NotifyCommands();
            }
        }
    }

    /// <summary>
    /// Changing the search text does not refresh the list; it is used on the next RefreshAsync
    /// call. A StateFilter change, by contrast, refreshes at once.
    /// </summary>
    public string SearchText { get => _searchText; set => SetProperty(ref _searchText, value); }

    public StatoPreventivo? StateFilter {
        get => _stateFilter;
        set {
            if (SetProperty(ref _stateFilter, value)) {
                // A setter cannot await, so the refresh is started and left running, and
                // RefreshSafeAsync shows any exception instead of losing it.
                _ = RefreshSafeAsync();
            }
        }
    }

    public string StatusMessage { get => _statusMessage; private set => SetProperty(ref _statusMessage, value); }

    public AsyncRelayCommand RefreshCommand { get; }
    public AsyncRelayCommand NewCommand { get; }
    public AsyncRelayCommand EditCommand { get; }
    public AsyncRelayCommand DeleteCommand { get; }
    public AsyncRelayCommand DuplicateCommand { get; }
    public AsyncRelayCommand ConvertToDdtCommand { get; }
    public AsyncRelayCommand ConvertToInvoiceCommand { get; }
    public AsyncRelayCommand PreviewCommand { get; }

    public async Task SetArchiveAsync(int archiveId) {
        _archiveId = archiveId;
        // Re-checks New before loading, because its condition reads _archiveId.
        NewCommand.NotifyCanExecuteChanged();
        await RefreshAsync();
    }

    public async Task RefreshAsync() {
        if (_archiveId <= 0) {
            return;
        }

        var result = await _service.SearchAsync(_archiveId, SearchText, StateFilter);
        // Clears only after the search returns, so the old list stays visible while the query
        // runs.
        Quotes.Clear();
        foreach (var item in result) {
            Quotes.Add(item);
        }

        // Clearing the selection disables the commands that need a selected quote.
        Selected = null;
        StatusMessage = $"{result.Count} preventivi";
    }

    private async Task RefreshSafeAsync() {
        try {
            await RefreshAsync();
        }
        catch (Exception ex) {
            ShowError(ex);
        }
    }

    private async Task EditAsync(int? id) {
        // Refreshes only when the editor returns true; a false result leaves the list as it is.
        if (await _editor.EditAsync(_archiveId, id)) {
            await RefreshAsync();
        }
    }

    private async Task DeleteAsync() {
        // Does nothing when the user declines the confirmation.
        if (Selected is null || !_dialogs.Confirm("Eliminare la bozza selezionata?", "Preventivi")) {
            return;
        }

        await _service.DeleteAsync(Selected.IdPreventivo);
        await RefreshAsync();
    }

    private async Task DuplicateAsync() {
        if (Selected is null) {
            return;
        }

        var id = await _service.DuplicateAsync(Selected.IdPreventivo);
        await RefreshAsync();
        // Set after RefreshAsync so that it replaces the count message written there.
        StatusMessage = $"Creata copia in bozza (ID {id})";
    }

    private async Task ConvertToDdtAsync() {
        if (Selected is null) {
            return;
        }

        var id = await _service.ConvertToDdtAsync(Selected.IdPreventivo);
        await RefreshAsync();
        StatusMessage = $"DDT in bozza creato (ID {id})";
    }

    private async Task ConvertToInvoiceAsync() {
        if (Selected is null) {
            return;
        }

        var id = await _service.ConvertToInvoiceAsync(Selected.IdPreventivo);
        await RefreshAsync();
        StatusMessage = $"Fattura in bozza creata (ID {id})";
    }

    private async Task PreviewAsync() {
        if (Selected is not null) {
            // Preview does not change data, so the list is not refreshed.
            await _preview.ShowAsync(DocumentOutputKind.Preventivo, Selected.IdPreventivo);
        }
    }

    private void NotifyCommands() {
        EditCommand.NotifyCanExecuteChanged();
        DeleteCommand.NotifyCanExecuteChanged();
        DuplicateCommand.NotifyCanExecuteChanged();
        ConvertToDdtCommand.NotifyCanExecuteChanged();
        ConvertToInvoiceCommand.NotifyCanExecuteChanged();
        PreviewCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Shows only the exception's message, under the title "Preventivi".
    /// </summary>
    private void ShowError(Exception ex) => _dialogs.ShowError(ex.Message, "Preventivi");
}
