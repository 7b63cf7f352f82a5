/*
 * Backs the editor for a single quote. InitializeAsync fills the contact, payment-type and
 * VAT-rate lists, loads an existing quote or builds a new one for the archive, copies its rows
 * into Rows and computes totals. The row commands change Rows, and all of them except AddRow end
 * with Recalculate. Recalculate refreshes each row's VAT data from VatRates, writes Rows back into
 * Model.Righe and stores the computed totals on Model. Saving recalculates, replaces Model with
 * what the service returns and raises RequestClose(true), while Cancel raises RequestClose(false).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using EvmeDex.Application.Contacts;
using EvmeDex.Application.Documents;
using EvmeDex.Application.Payments;
using EvmeDex.Application.Quotes;
using EvmeDex.Application.Taxes;
using EvmeDex.Domain.Enums;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;

namespace EvmeDex.ViewModels;

public sealed class QuoteEditViewModel : ObservableObject {
    private readonly IQuoteService _service;
    private readonly IContactService _contacts;
    private readonly IPaymentTypeService _payments;
    private readonly IDocumentCalculationService _calculation;
    private readonly IUserDialogService _dialogs;
    private readonly IVatRateService _vatRates;
    private DocumentRowDto? _selectedRow;
    private ContactListItem? _selectedContact;
    private bool _isBusy;

    /// <summary>
    /// Starts as an empty DTO, so Model is never null before InitializeAsync runs.
    /// </summary>
    private QuoteEditDto _model = new();

    public ObservableCollection<ContactListItem> Contacts { get; } = new();
    public ObservableCollection<PaymentTypeDto> PaymentTypes { get; } = new();
    public ObservableCollection<VatRateDto> VatRates { get; } = new();
    public ObservableCollection<DocumentRowDto> Rows { get; } = new();
    public IReadOnlyList<StatoPreventivo> States { get; } =
        Enum.GetValues<StatoPreventivo>();

    public QuoteEditViewModel(
        IQuoteService service,
        IContactService contacts,
        IPaymentTypeService payments,
        IVatRateService vatRates,
        IDocumentCalculationService calculation,
        IUserDialogService dialogs) {
        _service = service;
        _contacts = contacts;
        _payments = payments;
        _vatRates = vatRates;
        _calculation = calculation;
        _dialogs = dialogs;
        // Save is disabled while IsBusy is true, and ShowError is passed to the command as its
        // error callback.
        SaveCommand = new AsyncRelayCommand(SaveAsync, () => !IsBusy, ShowError);
        CancelCommand = new(() => RequestClose?.Invoke(false));
        AddRowCommand = new(AddRow);
        // The row commands are enabled only while a row is selected, and NotifyRowCommands
        // re-checks them whenever the selection changes.
        RemoveRowCommand = new(RemoveRow, () => SelectedRow is not null);
        DuplicateRowCommand = new(DuplicateRow, () => SelectedRow is not null);
        MoveUpCommand = new(() => Move(-1), () => SelectedRow is not null);
        MoveDownCommand = new(() => Move(1), () => SelectedRow is not null);
        RecalculateCommand = new(Recalculate);
    }

    public event Action<bool>? RequestClose;

    public QuoteEditDto Model { get => _model; private set => SetProperty(ref _model, value); }

    public DocumentRowDto? SelectedRow {
        get => _selectedRow;
        set {
            if (SetProperty(ref _selectedRow, value)) {
                NotifyRowCommands();
            }
        }
    }

    public ContactListItem? SelectedContact {
        get => _selectedContact;
        set {
            // Picking a contact copies its id into the model and overwrites the payment type only
            // when the contact has a default one. Setting the contact to null leaves the model
            // unchanged.
            if (SetProperty(ref _selectedContact, value) && value is not null) {
                Model.IdContatto = value.IdContatto;
                if (value.IdTipoPagamentoPredefinito is not null) {
                    Model.IdTipoPagamento = value.IdTipoPagamentoPredefinito;
                }

                // The model was changed in place rather than replaced, so the change is raised for
                // Model itself to make bindings on it read it again.
                OnPropertyChanged(nameof(Model));
            }
        }
    }

    public bool IsBusy {
        get => _isBusy;
        private set {
            if (SetProperty(ref _isBusy, value)) {
                SaveCommand.NotifyCanExecuteChanged();
            }
        }
    }

    public AsyncRelayCommand SaveCommand { get; }
    public RelayCommand CancelCommand { get; }
    public RelayCommand AddRowCommand { get; }
    public RelayCommand RemoveRowCommand { get; }
    public RelayCommand DuplicateRowCommand { get; }
    public RelayCommand MoveUpCommand { get; }
    public RelayCommand MoveDownCommand { get; }
    public RelayCommand RecalculateCommand { get; }

    /// <summary>
    /// The three lookup lists are appended to without being cleared, while Rows is cleared before
    /// the quote's rows are copied in.
    /// </summary>
    public async Task InitializeAsync(int archiveId, int? id) {
        foreach (var contact in await _contacts.SearchAsync()) {
            Contacts.Add(contact);
        }

        foreach (var payment in await _payments.GetAllAsync()) {
            PaymentTypes.Add(payment);
        }

        foreach (var vatRate in await _vatRates.GetAllAsync()) {
            VatRates.Add(vatRate);
        }

        // A new quote gets the archive id and the payment type flagged Predefinito, or null if
        // none is flagged. A missing existing quote raises InvalidOperationException.
        Model = id is null
            ? new QuoteEditDto {
                IdArchivio = archiveId,
                IdTipoPagamento = PaymentTypes.FirstOrDefault(x => x.Predefinito)?.IdTipoPagamento
            }
            : await _service.GetAsync(id.Value) ?? throw new InvalidOperationException(
                  "Preventivo non trovato.");
        // Sets the backing field directly because the setter would overwrite the loaded quote's
        // payment type with the contact's default. The change notification is then raised by hand.
        _selectedContact = Contacts.FirstOrDefault(x => x.IdContatto == Model.IdContatto);
        OnPropertyChanged(nameof(SelectedContact));
        Rows.Clear();
        foreach (var row in Model.Righe) {
            Rows.Add(row);
        }

        Recalculate();
    }

    private void AddRow() {
        // GetDefaultVat returns null when VatRates is empty, for example before InitializeAsync
        // has run. The row then gets 22 percent with no rate id and no nature.
        var vat = GetDefaultVat();
        var row = new DocumentRowDto {
            IdAliquotaIva = vat?.IdAliquotaIva,
            AliquotaIva = vat?.Percentuale ?? 22,
            NaturaIva = vat?.Natura
        };
        Rows.Add(row);
        SelectedRow = row;
    }

    private void RemoveRow() {
        if (SelectedRow is null) {
            return;
        }

        Rows.Remove(SelectedRow);
        // Clearing the selection also disables the row commands through NotifyRowCommands.
        SelectedRow = null;
        Recalculate();
    }

    private void DuplicateRow() {
        if (SelectedRow is null) {
            return;
        }

        var source = SelectedRow;
        // Builds a separate object field by field, so later edits to either row do not affect the
        // other.
        var row = new DocumentRowDto {
            IdAliquotaIva = source.IdAliquotaIva,
            Descrizione = source.Descrizione,
            Quantita = source.Quantita,
            UnitaMisura = source.UnitaMisura,
            PrezzoUnitario = source.PrezzoUnitario,
            ScontoPercentuale = source.ScontoPercentuale,
            AliquotaIva = source.AliquotaIva,
            NaturaIva = source.NaturaIva
        };
        // Inserts the copy right after its source, so a source at index 2 puts the copy at index
        // 3.
        Rows.Insert(Rows.IndexOf(source) + 1, row);
        SelectedRow = row;
        Recalculate();
    }

    private void Move(int direction) {
        if (SelectedRow is null) {
            return;
        }

        var index = Rows.IndexOf(SelectedRow);
        var target = index + direction;
        // With three rows, MoveUp on index 0 gives -1 and MoveDown on index 2 gives 3, which
        // equals Count. Both cases return without doing anything.
        if (target < 0 || target >= Rows.Count) {
            return;
        }

        // Move keeps the same row instance, so SelectedRow stays on the moved row.
        Rows.Move(index, target);
        Recalculate();
    }

    private void Recalculate() {
        // VAT data is refreshed first so that the calculation uses the current percentages.
        // Model.Righe is then replaced with a new list in display order.
        ApplyVatSnapshots();
        Model.Righe = Rows.ToList();
        var totals = _calculation.Calculate(Model.Righe, Model.ScontoGlobalePercentuale,
            Model.Spese, 0, Model.Arrotondamento);
        Model.TotaleLordo = totals.TotaleLordo;
        Model.TotaleSconti = totals.TotaleSconti;
        Model.TotaleImponibile = totals.TotaleImponibile;
        Model.TotaleIva = totals.TotaleIva;
        Model.TotaleDocumento = totals.TotaleDocumento;
        OnPropertyChanged(nameof(Model));
    }

    private VatRateDto? GetDefaultVat() {
        var vatRate = VatRates.FirstOrDefault(x =>
            x.IdAliquotaIva == SelectedContact?.IdAliquotaIvaPredefinita);
        // Falls back in this order: the selected contact's default rate, then the rate flagged
        // Predefinita, then the first rate, then null.
        vatRate ??= VatRates.FirstOrDefault(x => x.Predefinita) ?? VatRates.FirstOrDefault();
        return vatRate;
    }

    private void ApplyVatSnapshots() {
        foreach (var row in Rows) {
            var vat = VatRates.FirstOrDefault(x => x.IdAliquotaIva == row.IdAliquotaIva);
            // A row whose rate id matches no entry in VatRates keeps the percentage and nature it
            // already has.
            if (vat is not null) {
                row.AliquotaIva = vat.Percentuale;
                row.NaturaIva = vat.Natura;
            }
        }
    }

    private async Task SaveAsync() {
        // Keeps Save disabled while the save call is awaited. The finally block resets IsBusy even
        // when saving throws, and in that case RequestClose is not raised.
        IsBusy = true;
        try {
            Recalculate();
            Model = await _service.SaveAsync(Model);
            RequestClose?.Invoke(true);
        }
        finally {
            IsBusy = false;
        }
    }

    private void NotifyRowCommands() {
        RemoveRowCommand.NotifyCanExecuteChanged();
        DuplicateRowCommand.NotifyCanExecuteChanged();
        MoveUpCommand.NotifyCanExecuteChanged();
        MoveDownCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Shows only the exception's message, under the title "Preventivo".
    /// </summary>
    private void ShowError(Exception ex) => _dialogs.ShowError(ex.Message, "Preventivo");
}
