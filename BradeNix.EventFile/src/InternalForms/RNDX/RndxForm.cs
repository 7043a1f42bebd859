/*
 * The rear video frame index (RNDX), laid out exactly as the front one (FNDX): with payload
 * version 0, 14-byte entries below file version 301 and 18-byte entries from 301; with payload
 * version 1, one timestamp per entry. The FNDX entry classes read it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BradeNix.EventFile.InternalForms.FNDX;

namespace BradeNix.EventFile.InternalForms.RNDX
{
    internal class RndxForm : Form
    {
        public List<IRndxFormPayload> Payloads;
        private readonly int _fileVersion;

        internal RndxForm(FormHeader header, int fileVersion, bool hasDataHeader)
            : base(header, "RNDX", hasDataHeader)
        {
            _fileVersion = fileVersion;
            Payloads = new List<IRndxFormPayload>();
        }

        protected override void OnInitialize(byte[] payload)
        {
            // The FNDX entry classes implement IRndxFormPayload too: FndxForm reads the same bytes.
            var data = (DataHeader != null ? DataHeader.RawData : new byte[0]).Concat(payload).ToArray();
            var fndxForm = new FndxForm(new FormHeader("FNDX", (uint) data.Length), _fileVersion, DataHeader != null);
            fndxForm.Initialize(new MemoryStream(data));
            Payloads = fndxForm.Payloads.Cast<IRndxFormPayload>().ToList();
        }
    }
}
