using System.Windows;
using EvmeDex.ViewModels;

namespace EvmeDex.Views.Contacts
{
    public partial class ContactEditWindow : Window
    {
        public ContactEditWindow(ContactEditViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;

            // Setting DialogResult is valid only for a window shown with ShowDialog, so use a fresh
            // view model per dialog.
            viewModel.RequestClose += result =>
            {
                DialogResult = result;
                Close();
            };
        }
    }
}
