/*
 * Turns date and time text from the device's XML files into DateTime values in three ways: epoch
 * seconds to UTC, offset-aware text to UTC, and text with its offset dropped to local wall-clock
 * time. None of them throws on unreadable text. Each logs a warning and returns DateTime.MinValue,
 * so callers treat MinValue as no time.
 */
using System;
using System.Globalization;
using System.Reflection;
using log4net;

namespace Velrelor.DCE.Player.XML
{
    /// <summary>
    /// Helpers for converting date and time values read from XML data files.
    /// </summary>
    internal static class XmlUtils
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Its Utc kind carries through AddSeconds, so every EpochToUtc result is marked UTC.
        /// </summary>
        private static readonly DateTime EpochBase = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Converts a count of seconds since 1970-01-01 UTC to a UTC date and time.
        /// Returns DateTime.MinValue when the value cannot be parsed.
        /// </summary>
        public static DateTime EpochToUtc(string epochString)
        {
            DateTime result = DateTime.MinValue;
            double seconds;

            // Fractional seconds are kept, so "90.5" gives EpochBase plus 90.5 seconds; the number
            // is read with a dot before the fraction whatever the current culture.
            if (double.TryParse(epochString, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                result = EpochBase.AddSeconds(seconds);
            }
            else
            {
                Logger.Warn(string.Format("Problem converting Epoch value {0} to Date Time, ignoring", epochString));
            }

            return result;
        }

        /// <summary>
        /// Converts a date and time string, honoring any offset, to UTC.
        /// Returns DateTime.MinValue when the value cannot be parsed.
        /// </summary>
        public static DateTime StringToUtc(string dateTime)
        {
            DateTime result = DateTime.MinValue;
            DateTimeOffset parsed;

            // Text without an offset is taken as this machine's local time before conversion; text
            // ending in 10:00:00+02:00 yields 08:00:00.
            if (DateTimeOffset.TryParse(dateTime, out parsed))
            {
                result = parsed.ToUniversalTime().DateTime;
            }
            else
            {
                Logger.Warn(string.Format("Problem converting string value {0} to Date Time, ignoring", dateTime));
            }

            return result;
        }

        /// <summary>
        /// Converts a date and time string to local time, dropping a trailing "+hh:mm" or "-hh:mm" offset.
        /// Returns DateTime.MinValue when the value cannot be parsed.
        /// </summary>
        public static DateTime StringToLocalIgnoreOffset(string dateTime)
        {
            DateTime result = DateTime.MinValue;
            int length = dateTime.Length;
            // Cuts the last six characters only when they look like an offset, with '-' or '+' six
            // from the end and ':' three from the end. So text ending 10:00:00-05:00 is parsed up
            // to 10:00:00, while a trailing Z or a string shorter than six is parsed whole.
            int end = length >= 6
                && (dateTime[length - 6] == '-' || dateTime[length - 6] == '+')
                && dateTime[length - 3] == ':' ? length - 6 : length;
            DateTime parsed;

            if (DateTime.TryParse(dateTime.Substring(0, end), out parsed))
            {
                // The clock time is only relabeled Local, not shifted, so the device's wall-clock
                // reading stays unchanged.
                result = DateTime.SpecifyKind(parsed, DateTimeKind.Local);
            }
            else
            {
                Logger.Warn(string.Format("Problem converting string value {0} to Date Time minus offset, ignoring", dateTime));
            }

            return result;
        }
    }
}
