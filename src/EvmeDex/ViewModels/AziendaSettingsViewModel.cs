using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using EvmeDex.Application.Company;
using EvmeDex.Mvvm;
using EvmeDex.Services.Application;

namespace EvmeDex.ViewModels;

/// <summary>
/// Company settings screen: loads and saves the single company record, including the logo the
/// documents print.
/// </summary>
public sealed class AziendaSettingsViewModel : ObservableObject
{
    private readonly IAziendaSettingsService _service;
    private readonly IUserDialogService _dialogs;
    private AziendaSettingsDto _model = new();
    private string _statusMessage = string.Empty;

    public AziendaSettingsViewModel(IAziendaSettingsService service, IUserDialogService dialogs)
    {
        _service = service;
        _dialogs = dialogs;
        SaveCommand = new AsyncRelayCommand(SaveAsync, null, ShowError);
        SelectLogoCommand = new RelayCommand(SelectLogo);
        ClearLogoCommand = new RelayCommand(ClearLogo);
    }

    public AziendaSettingsDto Model { get => _model; private set => SetProperty(ref _model, value); }
    public string StatusMessage { get => _statusMessage; private set => SetProperty(ref _statusMessage, value); }
    public AsyncRelayCommand SaveCommand { get; }
    public RelayCommand SelectLogoCommand { get; }
    public RelayCommand ClearLogoCommand { get; }

    public async Task InitializeAsync(CancellationToken cancellationToken = default)
        => Model = await _service.GetAsync(cancellationToken);

    private async Task SaveAsync()
    {
        // The service returns the settings as saved, so they replace the edited ones.
        Model = await _service.SaveAsync(Model);
        StatusMessage = "Dati azienda salvati";
    }

    /// <summary>
    /// The logo is written into the existing model and saved with the next Save, so Model is
    /// raised by hand to refresh bindings.
    /// </summary>
    private void SelectLogo()
    {
        var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Immagini (*.png;*.jpg;*.jpeg)|*.png;*.jpg;*.jpeg" };
        if (dialog.ShowDialog() == true)
        {
            Model.Logo = File.ReadAllBytes(dialog.FileName);
            OnPropertyChanged(nameof(Model));
        }
    }

    private void ClearLogo()
    {
        Model.Logo = null;
        OnPropertyChanged(nameof(Model));
    }

    /// <summary>
    /// A validation failure lists every message, one per line.
    /// </summary>
    private void ShowError(Exception ex) => _dialogs.ShowError(
        ex is AziendaValidationException validation ? string.Join(Environment.NewLine, validation.Errors) : ex.Message, "Dati azienda");
}
