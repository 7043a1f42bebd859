/*
 * One g-force sample of a TFCE form, in hundredths of g. Version 0 samples are read as they are
 * stored, with their TForce; version 1 samples are made by ForceTransforms from the raw counts
 * and carry the form's AccelHeader, and have no TForce of their own.
 */
using System;
using BradeNix.EventFile.InternalForms.TFCE;

namespace BradeNix.EventFile.Representation
{
    public class TfceFormPayload : ITfceFormPayload
    {
        internal TfceFormPayload(int payloadVersion, IAccelHeader accelHeader, DateTime timestamp, decimal x, decimal y, decimal z, decimal tforce)
        {
            PayloadVersion = payloadVersion;
            AccelHeader = accelHeader;
            Timestamp = timestamp;
            XAxis = x;
            YAxis = y;
            ZAxis = z;
            Tforce = tforce;
        }

        public static ITfceFormPayload Create(int payloadVersion, IAccelHeader accelHeader, DateTime timestamp, decimal x, decimal y, decimal z)
        {
            return new TfceFormPayload(payloadVersion, accelHeader, timestamp, x, y, z, 0);
        }

        public IAccelHeader AccelHeader { get; private set; }

        public int PayloadVersion { get; private set; }

        public decimal Tforce { get; private set; }

        public DateTime Timestamp { get; private set; }

        public decimal XAxis { get; private set; }

        public decimal YAxis { get; private set; }

        public decimal ZAxis { get; private set; }
    }
}
