/*
 * Loads the contact, payment-type and VAT-rate lookups, then a new draft or a stored invoice, and
 * keeps the editable Rows collection and the model's totals in step. Rows are edited in the
 * observable Rows collection. Recalculate refreshes each row's rate and nature from VatRates,
 * copies the rows into Model.Righe and writes back the totals from the calculation service.
 * InitializeAsync has to run first, because SelectedContact, DefaultVat and Recalculate all read
 * the lookups it fills. Save recalculates, stores the invoice, replaces Model with the returned
 * DTO and raises RequestClose(true), while Cancel raises it with false.
 */
using System.Collections.ObjectModel;
using EvmeDex.Application.Contacts;
using EvmeDex.Application.Documents;
using EvmeDex.Application.Invoices;
using EvmeDex.Application.Payments;
using EvmeDex.Application.Taxes;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;

namespace EvmeDex.ViewModels;

public sealed class InvoiceEditViewModel : ObservableObject
{
    private readonly IInvoiceService service;
    private readonly IContactService contacts;
    private readonly IPaymentTypeService payments;
    private readonly IVatRateService vatRates;
    private readonly IDocumentCalculationService calc;
    private readonly IUserDialogService dialogs;
    private DocumentRowDto? selected;
    private ContactListItem? selectedContact;
    private InvoiceEditDto model = new();

    public InvoiceEditViewModel(
        IInvoiceService s, IContactService c, IPaymentTypeService p,
        IVatRateService v, IDocumentCalculationService ca, IUserDialogService d)
    {
        service = s; contacts = c; payments = p; vatRates = v; calc = ca; dialogs = d;
        // Save has no can-execute predicate, and Error is passed as its third argument; Error
        // shows the exception's message under the "Fattura" title.
        SaveCommand = new(Save, null, Error);
        CancelCommand = new(() => RequestClose?.Invoke(false));
        AddRowCommand = new(AddRow);
        RemoveRowCommand = new(() =>
        {
            // The selection is checked again here, so an execution that bypasses the predicate
            // does nothing when no row is selected.
            if (SelectedRow is not null) Rows.Remove(SelectedRow);
        }, () => SelectedRow is not null);
        RecalculateCommand = new(Recalculate);
    }

    public event Action<bool>? RequestClose;
    public ObservableCollection<ContactListItem> Contacts { get; } = new();
    public ObservableCollection<PaymentTypeDto> PaymentTypes { get; } = new();
    public ObservableCollection<VatRateDto> VatRates { get; } = new();
    public ObservableCollection<DocumentRowDto> Rows { get; } = new();

    public InvoiceEditDto Model
    {
        get => model;
        private set => SetProperty(ref model, value);
    }

    public ContactListItem? SelectedContact
    {
        get => selectedContact;
        set
        {
            // Only an actual change to a non-null contact updates Model. Clearing the selection
            // leaves the contact and payment ids as they were.
            if (SetProperty(ref selectedContact, value) && value is not null)
            {
                Model.IdContatto = value.IdContatto;
                if (value.IdTipoPagamentoPredefinito is not null)
                    Model.IdTipoPagamento = value.IdTipoPagamentoPredefinito.Value;
                // Model is still the same instance, so change is raised by hand for the bindings
                // that read its fields.
                OnPropertyChanged(nameof(Model));
            }
        }
    }

    public DocumentRowDto? SelectedRow
    {
        get => selected;
        set
        {
            if (SetProperty(ref selected, value)) RemoveRowCommand.NotifyCanExecuteChanged();
        }
    }

    public AsyncRelayCommand SaveCommand { get; }
    public RelayCommand CancelCommand { get; }
    public RelayCommand AddRowCommand { get; }
    public RelayCommand RemoveRowCommand { get; }
    public RelayCommand RecalculateCommand { get; }

    public async Task InitializeAsync(int archiveId, int? id)
    {
        foreach (var item in await contacts.SearchAsync()) Contacts.Add(item);
        foreach (var item in await payments.GetAllAsync()) PaymentTypes.Add(item);
        foreach (var item in await vatRates.GetAllAsync()) VatRates.Add(item);
        // A new invoice takes the first payment type flagged Predefinito, or 0 when none is
        // flagged. An id the service cannot find throws instead of opening an empty editor.
        Model = id is null
            ? new InvoiceEditDto
            {
                IdArchivio = archiveId,
                IdTipoPagamento = PaymentTypes.FirstOrDefault(x => x.Predefinito)?.IdTipoPagamento ?? 0
            }
            : await service.GetAsync(id.Value) ?? throw new InvalidOperationException("Fattura non trovata.");
        // The backing field is set directly so the setter does not run; the setter would overwrite
        // the loaded payment type with the contact's default.
        selectedContact = Contacts.FirstOrDefault(x => x.IdContatto == Model.IdContatto); OnPropertyChanged(nameof(SelectedContact));
        foreach (var row in Model.Righe) Rows.Add(row);
        Recalculate();
    }

    private void AddRow()
    {
        // When VatRates is empty, vat is null, so the row gets no rate id, 22 percent and no
        // nature.
        var vat = DefaultVat();
        var row = new DocumentRowDto
        {
            IdAliquotaIva = vat?.IdAliquotaIva,
            AliquotaIva = vat?.Percentuale ?? 22,
            NaturaIva = vat?.Natura
        };
        Rows.Add(row);
        // Going through the property enables RemoveRowCommand for the new row.
        SelectedRow = row;
    }

    /// <summary>
    /// The rate is chosen in this order: the contact's default rate, then the rate flagged
    /// Predefinita, then the first rate, then null.
    /// </summary>
    private VatRateDto? DefaultVat() => VatRates.FirstOrDefault(x => x.IdAliquotaIva == SelectedContact?.IdAliquotaIvaPredefinita)
        ?? VatRates.FirstOrDefault(x => x.Predefinita) ?? VatRates.FirstOrDefault();

    private void Recalculate()
    {
        foreach (var row in Rows)
        {
            // A row whose rate id is null or is not in VatRates keeps its stored percentage and
            // nature.
            var vat = VatRates.FirstOrDefault(x => x.IdAliquotaIva == row.IdAliquotaIva);
            if (vat is not null) { row.AliquotaIva = vat.Percentuale; row.NaturaIva = vat.Natura; }
        }
        // Model.Righe gets a snapshot list, so later edits to Rows reach the model only on the
        // next Recalculate.
        Model.Righe = Rows.ToList();
        var totals = calc.Calculate(Model.Righe, Model.ScontoGlobalePercentuale, Model.Spese, Model.Bollo, Model.Arrotondamento);
        Model.TotaleLordo = totals.TotaleLordo;
        Model.TotaleSconti = totals.TotaleSconti;
        Model.TotaleImponibile = totals.TotaleImponibile;
        Model.TotaleIva = totals.TotaleIva;
        Model.TotaleDocumento = totals.TotaleDocumento;
        OnPropertyChanged(nameof(Model));
    }

    private async Task Save()
    {
        Recalculate();
        // If SaveAsync throws, RequestClose is skipped and the editor stays open with the
        // recalculated model.
        Model = await service.SaveAsync(Model);
        RequestClose?.Invoke(true);
    }

    private void Error(Exception exception) => dialogs.ShowError(exception.Message, "Fattura");
}
