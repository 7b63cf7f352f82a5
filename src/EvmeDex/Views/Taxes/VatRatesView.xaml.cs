/*
 * Builds the controls declared in its XAML and holds no logic of its own.
 */
using System.Windows.Controls;

namespace EvmeDex.Views.Taxes
{
    public partial class VatRatesView : UserControl
    {
        public VatRatesView()
        {
            InitializeComponent();
        }
    }
}
