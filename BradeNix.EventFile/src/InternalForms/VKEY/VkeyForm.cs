/*
 * The VKEY form: its payload is the CRC-32 of every byte of the file before the VKEY form. The
 * editors set a new Crc after an edit and write the form again with GetRawData.
 */
using System;

namespace BradeNix.EventFile.InternalForms.VKEY
{
    internal class VkeyForm : Form
    {
        private readonly FormHeader _header;

        internal VkeyForm(FormHeader header)
            : base(header, "VKEY", false)
        {
            _header = header;
        }

        public uint Crc { get; set; }

        /// <summary>
        /// The number of bytes the CRC covers: everything before the VKEY form's header.
        /// </summary>
        public uint CrcBounds
        {
            get { return _header.DataOffset - FormHeader.Length; }
        }

        protected override void OnInitialize(byte[] payload)
        {
            Crc = BitConverter.ToUInt32(payload, 0);
        }

        protected override byte[] OnGetRawData()
        {
            return BitConverter.GetBytes(Crc);
        }
    }
}
