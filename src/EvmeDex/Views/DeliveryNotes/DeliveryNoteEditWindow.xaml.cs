using System.Windows;
using EvmeDex.ViewModels;

namespace EvmeDex.Views.DeliveryNotes
{
    public partial class DeliveryNoteEditWindow : Window
    {
        public DeliveryNoteEditWindow(DeliveryNoteEditViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.RequestClose += CloseRequested;
        }

        private void CloseRequested(bool result)
        {
            // Shown modally by its editor service, so DialogResult is valid here.
            DialogResult = result;
            Close();
        }
    }
}
