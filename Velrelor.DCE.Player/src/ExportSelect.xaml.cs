/*
 * Lets the user pick which video view to export from a list of thumbnails. Thumbnails are
 * generated through PrepareAV only when the DCEInfo has none yet and are then stored on it, so a
 * later dialog for the same DCEInfo reuses them. The chosen thumbnail's type is exposed through
 * ExportChoice after the dialog closes with a true result.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using log4net;

namespace Velrelor.DCE.Player
{
    /// <summary>
    /// Interaction logic for ExportSelect.xaml
    /// </summary>
    public partial class ExportSelect : Window
    {
        public ExportThumbnailInfo.ThumbnailType ExportChoice { get; private set; }

        private static readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ExportSelect(AppOptions appOptions, DCEInfo dceInfo)
        {
            InitializeComponent();

            ExportChoice = ExportThumbnailInfo.ThumbnailType.Unknown;

            if (dceInfo == null)
            {
                throw new ArgumentNullException("dceInfo");
            }

            try
            {
                if (dceInfo.Thumbnails.Count == 0)
                {
                    var prepareAv = new Media.PrepareAV(appOptions, dceInfo.EventFile, dceInfo.DceFileName, dceInfo);
                    dceInfo.Thumbnails = prepareAv.GenerateThumbnails();
                }

                lb_exportThumbnails.ItemsSource = dceInfo.Thumbnails;
            }
            catch (Exception e)
            {
                // Thumbnail failures are logged and shown in a modal ErrorDialog, and the window
                // is still constructed without its list bound.
                var message = string.Format("Problem while creating Export file: {0}", e.Message);
                _logger.Warn(message);
                var issueDialog = new ErrorDialog();
                issueDialog.Title = "Error Creating Export File";
                issueDialog.tb_Message.Text = message;
                issueDialog.ShowDialog();
            }
        }

        private void lb_exportThumbnails_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lb_exportThumbnails.SelectedItem is ExportThumbnailInfo)
            {
                btn_ExportVideo.IsEnabled = true;
            }
        }

        /// <summary>
        /// Closes with a true result even when the selection is not a thumbnail, in which case
        /// ExportChoice remains Unknown.
        /// </summary>
        private void btn_ExportVideo_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = lb_exportThumbnails.SelectedItem;
            if (selectedItem is ExportThumbnailInfo)
            {
                ExportChoice = ((ExportThumbnailInfo)selectedItem).Type;
            }
            this.DialogResult = true;
            this.Close();
        }
    }
}
