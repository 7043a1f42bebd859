/*
 * Runs an export of the chosen view through an ExportProcessor once the window has rendered. On
 * completion it offers a save dialog and copies the produced file to the chosen path. The window
 * closes after the completion handler in every case, whether the export finished, was cancelled or
 * the user declined to save.
 */
using System;
using System.Text;
using System.Windows;

using Velrelor.DCE.Player.Media;
using log4net;
using Microsoft.Win32;

namespace Velrelor.DCE.Player
{
    /// <summary>
    /// Interaction logic for ExportVideo.xaml
    /// </summary>
    public partial class ExportVideo : Window
    {
        private ExportThumbnailInfo.ThumbnailType _exportType;
        private ExportProcessor _exportProcessor;

        private AppOptions _appOptions { get; set; }

        private DCEInfo _dceInfo { get; set; }

        public ExportVideo(AppOptions appOptions, DCEInfo dceInfo, IUiBusy uiBusy, ExportThumbnailInfo.ThumbnailType exportType)
        {
            InitializeComponent();

            _exportType = exportType;
            _appOptions = appOptions;
            _dceInfo = dceInfo;

            tb_exportName.Text = exportType.ToString();
            _exportProcessor = new ExportProcessor(appOptions, dceInfo, uiBusy);
            _exportProcessor.ExportFileCompleteEvent += ExportFileComplete;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Generation starts only after the window's content has rendered.
            _exportProcessor.GenerateExportFile(_exportType);
        }

        private void ExportFileComplete(object sender, EventArgs e)
        {
            // check for cancel
            if (_exportProcessor.ProcessorStatus.WorkerState == WorkerThreadStateType.Completed
                && _exportProcessor.ExportFilename != string.Empty)
            {
                // The suggested name joins with underscores a fixed prefix, the serial number, the
                // event time as year, month and day followed by 12-hour hour, minutes and AM/PM,
                // and the export type.
                var sb = new StringBuilder();
                sb.Append("Velrelor_");
                sb.Append(_dceInfo.SerialNumber + "_");
                sb.Append(_dceInfo.EventTime.ToString("yyyyMMdd_hhmmtt") + "_");
                sb.Append(_exportType.ToString());

                var saveDialog = new SaveFileDialog();
                saveDialog.Filter = "Video files (*.mp4)|*.mp4|All files (*.*)|*.*";
                saveDialog.FileName = sb.ToString();

                var result = saveDialog.ShowDialog();

                if (result == true)
                {
                    // An existing file at the chosen path is overwritten.
                    System.IO.File.Copy(_exportProcessor.ExportFilename, saveDialog.FileName, true);
                }
            }
            this.Close();
        }
    }
}
