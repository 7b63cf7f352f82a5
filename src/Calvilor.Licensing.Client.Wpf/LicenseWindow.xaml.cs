/*
 * Modal window that shows the product's license state and lets the user create a machine request,
 * import a received .lic file or open the license folder. Each action calls the shared
 * ProductLicensingClient, and RefreshView re-validates after a change so the status, instructions
 * and buttons match the files on disk. Errors from these calls are shown as warning message boxes
 * instead of leaving the handlers.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace Calvilor.Licensing.Client.Wpf;

public partial class LicenseWindow : Window
{
    private readonly ProductLicensingClient _client;
    private readonly LicensingProductOptions _options;

    public LicenseWindow(ProductLicensingClient client, LicensingProductOptions options)
    {
        InitializeComponent();
        _client = client;
        _options = options;
        ProductText.Text = options.ProductName;
        RefreshView();
    }

    private void RefreshView()
    {
        // RefreshLicense re-validates the installed file and raises the client's LicenseChanged
        // event, so every view refresh also notifies other subscribers.
        var state = _client.RefreshLicense();
        StatusText.Text = state.IsLicensed
            ? "Licenza attiva"
            : "Modalità DEMO";
        DetailText.Text = state.Message;
        var requestExists = File.Exists(_client.RequestPath);
        // Three cases: unlicensed with a request file asks for the .lic import or a new request;
        // unlicensed without one states the demo limit; licensed shows id, customer and expiry
        // from the claims.
        InstructionText.Text = !state.IsLicensed
            ? requestExists
                ? "La richiesta esiste già. Importa il file .lic ricevuto oppure rigenera la richiesta se la macchina è cambiata."
                : $"Crea una richiesta da inviare al fornitore. Senza licenza il programma consente fino a {_options.DemoDocumentLimit} documenti."
            : $"Licenza: {state.License?.Claims.LicenseId}\nCliente: {state.License?.Claims.CustomerName}\nScadenza: {FormatExpiry(state.License?.Claims.ExpiresAtUtc)}";
        CreateRequestButton.Content = requestExists
            ? "Rigenera richiesta licenza"
            : "Crea richiesta licenza";
        // Import is hidden only while unlicensed with no request file; when licensed it stays
        // visible so the license can be replaced.
        ImportLicenseButton.Visibility = requestExists || state.IsLicensed
            ? Visibility.Visible
            : Visibility.Collapsed;
    }

    /// <summary>
    /// Being async void, this handler catches its own exceptions; Run cannot wrap it because Run
    /// only takes a synchronous Action.
    /// </summary>
    private async void CreateRequest_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var path = await _client.CreateOrReplaceRequestAsync();
            System.Windows.MessageBox.Show(this,
                "Richiesta salvata in:\n" + path,
                "Richiesta licenza",
                MessageBoxButton.OK,
                MessageBoxImage.Information);
            RefreshView();
        }
        catch (Exception exception)
        {
            System.Windows.MessageBox.Show(this,
                exception.Message,
                "Gestione licenza",
                MessageBoxButton.OK,
                MessageBoxImage.Warning);
        }
    }

    private void ImportLicense_Click(object sender, RoutedEventArgs e) => Run(() =>
    {
        var dialog = new Microsoft.Win32.OpenFileDialog
        {
            Title = "Seleziona la licenza ricevuta",
            Filter = "Licenza (*.lic)|*.lic|Tutti i file (*.*)|*.*"
        };
        // Cancelling the dialog returns with no message and no refresh.
        if (dialog.ShowDialog(this) != true)
            return;
        // Throws with a localized message if the file is rejected; Run shows it and the installed
        // license is left as it was.
        _client.ImportLicense(dialog.FileName);
        System.Windows.MessageBox.Show(this,
            "Licenza installata e verificata correttamente.",
            "Licenza attiva",
            MessageBoxButton.OK,
            MessageBoxImage.Information);
        RefreshView();
    });

    private void OpenFolder_Click(object sender, RoutedEventArgs e) => Run(() =>
        Process.Start(new ProcessStartInfo("explorer.exe", _client.LicenseDirectory)
            { UseShellExecute = true }));

    private void Run(Action action)
    {
        try
        {
            action();
        }
        catch (Exception exception)
        {
            System.Windows.MessageBox.Show(this,
                exception.Message,
                "Gestione licenza",
                MessageBoxButton.OK,
                MessageBoxImage.Warning);
        }
    }

    /// <summary>
    /// A null expiry is shown as none; otherwise the instant is converted to local time and printed
    /// in the current culture's short date format.
    /// </summary>
    private static string FormatExpiry(DateTimeOffset? value) => value is null
        ? "Nessuna"
        : value.Value.LocalDateTime.ToString("d");
}
