/*
 * Builds the controls declared in its XAML and holds no logic of its own.
 */
using System.Windows.Controls;

namespace EvmeDex.Views.Invoices
{
    public partial class InvoicesView : UserControl
    {
        public InvoicesView()
        {
            InitializeComponent();
        }
    }
}
