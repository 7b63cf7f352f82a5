/*
 * Acts as the main window's view model. It lists the yearly archives, keeps the chosen one in the
 * user preferences, and points the quotes, delivery notes, invoices, receivables and contacts
 * screens at it. InitializeAsync must run once after construction. It fills and sorts the archive
 * list, restores the last used year, loads every child screen and then asks the update service
 * whether a newer version exists. Later archive changes reach the child screens through
 * ChangeArchiveSafeAsync, whether the user picks an archive or creates one through the year
 * dialog. The update check feeds IsUpdateAvailable, IsUpdateDownloading and UpdateProgress, and
 * these together drive the install command.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using EvmeDex.Application.Archives;
using EvmeDex.Application.Licensing;
using EvmeDex.Mvvm;
using EvmeDex.Services;
using EvmeDex.Services.Application;
using EvmeDex.Views.Archives;

namespace EvmeDex.ViewModels;

public sealed class MainWindowViewModel : ObservableObject
{
    private readonly IArchiveService _archiveService;
    private readonly UpdateService _updateService;
    private readonly IUserDialogService _dialogService;
    private readonly IApplicationControlService _applicationControl;
    private readonly IExternalNavigationService _externalNavigation;
    private readonly IUserPreferencesService _userPreferences;
    private readonly IProductLicenseStatusProvider _licenseStatus;
    private readonly IProductLicenseManagementService _licenseManagement;
    private readonly AsyncRelayCommand _installUpdateCommand;
    private ArchiveOption? _selectedArchive;
    /// <summary>
    /// Holds the result of the update check in InitializeAsync and is null until that check
    /// finishes. InstallUpdateAsync reads the manifest and remote version from it.
    /// </summary>
    private UpdateCheckResult? _availableUpdate;
    private bool _isUpdateAvailable;
    private bool _isUpdateDownloading;
    private double _updateProgress;
    private string _updateText = string.Empty;
    public ObservableCollection<ArchiveOption> Archives { get; } = [];
    public string UserName { get; } = Environment.UserName;
    public string DatabaseName { get; } = "EvmeDexDB.db";
    /// <summary>
    /// Read once, at construction, from the file version of the running executable.
    /// </summary>
    public string VersionText { get; } = "Versione " + GetFileVersion();

    public MainWindowViewModel(IArchiveService archiveService,
        UpdateService updateService,
        IUserDialogService dialogService,
        IApplicationControlService applicationControl,
        IExternalNavigationService externalNavigation,
        IUserPreferencesService userPreferences,
        AziendaSettingsViewModel aziendaSettings,
        ContactsViewModel contacts,
        PaymentTypesViewModel paymentTypes,
        VatRatesViewModel vatRates,
        QuotesViewModel quotes,
        DeliveryNotesViewModel deliveryNotes,
        InvoicesViewModel invoices,
        ReceivablesViewModel receivables,
        IProductLicenseStatusProvider licenseStatus,
        IProductLicenseManagementService licenseManagement)
    {
        _archiveService = archiveService;
        _updateService = updateService;
        _dialogService = dialogService;
        _applicationControl = applicationControl;
        _externalNavigation = externalNavigation;
        _userPreferences = userPreferences;
        _licenseStatus = licenseStatus;
        _licenseManagement = licenseManagement;
        AziendaSettings = aziendaSettings;
        Contacts = contacts;
        PaymentTypes = paymentTypes;
        VatRates = vatRates;
        Quotes = quotes;
        DeliveryNotes = deliveryNotes;
        Invoices = invoices;
        Receivables = receivables;
        // LicenseChanged may be raised off the UI thread, so OnLicenseChanged moves the
        // notification onto the dispatcher.
        _licenseStatus.LicenseChanged += OnLicenseChanged;
        CloseCommand = new RelayCommand(_applicationControl.Shutdown);
        OpenManualCommand = new RelayCommand(OpenManual);
        ManageLicenseCommand = new RelayCommand(_licenseManagement.ShowLicenseWindow);
        CreateArchiveCommand = new AsyncRelayCommand(CreateArchiveAsync, null, exception => _dialogService.ShowError(exception.Message, "Nuovo archivio"));
        // Install is enabled only while an update is known and no download is running. Both
        // property setters call NotifyCanExecuteChanged, so this predicate is checked again
        // whenever either flag changes.
        _installUpdateCommand = new AsyncRelayCommand(InstallUpdateAsync,
            () => IsUpdateAvailable && !IsUpdateDownloading,
            exception => _dialogService.ShowError(exception.Message, "Aggiornamento non completato"));
    }

    public ArchiveOption? SelectedArchive
    {
        get => _selectedArchive;
        set
        {
            var previous = _selectedArchive;
            // SetProperty returns false for an unchanged value, so selecting the same archive
            // again neither rewrites the saved year nor reloads the screens.
            if (SetProperty(ref _selectedArchive, value)
                && value is not null)
            {
                _userPreferences.SetLastArchiveYear(value.Anno);
                // previous is null only on the first assignment, when InitializeAsync or
                // CreateArchiveAsync load the screens themselves, so only a real switch reloads
                // here. The task is not awaited, and ChangeArchiveSafeAsync catches and shows its
                // own exceptions.
                if (previous is not null)
                    _ = ChangeArchiveSafeAsync(value.IdArchivio);
            }
        }
    }

    public string LicenseStatus => _licenseStatus.DisplayStatus;
    public AziendaSettingsViewModel AziendaSettings { get; }
    public ContactsViewModel Contacts { get; }
    public PaymentTypesViewModel PaymentTypes { get; }
    public VatRatesViewModel VatRates { get; }
    public QuotesViewModel Quotes { get; }
    public DeliveryNotesViewModel DeliveryNotes { get; }
    public InvoicesViewModel Invoices { get; }
    public ReceivablesViewModel Receivables { get; }
    public RelayCommand CloseCommand { get; }
    public RelayCommand OpenManualCommand { get; }
    public RelayCommand ManageLicenseCommand { get; }
    public AsyncRelayCommand CreateArchiveCommand { get; }
    public AsyncRelayCommand InstallUpdateCommand => _installUpdateCommand;

    public bool IsUpdateAvailable
    {
        get => _isUpdateAvailable;
        private set
        {
            if (SetProperty(ref _isUpdateAvailable, value))
                _installUpdateCommand.NotifyCanExecuteChanged();
        }
    }

    public bool IsUpdateDownloading
    {
        get => _isUpdateDownloading;
        private set
        {
            if (SetProperty(ref _isUpdateDownloading, value))
                _installUpdateCommand.NotifyCanExecuteChanged();
        }
    }

    public double UpdateProgress
    {
        get => NormalizeProgress(_updateProgress);
        private set => SetProperty(ref _updateProgress, NormalizeProgress(value));
    }

    public string UpdateText
    {
        get => _updateText;
        private set => SetProperty(ref _updateText, value);
    }

    public async Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        var archives = await _archiveService.GetAvailableAsync(cancellationToken);
        Archives.Clear();
        // Newest year first, so the fallback to FirstOrDefault below picks the most recent archive
        // when the saved year no longer exists.
        foreach (var archive in archives.OrderByDescending(x => x.Anno))
            Archives.Add(archive);
        var lastArchiveYear = _userPreferences.GetLastArchiveYear();
        // The field was still null, so the setter only saves the year and loads nothing; the calls
        // below load each screen for the chosen archive. With no archives, SelectedArchive stays
        // null and all of these loads are skipped.
        SelectedArchive = Archives.FirstOrDefault(x => x.Anno == lastArchiveYear)
            ?? Archives.FirstOrDefault();
        if (SelectedArchive is not null)
            await Quotes.SetArchiveAsync(SelectedArchive.IdArchivio);
        if (SelectedArchive is not null)
            await DeliveryNotes.SetArchiveAsync(SelectedArchive.IdArchivio);
        if (SelectedArchive is not null)
            await Invoices.SetArchiveAsync(SelectedArchive.IdArchivio);
        if (SelectedArchive is not null)
            await Receivables.InitializeAsync(SelectedArchive.IdArchivio);
        if (SelectedArchive is not null)
            Contacts.SetArchive(SelectedArchive.IdArchivio);
        // These screens don't depend on the archive, so they load even when no archive exists.
        await AziendaSettings.InitializeAsync(cancellationToken);
        await Contacts.RefreshAsync();
        await PaymentTypes.InitializeAsync(cancellationToken);
        await VatRates.InitializeAsync(cancellationToken);
        // Runs after every screen has loaded. Without an update, both flags stay false and the
        // install command stays disabled.
        _availableUpdate = await _updateService.CheckAsync(cancellationToken);
        if (!_availableUpdate.IsAvailable)
            return;

        UpdateText = "Aggiornamento " + _availableUpdate.RemoteVersion + " disponibile";
        IsUpdateAvailable = true;
    }

    private async Task InstallUpdateAsync()
    {
        // A null manifest, meaning no check has finished or there is no update, makes the command
        // do nothing.
        var manifest = _availableUpdate?.Manifest;
        if (manifest is null)
            return;

        var message = string.IsNullOrWhiteSpace(manifest.Message)
            ? "È disponibile EvmeDex " + _availableUpdate!.RemoteVersion + "."
            : manifest.Message;
        if (!string.IsNullOrWhiteSpace(manifest.Description))
            message += "\n\n" + manifest.Description;
        // Mandatory or critical updates only show the warning and then return, so no download
        // starts on this path.
        if (manifest.Mandatory || string.Equals(manifest.UpdateType, "critical", StringComparison.OrdinalIgnoreCase))
        {
            _dialogService.ShowWarning(message, "Aggiornamento critico");
            return;
        }

        if (!_dialogService.Confirm(message + "\n\nScaricare e installare ora?", "Aggiornamento"))
            return;

        IsUpdateDownloading = true;
        try
        {
            // Progress<double> captures the synchronization context when it is created, here on
            // the UI thread, so each report sets UpdateProgress there.
            var setup = await _updateService.DownloadAsync(manifest, new Progress<double>(value => UpdateProgress = value));
            // Shutdown happens only after the download completes and the installer starts. If
            // either step throws, the exception still leaves the method, and the finally block
            // first clears the flag so the command is enabled again.
            UpdateService.StartInstaller(setup);
            _applicationControl.Shutdown();
        }
        finally
        {
            IsUpdateDownloading = false;
        }
    }

    private static string GetFileVersion()
    {
        // Falls back to a fixed version string when the executable carries no file version.
        return FileVersionInfo.GetVersionInfo(Environment.ProcessPath!).FileVersion ?? "0.0.0.0";
    }

    /// <summary>
    /// Screens switch one after another, so if one throws the later ones keep the old archive. The
    /// error is shown in a dialog and never faults the task the setter discards.
    /// </summary>
    private async Task ChangeArchiveSafeAsync(int archiveId)
    {
        try
        {
            await Quotes.SetArchiveAsync(archiveId);
            await DeliveryNotes.SetArchiveAsync(archiveId);
            await Invoices.SetArchiveAsync(archiveId);
            await Receivables.SetArchiveAsync(archiveId);
            Contacts.SetArchive(archiveId);
        }
        catch (Exception exception)
        {
            _dialogService.ShowError(exception.Message, "Cambio archivio");
        }
    }

    private async Task CreateArchiveAsync()
    {
        var window = new ArchiveYearWindow(
            Archives.Count == 0 ? DateTime.Today.Year : Math.Max(DateTime.Today.Year, Archives.Max(x => x.Anno) + 1))
        {
            Owner = System.Windows.Application.Current.MainWindow,
        };
        if (window.ShowDialog() != true)
            return;
        var created = await _archiveService.CreateAsync(window.Year);
        // Inserted at the top without sorting the list again.
        Archives.Insert(0, created);
        var first = SelectedArchive is null;
        SelectedArchive = created;
        // With no archive selected before, the setter takes this for the start's first assignment
        // and loads no screen, so they are loaded here.
        if (first) await ChangeArchiveSafeAsync(created.IdArchivio);
    }

    /// <summary>
    /// For example, 150 becomes 100, -3 becomes 0 and NaN becomes 0. Both the getter and the setter
    /// of UpdateProgress use this helper.
    /// </summary>
    private static double NormalizeProgress(double value)
        => double.IsFinite(value) ? Math.Clamp(value, 0, 100) : 0;

    private void OpenManual()
    {
        try
        {
            _externalNavigation.Open("https://docs.example/manuali/index.html");
        }
        catch (Exception exception)
        {
            _dialogService.ShowError(exception.Message, "Manuale online");
        }
    }

    /// <summary>
    /// Dispatcher.Invoke blocks the raising thread until the UI thread has raised PropertyChanged
    /// for LicenseStatus.
    /// </summary>
    private void OnLicenseChanged(object? sender, EventArgs e)
    {
        if (System.Windows.Application.Current.Dispatcher.CheckAccess())
            OnPropertyChanged(nameof(LicenseStatus));
        else
            System.Windows.Application.Current.Dispatcher.Invoke(() => OnPropertyChanged(nameof(LicenseStatus)));
    }
}
