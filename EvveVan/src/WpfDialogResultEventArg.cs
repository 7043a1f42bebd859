/*
 * Event arguments carrying a Windows Forms DialogResult from WPF content.
 */
using System;
using System.Windows.Forms;

namespace EvveVan
{
    public class WpfDialogResultEventArg : EventArgs
    {
        public DialogResult FormResult { get; set; }
    }
}
