/*
 * Holds the fields of an APP0 form. OnInitialize reads them from the form's payload in a fixed
 * order and marks the form valid. WriteJpegData then writes them back as an APP0 segment, so it
 * must run after initialization, because JfifId stays null until then.
 */
using System.IO;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.InternalForms.APP0
{
    internal class App0Form : Form
    {
        /// <summary>
        /// Segment length written after the marker. It counts its own two bytes plus the fields: 2
        /// + 5 + 1 + 1 + 1 + 2 + 2 + 1 + 1 = 16.
        /// </summary>
        private const ushort Length = 16;

        internal App0Form(FormHeader header, bool hasDataHeader)
            : base(header, "APP0", hasDataHeader)
        {
        }

        public bool IsValid { get; private set; }

        public byte[] JfifId { get; private set; }

        public byte JfifUnits { get; private set; }

        public byte JfifVMajor { get; private set; }

        public byte JfifVMinor { get; private set; }

        public byte JfifXThumb { get; private set; }

        public ushort JfifYDensity { get; private set; }

        public byte JfifYThumb { get; private set; }

        public ushort JfjfXDensity { get; private set; }

        public void WriteJpegData(BinaryWriter bw)
        {
            // BinaryWriter writes little-endian, so 0xE0FF reaches the output as the bytes FF E0.
            bw.Write((ushort) JpegMarker.App0); //Reversed
            // The length goes out high byte first, 0 then 16, as two single bytes rather than one
            // little-endian ushort.
            bw.Write((byte) 0);
            bw.Write((byte) Length);
            bw.Write(JfifId);
            bw.Write(JfifVMajor);
            bw.Write(JfifVMinor);
            bw.Write(JfifUnits);
            // The densities are written with the same BinaryWriter byte order that BinaryReader
            // used to read them, so their payload bytes round-trip unchanged.
            bw.Write(JfjfXDensity);
            bw.Write(JfifYDensity);
            bw.Write(JfifXThumb);
            bw.Write(JfifYThumb);
        }

        protected override void OnInitialize(byte[] payload)
        {
            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                JfifId = br.ReadBytes(5); //5bytes
                JfifVMajor = br.ReadByte();
                JfifVMinor = br.ReadByte();
                JfifUnits = br.ReadByte();
                JfjfXDensity = br.ReadUInt16();
                JfifYDensity = br.ReadUInt16();
                JfifXThumb = br.ReadByte();
                JfifYThumb = br.ReadByte();
            }

            IsValid = true;
        }
    }
}
