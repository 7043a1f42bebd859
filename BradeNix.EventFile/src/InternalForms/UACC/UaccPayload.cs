/*
 * One accelerometer count sample: timeval timestamp and int16 X, Y, Z.
 */
using System;
using System.IO;

namespace BradeNix.EventFile.InternalForms.UACC
{
    /// <summary>
    /// Reads one 14-byte entry starting at the reader's position and leaves the reader just past
    /// it, ready for the next entry.
    /// </summary>
    public class UaccPayload : IUaccPayload
    {
        public const int FormLength = 14;

        public UaccPayload(BinaryReader br)
        {
            Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Timestamp = Timestamp.AddSeconds(br.ReadUInt32());
            // The second uint32 counts microseconds, and 10 ticks of 100 ns make one: 250000 µs
            // adds 2,500,000 ticks, a quarter second.
            Timestamp = Timestamp.AddTicks((long) (br.ReadUInt32()*10));
            X = br.ReadInt16();
            Y = br.ReadInt16();
            Z = br.ReadInt16();
        }

        public DateTime Timestamp { get; set; }

        public short X { get; set; }

        public short Y { get; set; }

        public short Z { get; set; }
    }
}
