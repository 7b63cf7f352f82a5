using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using EvmeDex.Application.Contacts;
using EvmeDex.Application.Payments;
using EvmeDex.Application.Taxes;
using EvmeDex.Domain.Enums;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;

namespace EvmeDex.ViewModels;

/// <summary>
/// Editor for one contact; RequestClose carries true after a successful save and false on cancel.
/// </summary>
public sealed class ContactEditViewModel : ObservableObject
{
    private readonly IContactService _service;
    private readonly IPaymentTypeService _payments;
    private readonly IVatRateService _vatRates;
    private readonly IUserDialogService _dialogs;
    private bool _isBusy;
    private ContactEditDto _model = new();

    public ObservableCollection<VatRateDto> VatRates { get; } = new();
    public ObservableCollection<PaymentTypeDto> PaymentTypes { get; } = new();
    public IReadOnlyList<TipoSoggetto> SubjectTypes { get; } = Enum.GetValues<TipoSoggetto>();
    public event Action<bool>? RequestClose;

    public ContactEditViewModel(IContactService service, IPaymentTypeService payments, IVatRateService vatRates, IUserDialogService dialogs)
    {
        _service = service;
        _payments = payments;
        _vatRates = vatRates;
        _dialogs = dialogs;
        SaveCommand = new AsyncRelayCommand(SaveAsync, () => !IsBusy, ex => _dialogs.ShowError(ex.Message, "Contatto"));
        CancelCommand = new RelayCommand(() => RequestClose?.Invoke(false));
    }

    public ContactEditDto Model { get => _model; private set => SetProperty(ref _model, value); }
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

    /// <summary>
    /// The pickers for the default VAT rate and payment type are filled before the model is
    /// loaded. A null id starts a new contact; an unknown id throws.
    /// </summary>
    public async Task InitializeAsync(int? id)
    {
        foreach (var vatRate in await _vatRates.GetAllAsync()) VatRates.Add(vatRate);
        foreach (var payment in await _payments.GetAllAsync()) PaymentTypes.Add(payment);
        Model = id is null
            ? new ContactEditDto()
            : await _service.GetAsync(id.Value) ?? throw new InvalidOperationException("Contatto non trovato.");
    }

    private async Task SaveAsync()
    {
        // Every ContactValidator message is shown at once and nothing is saved while any remains.
        var errors = ContactValidator.Validate(Model);
        if (errors.Count > 0)
        {
            _dialogs.ShowWarning(string.Join(Environment.NewLine, errors), "Contatto");
            return;
        }

        // Lists, documents and FatturaPA show RagioneSociale, so a private person is named there.
        if (Model.TipoSoggetto == TipoSoggetto.PersonaFisica && string.IsNullOrWhiteSpace(Model.RagioneSociale))
            Model.RagioneSociale = $"{Model.Cognome!.Trim()} {Model.Nome!.Trim()}";

        IsBusy = true;
        try
        {
            Model = await _service.SaveAsync(Model);
            RequestClose?.Invoke(true);
        }
        finally
        {
            IsBusy = false;
        }
    }
}
