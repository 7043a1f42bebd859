/*
 * Decodes an AUD1 form's payload into 16-bit samples according to AudioFormat. The decode loop
 * reads AudioFormat for every byte, so it must be set before initialization. Format 2 bytes go
 * through MuLawToLinear, a table-driven expansion that is then scaled by 15 and clamped to the
 * short range.
 */
using System;
using System.IO;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.InternalForms.AUD
{
    internal class AudForm : Form
    {
        internal AudForm(FormHeader header, bool hasDataHeader)
            : base(header, "AUD1", hasDataHeader)
        {
        }

        public short[] AudioData { get; private set; }

        public byte AudioFormat { get; set; }

        /// <summary>
        ///     Version of a Aud Form Checks for the data integrity within the form itself.
        /// </summary>
        public bool IsValid { get; private set; }

        protected override void OnInitialize(byte[] payload)
        {
            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                // There is one slot per payload byte, or per two bytes in format 3 (an odd last
                // byte is left out). Any format other than 1, 2 or 3 leaves every slot zero.
                AudioData = new short[AudioFormat == (byte) AudioType.LinearPCM16 ? payload.Length / 2 : payload.Length];

                for (var i = 0; i < AudioData.Length; i++)
                {
                    switch (AudioFormat)
                    {
                        case (byte) AudioType.LinearPCM8:
                            // Format 1 widens each unsigned byte unchanged, giving values from 0
                            // to 255.
                            AudioData[i] = br.ReadByte();
                            break;
                        case (byte) AudioType.MuLaw8:
                            AudioData[i] = MuLawToLinear(br.ReadByte());
                            break;
                        case (byte) AudioType.LinearPCM16:
                            AudioData[i] = br.ReadInt16();
                            break;
                    }
                }
            }

            IsValid = true;
        }

        private static readonly int[] ExpLut
            = {0, 132, 396, 924, 1980, 4092, 8316, 16764};

        private static short MuLawToLinear(byte muLawByte)
        {
            // All bits are inverted before the fields are extracted.
            muLawByte = (byte) ~muLawByte;
            var sign = muLawByte & 0x80;
            // Bit 7 is the sign and bits 4 to 6 index ExpLut. The low four bits are shifted left
            // by exponent plus 3 and added to that table entry.
            var exponent = (muLawByte >> 4) & 0x07;
            var mantissa = muLawByte & 0x0f;
            var sample = ExpLut[exponent] +
                         (mantissa << (exponent + 3));
            if (sign != 0) sample = -sample;

            // For example, input 0x00 inverts to 0xFF: sign set, exponent 7, mantissa 15. That
            // gives 16764 + (15 << 10) = 32124, which is negated and multiplied by 15 to -481860,
            // then clamped to short.MinValue.
            sample = sample*15;

            if (sample > short.MaxValue)
            {
                sample = short.MaxValue;
            }
            else if (sample < short.MinValue)
            {
                sample = short.MinValue;
            }

            return ((short) sample);
        }
    }
}
