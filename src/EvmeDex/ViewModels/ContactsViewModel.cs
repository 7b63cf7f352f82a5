/*
 * Keeps a searchable list of contacts and the commands that act on the selected one. Each reload
 * asks IContactService for rows matching the current search text and activity filter, then
 * replaces the list and reports the count. Edit, new and delete go through the editor and dialog
 * services and reload afterwards. The statement command also needs an archive id above zero, given
 * through SetArchive. Each command hands its exceptions to ShowError.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using EvmeDex.Application.Contacts;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;

namespace EvmeDex.ViewModels;

public sealed class ContactsViewModel : ObservableObject
{
    private readonly IContactService _service;
    private readonly IContactEditorService _editor;
    private readonly IUserDialogService _dialogs;
    private readonly ICustomerStatementWindowService _statementWindow;
    /// <summary>
    /// Stays 0 until SetArchive is called, and the statement command stays disabled while it is 0
    /// or less.
    /// </summary>
    private int _archiveId;
    private ContactListItem? _selectedContact;
    private ContactActivityFilter _activityFilter;
    private string _searchText = string.Empty;
    private string _statusMessage = string.Empty;

    public ObservableCollection<ContactListItem> Contacts { get; } = new();
    public IReadOnlyList<ContactActivityFilter> ActivityFilters { get; } = Enum.GetValues<ContactActivityFilter>();

    public ContactsViewModel(
        IContactService service,
        IContactEditorService editor,
        IUserDialogService dialogs,
        ICustomerStatementWindowService statementWindow)
    {
        _service = service;
        _editor = editor;
        _dialogs = dialogs;
        _statementWindow = statementWindow;
        // The can-execute checks read SelectedContact and _archiveId, so any setter that changes
        // either must raise NotifyCanExecuteChanged on the commands that depend on it.
        RefreshCommand = new AsyncRelayCommand(RefreshAsync, error: ShowError);
        // Passes null instead of an id to the editor, the same path EditCommand uses with the
        // selected contact's id.
        NewCommand = new AsyncRelayCommand(() => EditAsync(null), error: ShowError);
        EditCommand = new AsyncRelayCommand(() => EditAsync(SelectedContact?.IdContatto), () => SelectedContact is not null, ShowError);
        DeleteCommand = new AsyncRelayCommand(DeleteAsync, () => SelectedContact is not null, ShowError);
        CustomerStatementCommand = new AsyncRelayCommand(ShowStatementAsync, () => SelectedContact is not null && _archiveId > 0, ShowError);
    }

    public ContactListItem? SelectedContact
    {
        get => _selectedContact;
        set
        {
            // The commands are re-evaluated only when the selection actually changes.
            if (SetProperty(ref _selectedContact, value))
            {
                EditCommand.NotifyCanExecuteChanged();
                DeleteCommand.NotifyCanExecuteChanged();
                CustomerStatementCommand.NotifyCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// Unlike ActivityFilter, changing the text does not reload; it is used at the next refresh.
    /// </summary>
    public string SearchText { get => _searchText; set => SetProperty(ref _searchText, value); }

    public ContactActivityFilter ActivityFilter
    {
        get => _activityFilter;
        // Changing the filter reloads at once through the refresh command, which shows any error;
        // overlapping reloads can finish in any order.
        set { if (SetProperty(ref _activityFilter, value)) _ = RefreshCommand.ExecuteAsync(); }
    }

    public string StatusMessage { get => _statusMessage; private set => SetProperty(ref _statusMessage, value); }
    public AsyncRelayCommand RefreshCommand { get; }
    public AsyncRelayCommand NewCommand { get; }
    public AsyncRelayCommand EditCommand { get; }
    public AsyncRelayCommand DeleteCommand { get; }
    public AsyncRelayCommand CustomerStatementCommand { get; }
    /// <summary>
    /// Re-evaluates the statement command because its enablement depends on the new id.
    /// </summary>
    public void SetArchive(int archiveId) { _archiveId = archiveId; CustomerStatementCommand.NotifyCanExecuteChanged(); }

    public async Task RefreshAsync()
    {
        // The search is awaited before the list is cleared, so the old rows stay visible until the
        // results arrive.
        var rows = await _service.SearchAsync(SearchText, ActivityFilter);
        Contacts.Clear();
        foreach (var row in rows) Contacts.Add(row);
        // For example, 12 rows give "12 contatti".
        StatusMessage = $"{rows.Count} contatti";
    }

    private async Task EditAsync(int? id)
    {
        // Reloads only when the editor returns true; otherwise the list is left as it is.
        if (await _editor.EditAsync(id)) await RefreshAsync();
    }

    private async Task DeleteAsync()
    {
        // Does nothing without a selection or if the user declines the confirmation.
        if (SelectedContact is null || !_dialogs.Confirm($"Eliminare o disattivare '{SelectedContact.RagioneSociale}'?", "Contatti")) return;
        var result = await _service.DeleteOrDeactivateAsync(SelectedContact.IdContatto);
        // The reload sets a count message, so the outcome message is written after it to replace
        // that message.
        await RefreshAsync();
        StatusMessage = result == ContactDeleteResult.Deleted ? "Contatto eliminato" : "Contatto utilizzato nei documenti: è stato disattivato";
    }

    private async Task ShowStatementAsync()
    {
        // Checks the selection again because it may have changed since the command was enabled.
        if (SelectedContact is not null) await _statementWindow.ShowAsync(SelectedContact.IdContatto, _archiveId);
    }

    private void ShowError(Exception ex) => _dialogs.ShowError(ex.Message, "Contatti");
}
