/*
 * Downloads an update installer into the temp folder, checks it against the expected MD5 on a
 * background worker, and closes the control with a result. The constructor fixes the target path
 * and wires the events. Loading starts the download, the download's completion starts the hash
 * check, and the worker's completion closes the control. Close and unload cancel whichever stage
 * is busy.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Net;

namespace EvveVan
{
    /// <summary>
    /// Interaction logic for UpdateDownloadingWpfContents.xaml
    /// </summary>
    public partial class UpdateDownloadingWpfContents : UpdateBaseWpfContents
    {

        public UpdateDownloadingWpfContents(IVelrelorUpdateable applicationInfo, VelrelorUpdateInfo updateInfo)
            : base(applicationInfo, updateInfo)
        {
            InitializeComponent();
            // The full temp path is normalized here and again on load, so the prefix check
            // compares like with like.
            string tempFolder = System.IO.Path.GetFullPath(System.IO.Path.GetTempPath());
            // GetFileName keeps only the last segment of the update's file name, so a name like
            // sub/setup.exe becomes setup.exe in the temp folder.
            this.FilePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(tempFolder, System.IO.Path.GetFileName(updateInfo.Filename)));
            this.ExpectedMD5 = updateInfo.MD5;
            this.Client = new WebClient();
            this.Client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Client_DownloadProgressChanged);
            this.Client.DownloadFileCompleted += new AsyncCompletedEventHandler(Client_DownloadFileCompleted);
            this.WorkerThread = new BackgroundWorker();
            this.WorkerThread.DoWork += new DoWorkEventHandler(WorkerThread_DoWork);
            this.WorkerThread.WorkerSupportsCancellation = true;
            this.WorkerThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerThread_RunWorkerCompleted);
        }

        public string FilePath { get; protected set; }
        protected string ExpectedMD5 { get; set; }
        protected WebClient Client { get; set; }
        protected BackgroundWorker WorkerThread { get; set; }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.tb_newVersion.Text = UpdateData.CurrentVersion.ToString();
            string tempFolder = System.IO.Path.GetFullPath(System.IO.Path.GetTempPath());
            try
            {
                // Downloads only when the target lies strictly below the temp folder; a path equal
                // to it or outside it closes with No.
                if (this.FilePath.Length <= tempFolder.Length
                    || !this.FilePath.StartsWith(tempFolder, StringComparison.OrdinalIgnoreCase))
                {
                    CloseControl(System.Windows.Forms.DialogResult.No);
                    return;
                }
                this.Client.DownloadFileAsync(this.UpdateData.InstallerUri, this.FilePath);
            }
            catch
            {
                // Any failure while starting the download also closes with No.
                CloseControl(System.Windows.Forms.DialogResult.No);
            }
        }

        void WorkerThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The result is the one set by the hash check: OK on a match, otherwise No.
            CloseControl((System.Windows.Forms.DialogResult)e.Result);
        }

        void WorkerThread_DoWork(object sender, DoWorkEventArgs e)
        {
            string[] args = (string[])e.Argument;
            // Defaults to No, so a mismatch needs no further step.
            e.Result = System.Windows.Forms.DialogResult.No;
            if (args.Length != 2)
            {
                throw new Exception("Not Enough Parameters");
            }
            // The comparison ignores case, so the expected digest's letter case does not matter.
            if (string.Equals(VelrelorHasher.HashFile(args[0], VelrelorHashTypes.MD5), args[1], StringComparison.OrdinalIgnoreCase))
            {
                e.Result = System.Windows.Forms.DialogResult.OK;
            }
        }

        void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A download stopped by CancelAsync closes with Abort, not Cancel.
            if (e.Cancelled)
            {
                CloseControl(System.Windows.Forms.DialogResult.Abort);
                return;
            }
            if (e.Error != null)
            {
                CloseControl(System.Windows.Forms.DialogResult.No);
                return;
            }
            // Passes the path and the expected MD5 as the two-element array the worker requires.
            this.WorkerThread.RunWorkerAsync(new string[] { this.FilePath, this.ExpectedMD5 });
        }

        void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            this.pb_downloadProgress.Value = e.ProgressPercentage;
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            // Close first cancels whichever stage is running and returns, and a cancelled download
            // then closes through its completion handler; only when nothing is busy does it close
            // with Cancel.
            if (this.Client.IsBusy) { this.Client.CancelAsync(); return; }
            if (this.WorkerThread.IsBusy) { this.WorkerThread.CancelAsync(); return; }
            CloseControl(System.Windows.Forms.DialogResult.Cancel);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Cancels outstanding work without closing.
            if (this.Client.IsBusy) { this.Client.CancelAsync(); }
            if (this.WorkerThread.IsBusy) { this.WorkerThread.CancelAsync(); }
        }
    }
}
