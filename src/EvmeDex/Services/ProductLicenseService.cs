/*
 * Adapts a licensing client to the application's license status and license management interfaces.
 * The client's change notifications are re-raised as this service's own LicenseChanged event.
 * Status is read from the client's State. The license is refreshed once at construction and again
 * after the license window returns.
 */
using System;
using EvmeDex.Application.Licensing;
using EvmeDex.Services.Application;
using Calvilor.Licensing.Client.Wpf;

namespace EvmeDex.Services;

public sealed class ProductLicenseService:IProductLicenseStatusProvider,IProductLicenseManagementService
{
    private readonly ProductLicensingClient _client;

    public ProductLicenseService(ProductLicensingClient client)
    {
        _client = client;
        _client.LicenseChanged += (_, _) => LicenseChanged?.Invoke(this, EventArgs.Empty);
        _client.RefreshLicense();
    }

    public bool IsLicensed => _client.State.IsLicensed;
    /// <summary>
    /// In demo mode the client's state message is appended to the label.
    /// </summary>
    public string DisplayStatus =>
        _client.State.IsLicensed
        ? "Licenza attiva"
        : "Modalità DEMO — " + _client.State.Message;
    public bool CanCreateDocument(int totalDocuments) => _client.CanCreateDocument(totalDocuments);
    public event EventHandler? LicenseChanged;

    /// <summary>
    /// Must run on the WPF UI thread, because the owner is read from
    /// Application.Current.MainWindow. The refresh afterwards picks up whatever was changed in the
    /// window.
    /// </summary>
    public void ShowLicenseWindow()
    {
        var owner = System.Windows.Application.Current.MainWindow;
        _client.ShowLicenseWindow(owner);
        _client.RefreshLicense();
    }
}
