/*
 * WinForms shell that hosts the WPF download content and copies its FilePath out when the form
 * closes. After ShowDialog the caller can read FilePath and run it on an OK result. The WPF
 * content is created in Load rather than the constructor, so until Load runs the field holding it
 * is null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace EvveVan
{
    /// <summary>
    /// Holds the WPF container
    /// </summary>
    public class UpdateDownloadingForm : UpdateBaseForm
    {
        private UpdateDownloadingWpfContents _udWpf;
        private IContainer components;

        public UpdateDownloadingForm(IVelrelorUpdateable applicationInfo, VelrelorUpdateInfo updateInfo) 
            : base(applicationInfo, updateInfo)
        {
            InitializeComponent();
        }
        /// <summary>
        /// Set only in FormClosing, so it stays null if the form closes before Load has created the
        /// content.
        /// </summary>
        public string FilePath { get; protected set; }

        private void UpdateDownloadingForm_Load(object sender, EventArgs e)
        {
            var host = new System.Windows.Forms.Integration.ElementHost();
            host.Dock = DockStyle.Fill;

            // Create the control -
            this._udWpf = new UpdateDownloadingWpfContents(this.ApplicationData, this.UpdateData);

            // Wire in External Events
            this._udWpf.FormExitEvent += new UpdateBaseWpfContents.FormExitEventHandler(this.FormExitEventHandler);

            //Code to set the Child property.
            host.Child = this._udWpf;
            this.Controls.Add(host);
        }

        private void UpdateDownloadingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Copying at closing time captures the path the content holds at that moment, which
            // EvveVan.DownloadUpdate reads once ShowDialog returns OK.
            if (this._udWpf is null == false)
            {
                this.FilePath = this._udWpf.FilePath;
            }
        }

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
            // UpdateDownloadingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(772, 361);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UpdateDownloadingForm";
            this.Text = "UpdateDownloadingForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateDownloadingForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateDownloadingForm_Load);
            this.ResumeLayout(false);

        }
    }
}
