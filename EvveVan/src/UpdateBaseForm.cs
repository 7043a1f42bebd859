/*
 * Base of the update forms (available, details, downloading): a WinForms form holding the
 * application and update data for its WPF contents, closed with the result those contents hand back.
 */
using System.Windows.Forms;

namespace EvveVan
{
    public class UpdateBaseForm : Form
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public UpdateBaseForm(IVelrelorUpdateable applicationInfo, VelrelorUpdateInfo updateInfo)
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
        /// The WPF contents are done: hand their result on as this form's result and close
        /// </summary>
        protected void FormExitEventHandler(object sender, WpfDialogResultEventArg e)
        {
            this.DialogResult = e.FormResult;
            this.Close();
        }
    }
}
