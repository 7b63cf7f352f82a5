/*
 * Backs the payment registration dialog. Initialize loads the DTO to edit, SaveCommand sends it to
 * the receivable service, and RequestClose asks the view to close with true after a save or false
 * on cancel.
 */
using EvmeDex.Application.Receivables;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;

namespace EvmeDex.ViewModels;

public sealed class PaymentEditViewModel : ObservableObject
{
    private readonly IReceivableService _service;
    private readonly IUserDialogService _dialogs;
    private bool _isBusy;
    private PaymentEditDto _model = new();
    public event Action<bool>? RequestClose;

    public PaymentEditViewModel(IReceivableService service, IUserDialogService dialogs)
    {
        _service = service;
        _dialogs = dialogs;
        SaveCommand = new AsyncRelayCommand(SaveAsync, () => !IsBusy, ex => _dialogs.ShowError(ex.Message, "Registrazione pagamento"));
        CancelCommand = new RelayCommand(() => RequestClose?.Invoke(false));
    }

    public PaymentEditDto Model { get => _model; private set => SetProperty(ref _model, value); }
    public bool IsBusy
    {
        get => _isBusy;
        private set
        {
            if (SetProperty(ref _isBusy, value))
                SaveCommand.NotifyCanExecuteChanged();
        }
    }
    public AsyncRelayCommand SaveCommand { get; }
    public RelayCommand CancelCommand { get; }

    public void Initialize(PaymentEditDto payment)
        => Model = payment;

    private async Task SaveAsync()
    {
        IsBusy = true;
        try
        {
            // Model is replaced by the DTO the service returns. RequestClose(true) fires only when
            // the call succeeds, so an exception leaves the dialog open while finally clears
            // IsBusy and enables saving again.
            Model = await _service.RegisterPaymentAsync(Model);
            RequestClose?.Invoke(true);
        }
        finally
        {
            IsBusy = false;
        }
    }
}
