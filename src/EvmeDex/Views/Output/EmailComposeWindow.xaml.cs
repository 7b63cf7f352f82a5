using System.Windows;
using EvmeDex.ViewModels;

namespace EvmeDex.Views.Output
{
    public partial class EmailComposeWindow : Window
    {
        public EmailComposeWindow(EmailComposeViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;

            // Setting DialogResult is valid only for a window shown with ShowDialog.
            viewModel.RequestClose += result =>
            {
                DialogResult = result;
                Close();
            };
        }
    }
}
