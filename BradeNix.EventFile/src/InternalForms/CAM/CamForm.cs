/*
 * Parses a camera form's payload: a four-byte length, an overflow byte and three reserved bytes,
 * then the frame data, after which the form is marked valid.
 */
using System.IO;

namespace BradeNix.EventFile.InternalForms.CAM
{
    internal class CamForm : Form
    {
        internal CamForm(FormHeader header, string formName, bool hasDataHeader)
            : base(header, formName, hasDataHeader)
        {
        }

        public uint CamDataLength { get; private set; }

        public byte[] Data { get; private set; }

        public bool IsNoneVideo { get; private set; }

        public byte IsOverflow { get; private set; }

        public bool IsValid { get; private set; }

        public byte Reserved1 { get; private set; }

        public byte Reserved2 { get; private set; }

        public byte Reserved3 { get; private set; }

        protected override void OnInitialize(byte[] payload)
        {
            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                CamDataLength = br.ReadUInt32();
                IsOverflow = br.ReadByte();
                Reserved1 = br.ReadByte();
                Reserved2 = br.ReadByte();
                Reserved3 = br.ReadByte();
                // Reads CamDataLength bytes. ReadBytes returns fewer if the payload ends first, so
                // Data never runs past the payload.
                Data = br.ReadBytes((int) CamDataLength);
            }

            // Any Data shorter than 200 bytes is treated as carrying no video; for example, 150
            // bytes sets IsNoneVideo to true.
            IsNoneVideo = Data.Length < 200;
            IsValid = true;
        }
    }
}
