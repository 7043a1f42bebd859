/*
 * A unified video index form: UFVI for the front video, VAI1-VAI4 for the auxiliary ones. The
 * payload is a run of 17-byte entries (timestamp, offset, frame size, frame type); a file may
 * hold several instances of the form, each with its own entries.
 */
using System.Collections.Generic;
using System.IO;

namespace BradeNix.EventFile.InternalForms.UFVI
{
    internal class UfviForm : Form
    {
        public List<IUfviPayload> Payloads;

        internal UfviForm(FormHeader header, string formName, bool hasDataHeader)
            : base(header, formName, hasDataHeader)
        {
            Payloads = new List<IUfviPayload>();
        }

        protected override void OnInitialize(byte[] payload)
        {
            // Only whole entries are read.
            var count = payload.Length / UfviPayload.FormLength;
            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                for (var i = 0; i < count; i++)
                {
                    Payloads.Add(new UfviPayload(br));
                }
            }
        }
    }
}
