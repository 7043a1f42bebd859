/*
 * One GPS fix of a UGPS form, entry type 2: the entry type byte, the system time and the GPS time
 * (timevals), latitude and longitude (doubles), speed in km/h and heading (floats) and a byte
 * that is 1 when the fix is valid, 42 bytes in all.
 */
using System;
using System.IO;

namespace BradeNix.EventFile.InternalForms.UGPS
{
    public class UdvrGpsEntryType0X02
    {
        public const int FormLength = 42;

        private readonly uint systemSeconds;
        private readonly uint systemMicroseconds;
        private readonly uint gpsSeconds;
        private readonly uint gpsMicroseconds;
        public readonly double latitude;
        public readonly double longitude;
        public readonly float speedKph;
        public readonly float heading;
        private readonly byte valid;

        public UdvrGpsEntryType0X02(BinaryReader br)
        {
            br.ReadByte(); // the entry type, 2
            systemSeconds = br.ReadUInt32();
            systemMicroseconds = br.ReadUInt32();
            gpsSeconds = br.ReadUInt32();
            gpsMicroseconds = br.ReadUInt32();
            latitude = br.ReadDouble();
            longitude = br.ReadDouble();
            speedKph = br.ReadSingle();
            heading = br.ReadSingle();
            valid = br.ReadByte();
        }

        /// <summary>
        /// The system (recorder) time of the fix.
        /// </summary>
        public DateTime GetTimestamp()
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(systemSeconds).AddTicks(systemMicroseconds * 10L);
        }

        /// <summary>
        /// The time the GPS receiver gave for the fix.
        /// </summary>
        public DateTime GetGpsTimestamp()
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(gpsSeconds).AddTicks(gpsMicroseconds * 10L);
        }

        public bool IsGpsValid()
        {
            return valid == 1;
        }
    }
}
