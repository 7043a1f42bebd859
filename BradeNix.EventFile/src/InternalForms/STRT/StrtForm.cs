/*
 * The STRT form that opens a legacy (DC2) event file: the event recorder serial number as ASCII,
 * one length byte first, so a serial number is at most 255 characters. GetRawData writes a
 * changed serial number back.
 */
using System.Text;

namespace BradeNix.EventFile.InternalForms.STRT
{
    internal class StrtForm : Form
    {
        internal StrtForm(FormHeader header)
            : base(header, "STRT", false)
        {
        }

        public string EventRecorderSerialNumber { get; set; }

        protected override void OnInitialize(byte[] payload)
        {
            EventRecorderSerialNumber = Encoding.ASCII.GetString(payload, 1, payload[0]);
        }

        protected override byte[] OnGetRawData()
        {
            var serialNumber = Encoding.ASCII.GetBytes(EventRecorderSerialNumber);
            var payload = new byte[serialNumber.Length + 1];
            payload[0] = (byte) serialNumber.Length;
            serialNumber.CopyTo(payload, 1);
            return payload;
        }
    }
}
