/*
 * Backs a screen of an archive's due items. It filters them by contact and state, shows a summary,
 * and loads the payment history of the selected item. Changing ContactId or State re-queries,
 * while changing Selected reloads the history and re-evaluates the commands. RefreshAsync does
 * nothing until InitializeAsync or SetArchiveAsync has set a positive archive id. The payment
 * commands open an editor or ask for confirmation, call the service, then refresh, keeping the
 * same item selected when it is still listed.
 */
using EvmeDex.Application.Contacts;
using EvmeDex.Application.Receivables;
using EvmeDex.Domain.Enums;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
namespace EvmeDex.ViewModels;

public sealed class ReceivablesViewModel : ObservableObject
{
    private readonly IReceivableService _service;
    private readonly IContactService _contacts; private readonly IPaymentEditorService _editor; private readonly IUserDialogService _dialogs; private readonly ICustomerStatementWindowService _statementWindow;
    /// <summary>
    /// 0 or less means no archive is chosen yet, and RefreshAsync returns without querying.
    /// </summary>
    private int _archiveId;
    private int? _contactId;
    private StatoScadenza? _state;
    private ReceivableListItem? _selected;
    private PaymentHistoryItem? _selectedPayment;
    private ReceivableSummary _summary = new(0, 0, 0, 0,0);
    private string _statusMessage = string.Empty;
    /// <summary>
    /// Each history load takes the next number and discards its result if a later load has started
    /// meanwhile.
    /// </summary>
    private int _historyLoad;

    public ReceivablesViewModel(IReceivableService service, IContactService contacts, IPaymentEditorService editor, IUserDialogService dialogs, ICustomerStatementWindowService statementWindow)
    {
        _service = service;
        _contacts=contacts; _editor=editor; _dialogs=dialogs; _statementWindow=statementWindow;
        RefreshCommand = new AsyncRelayCommand(RefreshAsync, error: ShowError);
        // Registering needs a selected item with positive Residuo that is not in Pagata state.
        RegisterPaymentCommand = new AsyncRelayCommand(RegisterPaymentAsync, () => Selected is { Residuo: > 0 } && Selected.Stato != StatoScadenza.Pagata, ShowError);
        // Editing needs both a selected item and a payment that is not cancelled, whereas
        // cancelling needs only the payment.
        EditPaymentCommand=new AsyncRelayCommand(EditPaymentAsync,()=>Selected!=null&&SelectedPayment is {Annullato:false},ShowError);
        CancelPaymentCommand=new AsyncRelayCommand(CancelPaymentAsync,()=>SelectedPayment is {Annullato:false},ShowError);
        CustomerStatementCommand=new AsyncRelayCommand(ShowStatementAsync,()=>Selected!=null,ShowError);
    }

    public ObservableCollection<ReceivableListItem> Items { get; } = [];
    public ObservableCollection<EvmeDex.Application.Contacts.ContactListItem> Contacts { get; } = [];
    public ObservableCollection<PaymentHistoryItem> PaymentHistory { get; } = [];
    /// <summary>
    /// A leading null entry lets the filter pass no state to the search; the entries that follow
    /// are every StatoScadenza value.
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<StatoScadenza?> States { get; } = new System.Collections.Generic.List<StatoScadenza?> { null }.Concat(Enum.GetValues<StatoScadenza>().Cast<StatoScadenza?>()).ToArray();

    /// <summary>
    /// The refresh is started without being awaited, and RefreshSafeAsync reports its own errors
    /// through ShowError.
    /// </summary>
    public int? ContactId { get => _contactId; set { if (SetProperty(ref _contactId, value)) RefreshSafeAsync(); } }
    public StatoScadenza? State { get => _state; set { if (SetProperty(ref _state, value)) RefreshSafeAsync(); } }
    /// <summary>
    /// The history load is fire-and-forget, so several quick selection changes can overlap; the
    /// load counter keeps only the newest result.
    /// </summary>
    public ReceivableListItem? Selected { get => _selected; set { if (SetProperty(ref _selected, value)) { NotifyCommands(); LoadHistorySafeAsync(); } } }
    public PaymentHistoryItem? SelectedPayment { get => _selectedPayment; set { if (SetProperty(ref _selectedPayment, value)) NotifyCommands(); } }
    public ReceivableSummary Summary { get => _summary; private set => SetProperty(ref _summary, value); }
    public string StatusMessage { get => _statusMessage; private set => SetProperty(ref _statusMessage, value); }

    public AsyncRelayCommand RefreshCommand { get; }
    public AsyncRelayCommand RegisterPaymentCommand { get; }
    public AsyncRelayCommand EditPaymentCommand { get; }
    public AsyncRelayCommand CancelPaymentCommand { get; }
    public AsyncRelayCommand CustomerStatementCommand { get; }

    public async Task InitializeAsync(int archiveId)
    {
        _archiveId = archiveId;
        // Contacts are fetched only on the first call, and later initializations and
        // SetArchiveAsync reuse the list.
        if (Contacts.Count==0) foreach(var x in await _contacts.SearchAsync()) Contacts.Add(x);
        await RefreshAsync();
    }
    public async Task SetArchiveAsync(int archiveId)
    {
        _archiveId = archiveId;
        await RefreshAsync();
    }
    private async Task RefreshAsync()
    {
        if (_archiveId <= 0) return;
        // Selection is restored by matching IdScadenza against the reloaded items. When the item
        // is gone, Selected becomes null, which also empties the history.
        var selectedId = Selected?.IdScadenza;
        var result = await _service.SearchAsync(_archiveId, ContactId, State);
        Items.Clear();
        foreach (var item in result.Items) Items.Add(item);
        Summary = result.Summary;
        Selected = Items.FirstOrDefault(x => x.IdScadenza == selectedId);
        StatusMessage = $"{Items.Count} scadenze";
    }
    /// <summary>
    /// History and payment selection are cleared before the null check, so deselecting leaves an
    /// empty history. A load overtaken by a newer selection adds nothing.
    /// </summary>
    private async Task LoadHistorySafeAsync(){try{var load=++_historyLoad;PaymentHistory.Clear();SelectedPayment=null;if(Selected==null)return;var history=await _service.GetPaymentHistoryAsync(Selected.IdScadenza);if(load!=_historyLoad)return;foreach(var x in history)PaymentHistory.Add(x);}catch(Exception ex){ShowError(ex);}}
    private async Task RefreshSafeAsync() { try { await RefreshAsync(); } catch (Exception ex) { ShowError(ex); } }
    private async Task RegisterPaymentAsync()
    {
        if (Selected == null) return;
        // A new payment defaults to the full remaining amount. The list is refreshed only when the
        // editor reports a save.
        var dto=new PaymentEditDto{IdScadenza=Selected.IdScadenza,IdContatto=Selected.IdContatto,Importo=Selected.Residuo};
        if(await _editor.EditAsync(dto))await RefreshAsync();
    }
    /// <summary>
    /// Every field of the chosen history row, including IdPagamento, is copied so that the editor
    /// works on that existing payment.
    /// </summary>
    private async Task EditPaymentAsync(){if(Selected==null||SelectedPayment==null)return;var p=SelectedPayment;var dto=new PaymentEditDto{IdPagamento=p.IdPagamento,IdScadenza=Selected.IdScadenza,IdContatto=Selected.IdContatto,Data=p.Data,Importo=p.Importo,Metodo=p.Metodo,Riferimento=p.Riferimento,Note=p.Note};if(await _editor.EditAsync(dto))await RefreshAsync();}
    /// <summary>
    /// Nothing changes unless the user confirms. After the service call, the refresh updates the
    /// totals and states.
    /// </summary>
    private async Task CancelPaymentAsync(){if(SelectedPayment==null||!_dialogs.Confirm("Annullare il pagamento selezionato? Lo storico sarà conservato.","Pagamenti"))return;await _service.CancelPaymentAsync(SelectedPayment.IdPagamento);await RefreshAsync();}
    /// <summary>
    /// All four CanExecute predicates read Selected or SelectedPayment, so both setters call this.
    /// </summary>
    private void NotifyCommands() { RegisterPaymentCommand.NotifyCanExecuteChanged(); EditPaymentCommand.NotifyCanExecuteChanged(); CancelPaymentCommand.NotifyCanExecuteChanged(); CustomerStatementCommand.NotifyCanExecuteChanged(); }
    /// <summary>
    /// The statement is opened for the selected item's contact within the current archive.
    /// </summary>
    private async Task ShowStatementAsync(){if(Selected!=null)await _statementWindow.ShowAsync(Selected.IdContatto,_archiveId);}
    /// <summary>
    /// Failures from the commands and from the unawaited refresh and history loads all surface here
    /// as an error dialog.
    /// </summary>
    private void ShowError(Exception ex)=>_dialogs.ShowError(ex.Message,"Scadenzario");
}
