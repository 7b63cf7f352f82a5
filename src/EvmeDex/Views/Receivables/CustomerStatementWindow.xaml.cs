/*
 * Window code-behind that only loads its XAML; no DataContext is assigned here.
 */
using System.Windows;

namespace EvmeDex.Views.Receivables
{
    public partial class CustomerStatementWindow : Window
    {
        public CustomerStatementWindow()
        {
            InitializeComponent();
        }
    }
}
