/*
 * The unified vehicle network form (UVNT): 20-byte entries of timestamp, int32 code, uint32 source
 * and float32 data. Codes: 84 speed, 190 engine rpm, 51 throttle %, 521 brake %.
 */
using System.Collections.Generic;
using System.IO;

namespace BradeNix.EventFile.InternalForms.UVNT
{
    internal class UvntForm : Form
    {
        public IList<IUvntPayload> Payloads;

        internal UvntForm(FormHeader header, bool hasDataHeader)
            : base(header, "UVNT", hasDataHeader)
        {
            Payloads = new List<IUvntPayload>();
        }

        protected override void OnInitialize(byte[] payload)
        {
            var count = payload.Length / UvntPayload.FormLength;
            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                for (var i = 0; i < count; i++)
                {
                    Payloads.Add(new UvntPayload(br));
                }
            }
        }
    }
}
