using System.IO;
using System.Windows;
using EvmeDex.Application.Output;
using EvmeDex.ViewModels;
using Microsoft.Web.WebView2.Wpf;

namespace EvmeDex.Views.Output
{
    public partial class DocumentPreviewWindow : Window
    {
        private readonly RenderedDocument _document;
        private readonly Func<EmailComposeViewModel> _createEmail;

        public DocumentPreviewWindow(RenderedDocument document, Func<EmailComposeViewModel> createEmail)
        {
            InitializeComponent();
            _document = document;
            _createEmail = createEmail;
            Title = document.Title;
            // The browser's data folder defaults to the program's folder, which is not writable once
            // installed, so it lives under the user's local application data.
            Browser.CreationProperties = new CoreWebView2CreationProperties
            {
                UserDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EvmeDex", "WebView2"),
            };
            // The commands work on the shown page, so they are enabled once it has loaded.
            Browser.NavigationCompleted += (_, _) => Commands.IsEnabled = true;
            Loaded += Window_Loaded;
        }

        /// <summary>
        /// async void is needed for a WPF event handler; each handler shows its own errors.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                await Browser.EnsureCoreWebView2Async();
                // NavigateToString refuses pages above 2 MB, which an embedded logo can reach, so the
                // page is shown from a file in the temporary folder that the e-mail's PDF uses.
                var htmlPath = Path.Combine(TempFolder(), Path.ChangeExtension(_document.SuggestedFileName, ".html"));
                await File.WriteAllTextAsync(htmlPath, _document.Html);
                Browser.CoreWebView2.Navigate(new Uri(htmlPath).AbsoluteUri);
            }
            catch (Exception exception)
            {
                ShowError(exception, "Anteprima");
            }
        }

        private void Print_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Browser.CoreWebView2.ShowPrintUI();
            }
            catch (Exception exception)
            {
                ShowError(exception, "Stampa");
            }
        }

        private async void SavePdf_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dialog = new Microsoft.Win32.SaveFileDialog
                {
                    Filter = "Documento PDF (*.pdf)|*.pdf",
                    FileName = _document.SuggestedFileName,
                };
                if (dialog.ShowDialog(this) != true)
                    return;
                await WritePdfAsync(dialog.FileName);
                MessageBox.Show(this, "PDF salvato in:\n" + dialog.FileName, "Salva PDF", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception exception)
            {
                ShowError(exception, "Salva PDF");
            }
        }

        /// <summary>
        /// The PDF is written to a temporary folder under the suggested name, which the attachment
        /// keeps, and then the e-mail window sends it.
        /// </summary>
        private async void Send_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var pdfPath = Path.Combine(TempFolder(), _document.SuggestedFileName);
                await WritePdfAsync(pdfPath);
                var viewModel = _createEmail();
                viewModel.Initialize(_document, pdfPath);
                new EmailComposeWindow(viewModel) { Owner = this }.ShowDialog();
            }
            catch (Exception exception)
            {
                ShowError(exception, "Invio email");
            }
        }

        private static string TempFolder()
            => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "EvmeDex")).FullName;

        private async Task WritePdfAsync(string path)
        {
            if (!await Browser.CoreWebView2.PrintToPdfAsync(path, null))
                throw new InvalidOperationException("Impossibile creare il PDF.");
        }

        private void ShowError(Exception exception, string title)
            => MessageBox.Show(this, exception.Message, title, MessageBoxButton.OK, MessageBoxImage.Error);
    }
}
