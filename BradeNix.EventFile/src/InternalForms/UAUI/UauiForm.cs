/*
 * The unified audio information form (UAUI): one entry of int32 payload version and the timeval
 * at which the audio starts.
 */
using System.IO;

namespace BradeNix.EventFile.InternalForms.UAUI
{
    internal class UauiForm : Form
    {
        internal UauiForm(FormHeader header, bool hasDataHeader)
            : base(header, "UAUI", hasDataHeader)
        {
        }

        public IUauiPayload Payload { get; private set; }

        protected override void OnInitialize(byte[] payload)
        {
            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                Payload = new UauiPayload(br);
            }
        }
    }
}
