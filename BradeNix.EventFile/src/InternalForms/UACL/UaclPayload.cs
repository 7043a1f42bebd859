/*
 * The accelerometer level values: timeval timestamp and float32 X, Y, Z.
 */
using System;
using System.IO;

namespace BradeNix.EventFile.InternalForms.UACL
{
    /// <summary>
    /// Reads the 20-byte level entry at the reader's position: an 8-byte timeval (seconds, then
    /// microseconds), then three little-endian float32 values.
    /// </summary>
    public class UaclPayload : IUaclPayload
    {
        public UaclPayload(BinaryReader br)
        {
            Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Timestamp = Timestamp.AddSeconds(br.ReadUInt32());
            // Microseconds times 10 gives 100-ns ticks, so a value of 1 µs adds 10 ticks.
            Timestamp = Timestamp.AddTicks((long) (br.ReadUInt32()*10));
            X = br.ReadSingle();
            Y = br.ReadSingle();
            Z = br.ReadSingle();
        }

        public DateTime Timestamp { get; set; }

        public float X { get; set; }

        public float Y { get; set; }

        public float Z { get; set; }
    }
}
