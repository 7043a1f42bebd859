/*
 * The 28-byte header that opens a version 1 TFCE payload: a 4-byte marker, int16 length (28), a
 * version byte (2), float32 X, Y and Z level values in hundredths of g, the timeval of the level
 * reading and the transform algorithm byte that ForceTransforms applies to the samples.
 */
using System;
using System.IO;

namespace BradeNix.EventFile.InternalForms.TFCE
{
    public class AccelHeader : IAccelHeader
    {
        public const int FormLength = 28;

        public AccelHeader(BinaryReader br)
        {
            Marker = br.ReadBytes(4);
            Length = br.ReadInt16();
            Version = br.ReadByte();
            XLevelCg = br.ReadSingle();
            YLevelCg = br.ReadSingle();
            ZLevelCg = br.ReadSingle();
            Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Timestamp = Timestamp.AddSeconds(br.ReadUInt32());
            Timestamp = Timestamp.AddTicks((long) (br.ReadUInt32()*10));
            TransformAlgorithm = br.ReadByte();
        }

        public byte[] Marker { get; private set; }

        public short Length { get; private set; }

        public byte Version { get; private set; }

        public float XLevelCg { get; private set; }

        public float YLevelCg { get; private set; }

        public float ZLevelCg { get; private set; }

        public DateTime Timestamp { get; private set; }

        public byte TransformAlgorithm { get; private set; }
    }
}
