/*
 * WPF content of the details dialog: it compares the running assembly's version with the update's
 * and shows the trimmed update description. Both buttons only close it.
 */
using System;
using System.Windows.Forms;
using System.Windows;

namespace EvveVan
{
    /// <summary>
    /// When clicked on the details link, this screen is shown.
    /// </summary>
    public partial class UpdateDetailsFormWpfContents : UpdateBaseWpfContents
    {
        public UpdateDetailsFormWpfContents(IVelrelorUpdateable applicationInfo, VelrelorUpdateInfo updateInfo) : base(applicationInfo, updateInfo)
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Version currVersion = this.ApplicationData.ApplicationAssembly.GetName().Version;
            this.tb_currentVersion.Text = VelrelorUpdateInfo.FormatVersionWithBuild(currVersion);
            this.tb_newVersion.Text = VelrelorUpdateInfo.FormatVersionWithBuild(this.UpdateData.CurrentVersion);
            this.fd_text.Inlines.Add(new System.Windows.Documents.Run(this.UpdateData.Description.Trim()));
        }
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.CloseControl(DialogResult.Cancel);
        }

        /// <summary>
        /// Ok returns Cancel just like Close, since the details link that opened this window
        /// ignores the result.
        /// </summary>
        private void btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            this.CloseControl(DialogResult.Cancel);
        }
    }
}
