/*
 * The g-force form (TFCE). Payload version 0: 16-byte samples of timestamp, int16 X, Y, Z and
 * TForce, stored in hundredths of g. Payload version 1: an AccelHeader, then 16-byte samples of
 * timestamp, int16 raw X, Y, Z counts and 2 padding bytes, turned into hundredths of g by the
 * header's transform algorithm and then smoothed and levelled with the header's level values
 * (ForceTransforms).
 */
using System;
using System.Collections.Generic;
using System.IO;
using BradeNix.EventFile.Representation;
using BradeNix.EventFile.Transforms;

namespace BradeNix.EventFile.InternalForms.TFCE
{
    internal class TfceForm : Form
    {
        private const int SampleLength = 16;

        public List<ITfceFormPayload> Payloads;

        internal TfceForm(FormHeader header, bool hasDataHeader)
            : base(header, "TFCE", hasDataHeader)
        {
            Payloads = new List<ITfceFormPayload>();
        }

        public int PayloadVersion
        {
            // A form without a data header reports version 0.
            get { return DataHeader == null ? 0 : DataHeader.PayloadVersion; }
        }

        protected override void OnInitialize(byte[] payload)
        {
            using (var br = new BinaryReader(new MemoryStream(payload)))
            {
                AccelHeader accelHeader = null;
                if (PayloadVersion == 1)
                {
                    accelHeader = new AccelHeader(br);
                }

                while (payload.Length - br.BaseStream.Position >= SampleLength)
                {
                    var timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(br.ReadUInt32()).AddTicks(br.ReadUInt32() * 10L);
                    var rawX = br.ReadInt16();
                    var rawY = br.ReadInt16();
                    var rawZ = br.ReadInt16();
                    var tforce = br.ReadInt16();
                    if (accelHeader == null)
                    {
                        Payloads.Add(new TfceFormPayload(PayloadVersion, null, timestamp, rawX, rawY, rawZ, tforce));
                        continue;
                    }

                    decimal x, y, z;
                    ForceTransforms.TransformForces(accelHeader.TransformAlgorithm, rawX, rawY, rawZ, out x, out y, out z);
                    Payloads.Add(TfceFormPayload.Create(PayloadVersion, accelHeader, timestamp, x, y, z));
                }

                if (accelHeader != null)
                {
                    Payloads = ForceTransforms.SmoothAndLevelForces(Payloads, (decimal) accelHeader.XLevelCg, (decimal) accelHeader.YLevelCg, (decimal) accelHeader.ZLevelCg);
                }
            }
        }
    }
}
