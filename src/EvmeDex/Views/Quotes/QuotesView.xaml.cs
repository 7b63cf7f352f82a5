/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace EvmeDex.Views.Quotes
{
    public partial class QuotesView : UserControl
    {
        public QuotesView()
        {
            InitializeComponent();
        }
    }
}
