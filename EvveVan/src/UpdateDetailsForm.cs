using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace EvveVan
{
    public class UpdateDetailsForm : UpdateBaseForm
    {
        /// <summary>
        /// Auto Generated member variable
        /// REQUIRED for designer for support
        /// </summary>
        private IContainer components;

        public UpdateDetailsForm(IVelrelorUpdateable applicationInfo, VelrelorUpdateInfo updateInfo) 
            : base(applicationInfo, updateInfo)
        {
            InitializeComponent();
        }
        private void UpdateDetailsForm_Load(object sender, EventArgs e)
        {
            var host = new System.Windows.Forms.Integration.ElementHost();
            host.Dock = DockStyle.Fill;

            // Create the control -
            var wpf = new UpdateDetailsFormWpfContents(this.ApplicationData, this.UpdateData);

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
            // UpdateDetailsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(772, 361);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateDetailsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Velrelor Update - Details";
            this.Load += new System.EventHandler(this.UpdateDetailsForm_Load);
            this.ResumeLayout(false);
        }
    }
}
