/*
 * Modal error window whose close button sets DialogResult to true, which ends ShowDialog for the
 * caller.
 */
using System.Windows;

namespace Velrelor.DCE.Player
{
    /// <summary>
    /// Interaction logic for ErrorDialog.xaml
    /// </summary>
    public partial class ErrorDialog : Window
    {
        public ErrorDialog()
        {
            InitializeComponent();
        }

        void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
