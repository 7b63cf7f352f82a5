/*
 * Backs a dialog for emailing a rendered document. Initialize seeds Model with the recipient, a
 * subject, a default body, the PDF path and the document kind and id. The view then edits Model
 * and either sends or cancels, and RequestClose reports true or false. IsBusy disables sending
 * while a send is running.
 */
using EvmeDex.Application.Email;
using EvmeDex.Application.Output;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;
namespace EvmeDex.ViewModels;
public sealed class EmailComposeViewModel : ObservableObject
{
    private readonly IDocumentEmailSender sender; private readonly IUserDialogService dialogs; private EmailMessageDto model = new();
    private bool busy;
    /// <summary>
    /// If sending throws, the error dialog shows the message and RequestClose(true) is skipped, so
    /// the window stays open.
    /// </summary>
    public EmailComposeViewModel(IDocumentEmailSender sender,IUserDialogService dialogs){this.sender=sender;this.dialogs=dialogs;SendCommand=new AsyncRelayCommand(Send,()=>!IsBusy,ex=>dialogs.ShowError(ex.Message,"Invio email"));CancelCommand=new RelayCommand(()=>RequestClose?.Invoke(false));SelectXmlCommand=new RelayCommand(SelectXml);}
    public event Action<bool>? RequestClose;
    public EmailMessageDto Model { get => model; private set => SetProperty(ref model, value); }
    public bool IsBusy { get => busy; private set { if(SetProperty(ref busy,value))SendCommand.NotifyCanExecuteChanged(); } }
    public AsyncRelayCommand SendCommand{get;} public RelayCommand CancelCommand{get;} public RelayCommand SelectXmlCommand{get;}
    /// <summary>
    /// A null Recipient becomes an empty string.
    /// </summary>
    public void Initialize(RenderedDocument d,string pdf)=>Model=new(){Recipient=d.Recipient??"",Subject=d.Title,Body=$"Buongiorno,\n\nin allegato {d.Title}.\n\nCordiali saluti.",PdfPath=pdf,Kind=d.Kind,EntityId=d.EntityId};
    /// <summary>
    /// The finally block clears IsBusy even on failure, so sending can be retried.
    /// </summary>
    private async Task Send(){IsBusy=true;try{await sender.SendAsync(Model);RequestClose?.Invoke(true);}finally{IsBusy=false;}}
    /// <summary>
    /// Model is changed in place, so the Model change notice is raised by hand. Only a confirmed
    /// file choice sets the attachment.
    /// </summary>
    private void SelectXml(){var dialog=new Microsoft.Win32.OpenFileDialog{Filter="Fattura elettronica XML (*.xml)|*.xml"};if(dialog.ShowDialog()==true){Model.AdditionalAttachmentPath=dialog.FileName;OnPropertyChanged(nameof(Model));}}

}
