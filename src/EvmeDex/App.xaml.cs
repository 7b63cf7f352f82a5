using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using EvmeDex.Infrastructure.Persistence;
using EvmeDex.Services.Application;
using EvmeDex.ViewModels;
using EvmeDex.Views;
using Microsoft.Extensions.DependencyInjection;

namespace EvmeDex
{
    public partial class App : System.Windows.Application
    {
        private const string ErrorTitle = "Errore imprevisto";

        /// <summary>
        /// async void is needed for the WPF start; the database is ready before the main window
        /// exists, and a failed start ends the program after showing why.
        /// </summary>
        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Bindings read and show numbers and dates in the user's culture ("12,50"), not en-US.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            var services = new ServiceCollection().AddEvmeDex().BuildServiceProvider();
            var log = services.GetRequiredService<IApplicationLog>();
            var dialogs = services.GetRequiredService<IUserDialogService>();
            DispatcherUnhandledException += (_, args) =>
            {
                log.Write("DispatcherUnhandledException", args.Exception);
                dialogs.ShowError(args.Exception.Message, ErrorTitle);
                // The program goes on after the message.
                args.Handled = true;
            };
            AppDomain.CurrentDomain.UnhandledException += (_, args) =>
            {
                // The process ends after this handler, so the message is shown on this thread.
                var exception = args.ExceptionObject as Exception ?? new Exception(Convert.ToString(args.ExceptionObject));
                log.Write("AppDomain.UnhandledException", exception);
                MessageBox.Show(exception.Message, ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            };
            TaskScheduler.UnobservedTaskException += (_, args) =>
            {
                args.SetObserved();
                // Raised on the finalizer thread, so the message is shown on the UI thread.
                log.Write("TaskScheduler.UnobservedTaskException", args.Exception);
                Dispatcher.InvokeAsync(() => dialogs.ShowError(args.Exception.Message, ErrorTitle));
            };

            MainWindowViewModel viewModel;
            try
            {
                await services.GetRequiredService<DatabaseInitializer>().InitializeAsync();
                viewModel = services.GetRequiredService<MainWindowViewModel>();
                var window = new MainWindow(viewModel);
                MainWindow = window;
                window.Show();
            }
            catch (Exception exception)
            {
                log.Write("Avvio", exception);
                dialogs.ShowError(exception.Message, "Avvio non riuscito");
                Shutdown();
                return;
            }
            // A failure while loading the screens reaches DispatcherUnhandledException, which shows
            // it and leaves the main window open.
            await viewModel.InitializeAsync();
        }
    }
}
