/*
 * One vehicle network value: timeval timestamp, int32 code, uint32 source, float32 data.
 */
using System;
using System.IO;

namespace BradeNix.EventFile.InternalForms.UVNT
{
    public class UvntPayload : IUvntPayload
    {
        /// <summary>
        /// Matches the five 4-byte reads in the constructor. UvntForm divides the payload length by
        /// it, so trailing bytes short of a full entry are not read.
        /// </summary>
        public const int FormLength = 20;

        public UvntPayload(BinaryReader br)
        {
            Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Timestamp = Timestamp.AddSeconds(br.ReadUInt32());
            // The second value is microseconds, and times 10 gives 100 ns ticks: 250000 becomes
            // 2500000 ticks, or 0.25 s.
            Timestamp = Timestamp.AddTicks((long) (br.ReadUInt32()*10));
            Code = br.ReadInt32();
            Source = br.ReadUInt32();
            Data = br.ReadSingle();
        }

        public DateTime Timestamp { get; set; }

        public int Code { get; set; }

        public uint Source { get; set; }

        public float Data { get; set; }
    }
}
