/*
 * The FVER form that opens every event file: its payload is the file version as an int32. The
 * version decides the rest of the layout (data headers from 400, index entry sizes at 301).
 */
using System;

namespace BradeNix.EventFile.InternalForms.FVER
{
    internal class FverForm : Form
    {
        internal FverForm(FormHeader header)
            : base(header, "FVER", false)
        {
        }

        public int FileVersion { get; private set; }

        protected override void OnInitialize(byte[] payload)
        {
            FileVersion = BitConverter.ToInt32(payload, 0);
        }
    }
}
