/*
 * The unified video index form of the interior (rear) video (UIVI). The payload is a run of
 * 17-byte entries laid out as UFVI's; a file may hold several instances of the form.
 */
using System.Collections.Generic;
using System.IO;
using BradeNix.EventFile.InternalForms.UFVI;

namespace BradeNix.EventFile.InternalForms.UIVI
{
    internal class UiviForm : Form
    {
        public List<IUiviPayload> Payloads;

        internal UiviForm(FormHeader header, bool hasDataHeader)
            : base(header, "UIVI", hasDataHeader)
        {
            Payloads = new List<IUiviPayload>();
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
