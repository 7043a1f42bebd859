/*
 * Packs a DateTime into eight bytes: whole seconds since the Unix epoch, then the remaining
 * microseconds, each as a four-byte unsigned value in the platform's byte order.
 */
using System;

namespace BradeNix.EventFile.ExtensionMethods
{
    public static class UnixTimeVal
    {
        public static byte[] DatetimeToUnixTimevalByteArray(this DateTime date)
        {
            var origin = new DateTime(1970, 1, 1, 0, 0, 0);
            var unixTimevalArray = new byte[8];
            var diff = date.Subtract(origin);

            // The ticks split into whole seconds here and the remainder becomes microseconds: 1.5
            // s after the epoch gives 1 and 500000.
            var unixSeconds = (uint) (diff.Ticks/TimeSpan.TicksPerSecond);
            // ** note we dont't use ToUniversalTime() because our datetimes are already UTC
            var remainingTicks10Us = (uint) (diff.Ticks%TimeSpan.TicksPerSecond/10);

            Array.Copy(BitConverter.GetBytes(unixSeconds), 0, unixTimevalArray, 0, 4);
            Array.Copy(BitConverter.GetBytes(remainingTicks10Us), 0, unixTimevalArray, 4, 4);

            return unixTimevalArray;
        }
    }
}
