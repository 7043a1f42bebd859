/*
 * Holds parallel per-reading GPS arrays, all sized to DataPoints at construction, where one index
 * across every array describes one reading. InterpolateAll replaces each array with a copy
 * resampled onto the 50 ms grid of AllignmentDataHelper.InterpolateGps, then resets DataPoints to
 * the new length. HeadingToText turns a heading in degrees into a compass word.
 */
using System;

namespace Velrelor.DCE.Player
{
    /// <summary>
    /// A collection of data as a collection of events, where each index contains a GPS event
    /// </summary>
    public class PositionMetadataInfo
    {
        public int DataPoints { get; private set; }

        public double[] Latitude { get; private set; }

        public double[] Longitude { get; private set; }

        public double[] SpeedKph { get; private set; }

        public double[] SpeedMph { get; private set; }

        public double[] Heading { get; private set; }

        public bool[] HeadingValid { get; private set; }

        public DateTime[] TimeStamps { get; private set; }

        /// <summary>
        /// Nine entries cover eight 45-degree sectors with NORTH repeated at the end, so headings
        /// from 337.5 up to 382.5 degrees also map to NORTH.
        /// </summary>
        private static readonly string[] _compassPoints =
            new string[]
            {
                "NORTH", "NORTHEAST", "EAST", "SOUTHEAST", "SOUTH", "SOUTHWEST", "WEST", "NORTHWEST", "NORTH"
            };

        public PositionMetadataInfo(int dataPoints)
        {
            DataPoints = dataPoints;
            Latitude = new double[dataPoints];
            Longitude = new double[dataPoints];
            SpeedKph = new double[dataPoints];
            SpeedMph = new double[dataPoints];
            Heading = new double[dataPoints];
            HeadingValid = new bool[dataPoints];
            TimeStamps = new DateTime[dataPoints];
        }

        /// <summary>
        /// Adding 22.5 centres each sector on its compass point: 350 degrees gives 372.5 / 45 =
        /// 8.27, index 8, NORTH; 100 degrees gives 2.72, index 2, EAST. The cast truncates toward
        /// zero, so inputs of 382.5 or more, or of -67.5 or less, index outside the array and
        /// throw.
        /// </summary>
        public static string HeadingToText(double heading, bool headingValid)
        {
            // the case we cannot properly identify the heading
            return headingValid ? _compassPoints[(int)((heading + 22.5) / 45)] : "UNKNOWN";
        }

        /// <summary>
        /// TimeStamps is resampled last because every earlier call uses the original array as its
        /// time reference. Replacing it sooner would pair the remaining arrays with a grid of a
        /// different length. A false return can leave earlier arrays already replaced while later
        /// ones and DataPoints keep their old sizes.
        /// </summary>
        public bool InterpolateAll(DateTime utcVideoStart, double totalEventMilliseconds)
        {
            if (!AllignmentDataHelper.InterpolateGps(Latitude, TimeStamps, utcVideoStart, totalEventMilliseconds, out double[] interpolatedArray))
                return false;
            Latitude = interpolatedArray;

            if (!AllignmentDataHelper.InterpolateGps(Longitude, TimeStamps, utcVideoStart, totalEventMilliseconds, out interpolatedArray))
                return false;
            Longitude = interpolatedArray;

            if (!AllignmentDataHelper.InterpolateGps(SpeedKph, TimeStamps, utcVideoStart, totalEventMilliseconds, out interpolatedArray))
                return false;
            SpeedKph = interpolatedArray;

            if (!AllignmentDataHelper.InterpolateGps(SpeedMph, TimeStamps, utcVideoStart, totalEventMilliseconds, out interpolatedArray))
                return false;
            SpeedMph = interpolatedArray;

            if (!AllignmentDataHelper.InterpolateGps(Heading, TimeStamps, utcVideoStart, totalEventMilliseconds, out interpolatedArray))
                return false;
            Heading = interpolatedArray;

            if (!AllignmentDataHelper.InterpolateGps(HeadingValid, TimeStamps, utcVideoStart, totalEventMilliseconds, out bool[] interpolatedBoolArray))
                return false;
            HeadingValid = interpolatedBoolArray;

            if (!AllignmentDataHelper.InterpolateGps(TimeStamps, TimeStamps, utcVideoStart, totalEventMilliseconds, out DateTime[] interpolatedDateTimeArray))
                return false;
            TimeStamps = interpolatedDateTimeArray;

            // ensure we're not messing with any indexing because of errors in the interpolations
            DataPoints = TimeStamps.Length;

            return true;
        }
    }
}
