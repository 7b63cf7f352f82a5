/*
 * Builds the main window from its XAML and sets the injected view model as the DataContext for its
 * bindings.
 */
using System.Windows;
using EvmeDex.ViewModels;

namespace EvmeDex.Views
{
    public partial class MainWindow : Window
    {
        public MainWindow(MainWindowViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
