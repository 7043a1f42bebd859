/*
 * The accelerometer level form (UACL): one 20-byte entry of timestamp and float32 X, Y, Z, the
 * level values the TFCE header carries.
 */
using System.IO;

namespace BradeNix.EventFile.InternalForms.UACL
{
    internal class UaclForm : Form
    {
        internal UaclForm(FormHeader header, bool hasDataHeader)
            : base(header, "UACL", hasDataHeader)
        {
        }

        public IUaclPayload Payload { get; private set; }

        protected override void OnInitialize(byte[] payload)
        {
            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                Payload = new UaclPayload(br);
            }
        }
    }
}
