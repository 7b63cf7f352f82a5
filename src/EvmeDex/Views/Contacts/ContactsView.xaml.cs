/*
 * Builds the controls declared in its XAML and holds no logic of its own.
 */
using System.Windows.Controls;

namespace EvmeDex.Views.Contacts
{
    public partial class ContactsView : UserControl
    {
        public ContactsView()
        {
            InitializeComponent();
        }
    }
}
