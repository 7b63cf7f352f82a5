/*
 * Manages the payment types list and its edit form. The list comes from the service, selecting an
 * item copies it into EditModel, and Save and Delete write through the service and then reload the
 * list. The form never edits list items directly, so unsaved changes stay in EditModel until
 * SaveAsync succeeds. A reload selects the previous item again by its id.
 */
using System.Collections.ObjectModel;
using EvmeDex.Application.Payments;
using EvmeDex.Domain.Enums;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;

namespace EvmeDex.ViewModels;

public sealed class PaymentTypesViewModel : ObservableObject
{
    private readonly IPaymentTypeService _service;
    private readonly IUserDialogService _dialogs;
    private PaymentTypeDto? _selected;
    private PaymentTypeDto _editModel = CreateNew();
    private string _statusMessage = string.Empty;
    public ObservableCollection<PaymentTypeDto> PaymentTypes { get; } = [];
    public IReadOnlyList<TipoCalcoloScadenza> CalculationTypes { get; } = Enum.GetValues<TipoCalcoloScadenza>();

    public PaymentTypesViewModel(IPaymentTypeService service, IUserDialogService dialogs)
    {
        _service = service;
        _dialogs = dialogs;
        NewCommand = new RelayCommand(New);
        SaveCommand = new AsyncRelayCommand(SaveAsync, null, ShowError);
        DeleteCommand = new AsyncRelayCommand(DeleteAsync, () => Selected is not null, ShowError);
        RefreshCommand = new AsyncRelayCommand(RefreshAsync, null, ShowError);
    }

    public PaymentTypeDto? Selected
    {
        get => _selected;
        set
        {
            if (!SetProperty(ref _selected, value)) return;
            // A null selection keeps the current EditModel, which lets New clear the selection and
            // still show its fresh form.
            if (value is not null) EditModel = Clone(value);
            DeleteCommand.NotifyCanExecuteChanged();
        }
    }

    public PaymentTypeDto EditModel { get => _editModel; private set => SetProperty(ref _editModel, value); }
    public string StatusMessage { get => _statusMessage; private set => SetProperty(ref _statusMessage, value); }
    public RelayCommand NewCommand { get; }
    public AsyncRelayCommand SaveCommand { get; }
    public AsyncRelayCommand DeleteCommand { get; }
    public AsyncRelayCommand RefreshCommand { get; }

    public Task InitializeAsync(CancellationToken cancellationToken = default)
        => RefreshAsync(cancellationToken);

    private Task RefreshAsync()
        => RefreshAsync(CancellationToken.None);

    private async Task RefreshAsync(CancellationToken cancellationToken)
    {
        // This is 0 when nothing is selected, so after the reload the first item is chosen unless
        // one has id 0. Selecting again replaces EditModel with a new copy, so unsaved edits are
        // discarded.
        var selectedId = Selected?.IdTipoPagamento ?? 0;
        var items = await _service.GetAllAsync(true, cancellationToken);
        PaymentTypes.Clear();
        foreach (var item in items) PaymentTypes.Add(item);
        Selected = PaymentTypes.FirstOrDefault(x => x.IdTipoPagamento == selectedId) ?? PaymentTypes.FirstOrDefault();
        StatusMessage = $"{items.Count} tipi di pagamento";
    }

    private void New() { Selected = null; EditModel = CreateNew(); StatusMessage = "Nuovo tipo di pagamento"; }
    private async Task SaveAsync()
    {
        var saved = await _service.SaveAsync(EditModel);
        await RefreshAsync();
        // If the saved id isn't in the reloaded list, Selected becomes null and EditModel keeps
        // the copy made during the reload.
        Selected = PaymentTypes.FirstOrDefault(x => x.IdTipoPagamento == saved.IdTipoPagamento);
        StatusMessage = "Tipo di pagamento salvato";
    }

    private async Task DeleteAsync()
    {
        if (Selected is null || !_dialogs.Confirm("Eliminare '" + Selected.Descrizione + "'?", "Tipi pagamento")) return;
        var deleted = await _service.DeleteAsync(Selected.IdTipoPagamento);
        await RefreshAsync();
        // False from the service means the type was kept and deactivated rather than removed, as
        // the status text reports.
        StatusMessage = deleted ? "Tipo di pagamento eliminato" : "Tipo già utilizzato: è stato disattivato";
    }

    private void ShowError(Exception exception) => _dialogs.ShowError(exception.Message, "Tipi pagamento");

    /// <summary>
    /// Defaults for a new type: active, one installment, 30 days between installments, and due
    /// dates by TipoCalcoloScadenza.GiorniDaDataDocumento.
    /// </summary>
    private static PaymentTypeDto CreateNew() => new()
    {
        Attivo = true,
        NumeroRate = 1,
        PeriodicitaRateGiorni = 30,
        TipoCalcoloScadenza = TipoCalcoloScadenza.GiorniDaDataDocumento
    };

    /// <summary>
    /// Copies each field by hand, so any property added to PaymentTypeDto is lost from edits unless
    /// it is also copied here.
    /// </summary>
    private static PaymentTypeDto Clone(PaymentTypeDto source) => new()
    {
        IdTipoPagamento = source.IdTipoPagamento,
        Codice = source.Codice,
        Descrizione = source.Descrizione,
        Attivo = source.Attivo,
        NumeroRate = source.NumeroRate,
        GiorniPrimaScadenza = source.GiorniPrimaScadenza,
        PeriodicitaRateGiorni = source.PeriodicitaRateGiorni,
        FineMese = source.FineMese,
        TipoCalcoloScadenza = source.TipoCalcoloScadenza,
        CodicePagamentoFatturaElettronica = source.CodicePagamentoFatturaElettronica,
        Note = source.Note,
        Predefinito = source.Predefinito
    };
}
