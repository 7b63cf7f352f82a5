using System.Windows;

namespace EvmeDex.Views.Archives
{
    public partial class ArchiveYearWindow : Window
    {
        public ArchiveYearWindow(int proposedYear)
        {
            InitializeComponent();
            Year = proposedYear;
            YearText.Text = proposedYear.ToString();
            YearText.SelectAll();
        }

        public int Year { get; private set; }

        /// <summary>
        /// Only a number is checked here; the archive service rejects a year out of range.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (!int.TryParse(YearText.Text.Trim(), out var year))
            {
                MessageBox.Show(this, "Inserire un anno valido.", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            Year = year;
            DialogResult = true;
        }
    }
}
