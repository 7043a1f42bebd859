/*
 * WPF content of the update-available dialog: it shows the new version and turns each button into
 * a dialog result raised through FormExitEvent to the hosting form. The caller downloads only on
 * Yes, so No and Close both decline the update.
 */
using System.Windows.Forms;
using System.Windows;
using System.Windows.Controls;

namespace EvveVan
{
    /// <summary>
    /// When a new update is present, this screen is shown.
    /// </summary>
    public partial class UpdateAvailableFormWpfContents : UpdateBaseWpfContents
    {
        public UpdateAvailableFormWpfContents(IVelrelorUpdateable applicationInfo, VelrelorUpdateInfo updateInfo) 
            : base(applicationInfo, updateInfo)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the version from the downloaded update data, not the running assembly's version.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Set version info
            this.tb_newVersion.Text = this.UpdateData.CurrentVersion.ToString();
        }
        private void hl_ShowDetails_Click(object sender, RoutedEventArgs e)
        {
            // The details window is modal and disposed on return, and its result is ignored, so
            // this dialog stays open afterwards.
            using (var detailsForm = new UpdateDetailsForm(this.ApplicationData, this.UpdateData))
            {
                detailsForm.ShowDialog();
            }
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.CloseControl(DialogResult.Cancel);
        }

        private void btn_No_Click(object sender, RoutedEventArgs e)
        {
            this.CloseControl(DialogResult.No);
        }

        private void btn_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.CloseControl(DialogResult.Yes);
        }
    }
}
