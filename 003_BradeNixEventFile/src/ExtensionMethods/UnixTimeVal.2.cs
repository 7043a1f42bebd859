using System;
using System.Text;

namespace BradeNix.EventFile.ExtensionMethods
{
    public static class UnixTimeVal
    {
        /// <summary>
        /// Converts a date into an 8 byte timeval: whole seconds since 1970-01-01 followed by the remaining microseconds.
        /// </summary>
        /// <param name="date">datetime to convert</param>
        /// <returns>
        /// [0-3] - seconds since January 1, 1970 00:00.
        /// [4-7] - microseconds within the second.
        /// </returns>
        public static byte[] DatetimeToUnixTimevalByteArray(this DateTime date)
        {
            DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);

            byte[] timestamp = new byte[8];

            TimeSpan timespanUntilNow = date.Subtract(UnixEpoch);

            UInt32 seconds = (UInt32)(timespanUntilNow.Ticks / 10000000);

            UInt32 miliseconds = (UInt32)((timespanUntilNow.Ticks % 10000000) / 10);

            Array.Copy(BitConverter.GetBytes(seconds), 0, timestamp, 0, 4);
            Array.Copy(BitConverter.GetBytes(miliseconds), 0, timestamp, 4, 4);

            return timestamp;
        }
    }
}
