/*
 * Edits the list of VAT rates. Items come from the service, and the first one is selected. New
 * adds an unsaved row, Save sends the selected row to the service, and Delete asks the service to
 * remove it. Save and Delete both reload the whole list afterwards. A false delete result shows a
 * warning instead.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.ObjectModel;
using EvmeDex.Mvvm;
using EvmeDex.Application.Taxes;
using EvmeDex.Services.Application;

namespace EvmeDex.ViewModels;
public sealed class VatRatesViewModel:ObservableObject
{
 private readonly IVatRateService service;private readonly IUserDialogService dialogs;private VatRateDto? selected;
 public ObservableCollection<VatRateDto> Items{get;}=[];
 public VatRatesViewModel(IVatRateService service,IUserDialogService dialogs){this.service=service;this.dialogs=dialogs;NewCommand=new RelayCommand(New);SaveCommand=new AsyncRelayCommand(Save,error:Error);DeleteCommand=new AsyncRelayCommand(Delete,()=>Selected!=null);}
 public VatRateDto? Selected{get=>selected;set{if(SetProperty(ref selected,value))DeleteCommand.NotifyCanExecuteChanged();}}
 public RelayCommand NewCommand{get;}public AsyncRelayCommand SaveCommand{get;}public AsyncRelayCommand DeleteCommand{get;}
 /// <summary>
 /// Reloading selects the first row, so after Save the selection lands on the first item rather
 /// than on the one just saved.
 /// </summary>
 public async Task InitializeAsync(System.Threading.CancellationToken ct=default){Items.Clear();foreach(var i in await service.GetAllAsync(true,ct))Items.Add(i);Selected=Items.FirstOrDefault();DeleteCommand.NotifyCanExecuteChanged();}
 /// <summary>
 /// A new row starts active with Esigibilita "I". It exists only in the list until it is saved, and
 /// any reload drops it.
 /// </summary>
 private void New(){var r=new VatRateDto{Attiva=true,Esigibilita="I"};Items.Add(r);Selected=r;DeleteCommand.NotifyCanExecuteChanged();}
 /// <summary>
 /// The row the service returns replaces the selection briefly, before the reload reselects the
 /// first row.
 /// </summary>
 private async Task Save(){if(Selected==null)return;Selected=await service.SaveAsync(Selected);await InitializeAsync();}
 /// <summary>
 /// False means the service kept the rate and deactivated it, so the user is warned but the list is
 /// still reloaded.
 /// </summary>
 private async Task Delete(){if(Selected==null)return;var deleted=await service.DeleteAsync(Selected.IdAliquotaIva);if(!deleted)dialogs.ShowWarning("L'aliquota è già utilizzata ed è stata disattivata.","Aliquote IVA");await InitializeAsync();}
 private void Error(Exception ex){dialogs.ShowError(ex.Message,"Aliquote IVA");}
}
