/*
 * Dialog bound to a PaymentEditViewModel; when it raises RequestClose, the bool becomes the dialog
 * result and the window closes.
 */
using System.Windows;
using EvmeDex.ViewModels;

namespace EvmeDex.Views.Receivables
{
    public partial class PaymentEditWindow : Window
    {
        public PaymentEditWindow(PaymentEditViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;

            vm.RequestClose += (result) =>
            {
                DialogResult = result;
                Close();
            };
        }
    }
}
