using System.Windows;

namespace EvveVan
{
    public class UpdateBaseWpfContents : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Form completion event
        /// </summary>
        public delegate void FormExitEventHandler(object sender, WpfDialogResultEventArg e);
        public event FormExitEventHandler FormExitEvent;

        /// <summary>
        /// Class constructor
        /// </summary>
        public UpdateBaseWpfContents()
        {
        }
        public UpdateBaseWpfContents(IVelrelorUpdateable applicationInfo, VelrelorUpdateInfo updateInfo)
        {
            this.ApplicationData = applicationInfo;
            this.UpdateData = updateInfo;
        }

        /// <summary>
        /// Application Launching Update
        /// </summary>
        protected IVelrelorUpdateable ApplicationData { get; set; }

        /// <summary>
        /// Update data that we downloaded
        /// </summary>
        protected VelrelorUpdateInfo UpdateData { get; set; }

        /// <summary>
        /// Trigger closing event
        /// </summary>
        protected void CloseControl(System.Windows.Forms.DialogResult finalStatus)
        {
            // If the event is available, trigger it
            this.FormExitEvent?.Invoke(this, new WpfDialogResultEventArg() { FormResult = finalStatus });
        }
    }
}
