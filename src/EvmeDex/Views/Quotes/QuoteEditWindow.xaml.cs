/*
 * Dialog bound to a QuoteEditViewModel that closes itself when the view model raises RequestClose.
 */
using System.Windows;
using EvmeDex.ViewModels;

namespace EvmeDex.Views.Quotes
{
    public partial class QuoteEditWindow : Window
    {
        public QuoteEditWindow(QuoteEditViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;

            viewModel.RequestClose += CloseRequested;
        }

        private void CloseRequested(bool result)
        {
            // WPF throws here unless the window was opened with ShowDialog.
            DialogResult = result;
            Close();
        }
    }
}
