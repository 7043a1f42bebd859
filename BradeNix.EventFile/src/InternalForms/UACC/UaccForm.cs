/*
 * The uncalibrated accelerometer counts form (UACC): 14-byte entries of timestamp and int16 X, Y, Z.
 */
using System.Collections.Generic;
using System.IO;

namespace BradeNix.EventFile.InternalForms.UACC
{
    /// <summary>
    /// Reads a UACC payload as back-to-back 14-byte UaccPayload entries; each entry reads its own
    /// fields from the shared BinaryReader and leaves it at the start of the next.
    /// </summary>
    internal class UaccForm : Form
    {
        public List<IUaccPayload> Payloads;

        internal UaccForm(FormHeader header, bool hasDataHeader)
            : base(header, "UACC", hasDataHeader)
        {
            Payloads = new List<IUaccPayload>();
        }

        protected override void OnInitialize(byte[] payload)
        {
            // Integer division keeps only whole entries: a 45-byte payload gives 3 entries and
            // leaves 3 bytes unread.
            var count = payload.Length / UaccPayload.FormLength;
            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                for (var i = 0; i < count; i++)
                {
                    Payloads.Add(new UaccPayload(br));
                }
            }
        }
    }
}
