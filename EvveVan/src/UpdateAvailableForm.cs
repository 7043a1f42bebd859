using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace EvveVan
{
    public class UpdateAvailableForm : UpdateBaseForm
    {
        /// <summary>
        /// Auto Generated member variable
        /// REQUIRED for designer for support
        /// </summary>
        private IContainer components;
        public UpdateAvailableForm(IVelrelorUpdateable applicationInfo, VelrelorUpdateInfo updateInfo) 
            : base(applicationInfo, updateInfo)
        {
            InitializeComponent();
        }
        private void UpdateAvailableForm_Load(object sender, EventArgs e)
        {
            var host = new System.Windows.Forms.Integration.ElementHost();
            host.Dock = DockStyle.Fill;

            // Create the control -
            var wpf = new UpdateAvailableFormWpfContents(this.ApplicationData, this.UpdateData);

            // Wire in External Events
            wpf.FormExitEvent += new UpdateBaseWpfContents.FormExitEventHandler(this.FormExitEventHandler);

            //Code to set the Child property.
            host.Child = wpf;
            this.Controls.Add(host);
        }

        /// <summary>
        /// Release the component resources.
        /// REQUIRED for designer support
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Needed for designer support - not really used (wpf it is)
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UpdateAvailableForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(772, 361);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UpdateAvailableForm";
            this.Text = "UpdateAvailableForm";
            this.Load += new System.EventHandler(this.UpdateAvailableForm_Load);
            this.ResumeLayout(false);

        }
    }
}
