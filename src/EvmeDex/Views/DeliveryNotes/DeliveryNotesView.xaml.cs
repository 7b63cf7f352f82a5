/*
 * Builds the controls declared in its XAML and adds no logic of its own.
 */
using System.Windows.Controls;

namespace EvmeDex.Views.DeliveryNotes
{
    public partial class DeliveryNotesView : UserControl
    {
        public DeliveryNotesView()
        {
            InitializeComponent();
        }
    }
}
