using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using EvveVan;

namespace Updater
{
    public class EvveVan
    {
        /// <summary>
        /// Default URL for XML File
        /// </summary>
        private const string UpdaterXmlUriStr = @"http://updates.example/VelrelorUpdates.xml?dl=1";
        private const string StagingUpdaterXmlUriStr = @"http://updates.example/VelrelorUpdates_Staging.xml?dl=1";

        /// <summary>
        /// If this file is found, the staging URL in the previous 2 constants will be used
        /// </summary>
        private const string StagingCheckFile = @"Velrelor\StagingUpdater.txt";

        /// <summary>
        /// Set up to run in background
        /// </summary>
        /// <param name="applicationInfo">A lightweight class containing basic data the update application needs</param>
        public EvveVan(IVelrelorUpdateable applicationInfo)
        {
            this.ApplicationData = applicationInfo;
            this.WorkerThread = new BackgroundWorker();
            this.WorkerThread.DoWork += new DoWorkEventHandler(this.WorkerThread_DoWork);
            this.WorkerThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.WorkerThread_RunWorkerCompleted);
        }

        /// <summary>
        /// Full location to staging file
        /// </summary>
        protected static string StagingCheckFileFull
        {
            get
            {
                string dir = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string path = Path.Combine(dir, StagingCheckFile);
                return path;
            }
        }

        /// <summary>
        /// Application Launching Update
        /// </summary>
        public IVelrelorUpdateable ApplicationData { get; set; }

        /// <summary>
        /// Update check background worker
        /// </summary>
        protected BackgroundWorker WorkerThread { get; set; }

        /// <summary>
        /// Default location to use for updates
        /// </summary>
        public static string UpdaterXmlUri
        {
            get
            {
                if (File.Exists(StagingCheckFileFull))
                {
                    return StagingUpdaterXmlUriStr;
                }
                else
                {
                    return UpdaterXmlUriStr;
                }
            }
        }

        /// <summary>
        /// Check for updates. This will thread off the check process
        /// </summary>
        public void DoUpdate()
        {
            if (this.WorkerThread.IsBusy == false)
            {
                this.WorkerThread.RunWorkerAsync(this.ApplicationData);
            }
        }

        #region BackgroundWorker Functions
        /// <summary>
        /// Show the update screen when a newer version was found
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkerThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error / timeout
            if (e.Cancelled == true || e.Error != null)
            {
                return;
            }

            // Update data from Web
            var appInfo = (VelrelorUpdateInfo)e.Result;

            // If there is no app data, or its not a new version, exit
            if (appInfo == null || appInfo.IsVersionNewerThan(this.ApplicationData.ApplicationAssembly.GetName().Version) == false)
            {
                return;
            }

            // Show Update Screen
            var detailForm = new UpdateAvailableForm(this.ApplicationData, appInfo);
            if (detailForm.ShowDialog(this.ApplicationData.Context) == DialogResult.Yes)
            {
                this.DownloadUpdate(appInfo);
            }
        }

        /// <summary>
        /// Check the web site for updates
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkerThread_DoWork(object sender, DoWorkEventArgs e)
        {
            var appData = (IVelrelorUpdateable)e.Argument;

            // If there is no real connection, skip
            if (VelrelorUpdateInfo.DoesFileExistsOnServer(appData.UpdateXmlLocation) == false)
            {
                e.Cancel = true;
                return;
            }

            // Return the info
            e.Result = VelrelorUpdateInfo.GetLatestInfo(appData.UpdateXmlLocation, appData.ApplicationID);
        }
        #endregion

        #region Download updates
        protected void DownloadUpdate(VelrelorUpdateInfo dataIn)
        {
            var updateDownloadForm = new UpdateDownloadingForm(this.ApplicationData, dataIn);
            var result = updateDownloadForm.ShowDialog(this.ApplicationData.Context);
            switch (result)
            {
                case DialogResult.OK:
                    // Run setup
                    UpdateApplication(updateDownloadForm.FilePath);
                    // Shut down this application
                    System.Windows.Forms.Application.Exit(); 
                    break;

                case DialogResult.Abort:
                    MessageBox.Show($"The update download was cancelled.\nThis program has not been modified.",
                        "Update Download Cancelled",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;

                case DialogResult.Cancel:
                default:
                    MessageBox.Show($"There was a problem downloading the update.\nPlease try again later.",
                        "Update Download Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;
            }
        }

        /// <summary>
        /// Run updates
        /// </summary>
        protected void UpdateApplication(string updateFilePath)
        {
            // NO LOGGING AT THIS POINT - Possible for the application to be deleted
            System.Diagnostics.Process.Start(updateFilePath);
        }
        #endregion

    }
}
