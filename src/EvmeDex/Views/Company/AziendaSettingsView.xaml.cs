/*
 * Builds the controls declared in its XAML and holds no logic of its own.
 */
using System.Windows.Controls;

namespace EvmeDex.Views.Company
{
    public partial class AziendaSettingsView : UserControl
    {
        public AziendaSettingsView()
        {
            InitializeComponent();
        }
    }
}
