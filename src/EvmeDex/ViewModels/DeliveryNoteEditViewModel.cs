/*
 * Edits a delivery note and its rows for one archive. InitializeAsync fills the contact and VAT
 * rate lists, then loads an existing note by id or creates an empty one. It copies the note's rows
 * into Rows, which the row commands change. Save writes each row's percentage from its rate, puts
 * Rows back into the model and saves it through the service. It then raises RequestClose with
 * true, while Cancel raises it with false.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using EvmeDex.Application.Contacts;
using EvmeDex.Application.DeliveryNotes;
using EvmeDex.Application.Taxes;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;

namespace EvmeDex.ViewModels;

public sealed class DeliveryNoteEditViewModel : ObservableObject
{
    private readonly IDeliveryNoteService service;
    private readonly IContactService contacts;
    private readonly IVatRateService vatRates;
    private readonly IUserDialogService dialogs;
    private DeliveryNoteEditDto model = new();
    private DeliveryNoteRowDto? selectedRow;
    private ContactListItem? selectedContact;
    public ObservableCollection<ContactListItem> Contacts { get; } = new();
    public ObservableCollection<VatRateDto> VatRates { get; } = new();
    public ObservableCollection<DeliveryNoteRowDto> Rows { get; } = new();
    public DeliveryNoteEditDto Model { get => model; private set => SetProperty(ref model, value); }
    /// <summary>
    /// A null selection leaves Model.IdContatto unchanged.
    /// </summary>
    public ContactListItem? SelectedContact { get => selectedContact; set { if (SetProperty(ref selectedContact, value) && value is not null) Model.IdContatto = value.IdContatto; } }
    public DeliveryNoteRowDto? SelectedRow { get => selectedRow; set { if (SetProperty(ref selectedRow, value)) RemoveRowCommand.NotifyCanExecuteChanged(); } }
    public AsyncRelayCommand SaveCommand { get; }
    public RelayCommand CancelCommand { get; }
    public RelayCommand AddRowCommand { get; }
    public RelayCommand RemoveRowCommand { get; }
    public event Action<bool>? RequestClose;

    public DeliveryNoteEditViewModel(IDeliveryNoteService s, IContactService c, IVatRateService v, IUserDialogService d)
    {
        service = s;
        contacts = c;
        vatRates = v;
        dialogs = d;
        SaveCommand = new AsyncRelayCommand(Save, error: Error);
        CancelCommand = new RelayCommand(() => RequestClose?.Invoke(false));
        AddRowCommand = new RelayCommand(AddRow);
        // Its enablement is refreshed by the SelectedRow setter.
        RemoveRowCommand = new RelayCommand(() => { if (SelectedRow is not null) Rows.Remove(SelectedRow); }, () => SelectedRow is not null);
    }

    public async Task InitializeAsync(int archiveId, int? id)
    {
        foreach (var contact in await contacts.SearchAsync()) Contacts.Add(contact);
        foreach (var vat in await vatRates.GetAllAsync()) VatRates.Add(vat);
        // With no id, a new note is bound to the given archive; a missing existing note throws.
        Model = id is null ? new DeliveryNoteEditDto { IdArchivio = archiveId } : await service.GetAsync(id.Value) ?? throw new InvalidOperationException("DDT non trovato.");
        // Sets the backing field directly, so the setter does not write the id back into Model,
        // then raises the change by hand.
        selectedContact = Contacts.FirstOrDefault(x => x.IdContatto == Model.IdContatto);
        OnPropertyChanged(nameof(SelectedContact));
        foreach (var row in Model.Righe) Rows.Add(row);
    }

    private void AddRow()
    {
        // Picks the contact's default rate first, then the rate marked Predefinita, then the first
        // rate in the list.
        var vat = VatRates.FirstOrDefault(x => x.IdAliquotaIva == SelectedContact?.IdAliquotaIvaPredefinita)
            ?? VatRates.FirstOrDefault(x => x.Predefinita)
            ?? VatRates.FirstOrDefault();
        // With no rates loaded, the row gets a null rate id and a percentage of 22.
        var row = new DeliveryNoteRowDto { IdAliquotaIva = vat?.IdAliquotaIva, AliquotaIva = vat?.Percentuale ?? 22m };
        Rows.Add(row); SelectedRow = row;
    }

    private async Task Save()
    {
        // Rows whose rate id matches no loaded rate keep their stored percentage.
        foreach (var row in Rows)
        {
            var vat = VatRates.FirstOrDefault(x => x.IdAliquotaIva == row.IdAliquotaIva);
            if (vat is not null) row.AliquotaIva = vat.Percentuale;
        }
        Model.Righe = Rows.ToList();
        // The model is replaced by what the service returns.
        Model = await service.SaveAsync(Model);
        // Raised only after the save succeeds; if SaveAsync throws, this line is skipped.
        RequestClose?.Invoke(true);
    }

    private void Error(Exception x) => dialogs.ShowError(x.Message, "DDT");
}
