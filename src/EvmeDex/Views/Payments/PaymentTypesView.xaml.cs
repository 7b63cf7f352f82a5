/*
 * Builds the controls declared in its XAML and holds no logic of its own.
 */
using System.Windows.Controls;

namespace EvmeDex.Views.Payments
{
    public partial class PaymentTypesView : UserControl
    {
        public PaymentTypesView()
        {
            InitializeComponent();
        }
    }
}
