/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace EvmeDex.Views.Receivables
{
    public partial class ReceivablesView : UserControl
    {
        public ReceivablesView()
        {
            InitializeComponent();
        }
    }
}
