/*
 * Shows one archive's delivery notes as a searchable list and drives each note through its
 * lifecycle using commands. SetArchiveAsync must run first: until archiveId is positive,
 * RefreshAsync returns without loading, and New and CreateInvoice stay disabled. Most commands are
 * enabled by the Stato of Selected, so every change of Selected re-checks them all. Invoice
 * creation also watches each row's Selezionato flag. Each successful change reloads the list,
 * which clears the selection, and every command sends its exceptions to one error dialog.
 */
using System.Collections.ObjectModel;
using EvmeDex.Application.DeliveryNotes;
using EvmeDex.Application.Payments;
using EvmeDex.Domain.Enums;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;
using EvmeDex.Application.Output;
namespace EvmeDex.ViewModels;
/// <summary>
/// Edit with a null id opens the editor for a new note. Edit, Issue and Delete need a Bozza
/// selection, and Cancel needs an Emesso one.
/// </summary>
public sealed class DeliveryNotesViewModel:ObservableObject{private readonly IDeliveryNoteService service;private readonly IDeliveryNoteEditorService editor;private readonly IUserDialogService dialogs;private readonly IDocumentPreviewService preview;private readonly IPaymentTypeService payments;private int archiveId;private DeliveryNoteListItem? selected;private string searchText="",statusMessage="";public ObservableCollection<DeliveryNoteListItem> Items{get;}=new();public DeliveryNotesViewModel(IDeliveryNoteService s,IDeliveryNoteEditorService e,IUserDialogService d,IDocumentPreviewService p,IPaymentTypeService paymentService){service=s;editor=e;dialogs=d;preview=p;payments=paymentService;RefreshCommand=new AsyncRelayCommand(RefreshAsync,null,Error);NewCommand=new AsyncRelayCommand(()=>Edit(null),()=>archiveId>0,Error);EditCommand=new AsyncRelayCommand(()=>Edit(Selected?.IdDdt),()=>Selected?.Stato==StatoDdt.Bozza,Error);IssueCommand=new AsyncRelayCommand(Issue,()=>Selected?.Stato==StatoDdt.Bozza,Error);CancelCommand=new AsyncRelayCommand(Cancel,()=>Selected?.Stato==StatoDdt.Emesso,Error);DeleteCommand=new AsyncRelayCommand(Delete,()=>Selected?.Stato==StatoDdt.Bozza,Error);PreviewCommand=new AsyncRelayCommand(Preview,()=>Selected is not null,Error);
// SetProperty returns true only on an actual change, so re-selecting the same row does not
// re-check the commands.
CreateInvoiceCommand=new AsyncRelayCommand(CreateInvoice,CanCreateInvoice,Error);}public DeliveryNoteListItem? Selected{get=>selected;set{if(SetProperty(ref selected,value))Notify();}}
public string SearchText{get=>searchText;set=>SetProperty(ref searchText,value);}public string StatusMessage{get=>statusMessage;set=>SetProperty(ref statusMessage,value);}public AsyncRelayCommand RefreshCommand{get;}public AsyncRelayCommand NewCommand{get;}public AsyncRelayCommand EditCommand{get;}public AsyncRelayCommand IssueCommand{get;}public AsyncRelayCommand CancelCommand{get;}public AsyncRelayCommand DeleteCommand{get;}
/// <summary>
/// New and CreateInvoice read archiveId in their can-execute checks, so they are re-checked before
/// the reload.
/// </summary>
public AsyncRelayCommand PreviewCommand{get;}public AsyncRelayCommand CreateInvoiceCommand{get;} public async Task SetArchiveAsync(int id){archiveId=id;NewCommand.NotifyCanExecuteChanged();CreateInvoiceCommand.NotifyCanExecuteChanged();await RefreshAsync();}
/// <summary>
/// The list is replaced wholesale with the search results for SearchText. Each row gets a handler
/// so that ticking Selezionato re-checks CreateInvoice.
/// </summary>
public async Task RefreshAsync(){if(archiveId<=0)return;var values=await service.SearchAsync(archiveId,SearchText);Items.Clear();foreach(var value in values){value.PropertyChanged+=(_,e)=>{if(e.PropertyName==nameof(DeliveryNoteListItem.Selezionato))CreateInvoiceCommand.NotifyCanExecuteChanged();};
// Selected is set back to null after a reload, so commands that need a selection become disabled.
// Edit reloads only when the editor returns true. Issue, Cancel and Delete do nothing if the
// confirmation is declined.
Items.Add(value);}Selected=null;StatusMessage=$"{values.Count} DDT";}private async Task Edit(int? id){if(await editor.EditAsync(archiveId,id))await RefreshAsync();}private async Task Issue(){if(Selected is null||!dialogs.Confirm("Emettere definitivamente il DDT?","DDT"))return;await service.IssueAsync(Selected.IdDdt);await RefreshAsync();}private async Task Cancel(){if(Selected is null||!dialogs.Confirm("Annullare il DDT?","DDT"))return;await service.CancelAsync(Selected.IdDdt);await RefreshAsync();}private async Task Delete(){if(Selected is null||!dialogs.Confirm("Eliminare la bozza?","DDT"))return;await service.DeleteAsync(Selected.IdDdt);await RefreshAsync();}private async Task Preview(){if(Selected is not null)await preview.ShowAsync(DocumentOutputKind.Ddt,Selected.IdDdt);}
/// <summary>
/// Ticked rows take precedence; only when none are ticked does Selected count. Every chosen row
/// must be Emesso with FattureCollegate 0 and must share one IdContatto. For example, two ticked
/// rows for contact 5 pass, but contacts 5 and 7 give two distinct values and fail. CreateInvoice
/// applies the same fallback and picks the Predefinito payment type, else the first one, else 0,
/// which throws. The final status is set after the refresh because RefreshAsync overwrites it with
/// the count.
/// </summary>
private bool CanCreateInvoice(){if(archiveId<=0)return false;var selectedRows=Items.Where(x=>x.Selezionato).ToList();if(selectedRows.Count==0&&Selected is not null)selectedRows.Add(Selected);return selectedRows.Count>0&&selectedRows.All(x=>x.Stato==StatoDdt.Emesso&&x.FattureCollegate==0)&&selectedRows.Select(x=>x.IdContatto).Distinct().Count()==1;}private async Task CreateInvoice(){var ids=Items.Where(x=>x.Selezionato).Select(x=>x.IdDdt).ToList();if(ids.Count==0&&Selected is not null)ids.Add(Selected.IdDdt);if(ids.Count==0)throw new InvalidOperationException("Selezionare almeno un DDT.");var paymentTypes=await payments.GetAllAsync(false);int paymentTypeId=paymentTypes.FirstOrDefault(x=>x.Predefinito)?.IdTipoPagamento ?? paymentTypes.FirstOrDefault()?.IdTipoPagamento ?? 0;if(paymentTypeId==0)throw new InvalidOperationException("Configurare un tipo di pagamento attivo.");var invoiceId=await service.CreateInvoiceAsync(ids,paymentTypeId);await RefreshAsync();StatusMessage=$"Fattura in bozza creata (ID {invoiceId})";}private void Notify(){EditCommand.NotifyCanExecuteChanged();IssueCommand.NotifyCanExecuteChanged();CancelCommand.NotifyCanExecuteChanged();DeleteCommand.NotifyCanExecuteChanged();PreviewCommand.NotifyCanExecuteChanged();CreateInvoiceCommand.NotifyCanExecuteChanged();}private void Error(Exception x)=>dialogs.ShowError(x.Message,"DDT");}
