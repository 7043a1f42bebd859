using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using DC3 = Velrelor.DCE.Player.XML.GPS.DC3;
using DC4 = Velrelor.DCE.Player.XML.GPS.DC4;

namespace Velrelor.DCE.Player
{
    internal static class PositionMetadata
    {
        private const float KphToMphConversionDivisor = 1.609344f;

        private const float KnotsToMphConversionMultiplier = 1.1507795f;
        private const float KnotsToKphConversionMultiplier = 1.852f;
        private static readonly ILog _logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static PositionMetadataInfo GetPositionData(DC4.GpsInfo gpsInfo, DateTime eventVideoUtcStart, DateTime eventVideoUtcEnd, double triggerHourOffsetCorrection)
        {
            PositionMetadataInfo positionInfo = null;

            if (gpsInfo != null)
            {
                // find the closest GPS timestamps for the video start/end
                var utcGpsTimes = gpsInfo.Points.Points.Select(p => p.TimeStamp.SystemTimeUtc);
                var firstGpsPoint = FindClosestGpsEntry(utcGpsTimes, eventVideoUtcStart, triggerHourOffsetCorrection);
                var lastGpsPoint = FindClosestGpsEntry(utcGpsTimes, eventVideoUtcEnd, triggerHourOffsetCorrection);

                if (firstGpsPoint < 0 || lastGpsPoint < 0 || firstGpsPoint > lastGpsPoint)
                {
                    _logger.Warn(string.Format("Unable to identify which GPS entries to process, firstGpsPoint={0}, lastGpsPoint={1}, ignoring", firstGpsPoint, lastGpsPoint));
                    return positionInfo;
                }

                // for most events we should have close to 60-70 GPS readings; however, occasionally we can see upwards to 124 readings
                positionInfo = new PositionMetadataInfo(lastGpsPoint - firstGpsPoint + 1);

                // fill out our position coordinates
                var pointOffset = firstGpsPoint;
                for (int i = 0; i < positionInfo.DataPoints; i++)
                {
                    var currPoint = gpsInfo.Points.Points[pointOffset];

                    positionInfo.Latitude[i] = currPoint.Position.Latitude;
                    positionInfo.Longitude[i] = currPoint.Position.Longitude;

                    positionInfo.SpeedKph[i] = SpeedInKph(currPoint.Speed.Unit, currPoint.Speed.Value);
                    positionInfo.SpeedMph[i] = SpeedInMph(currPoint.Speed.Unit, currPoint.Speed.Value);
                    positionInfo.Heading[i] = currPoint.Position.Heading;

                    positionInfo.TimeStamps[i] = currPoint.TimeStamp.GpsTimeUtc;
                    pointOffset++;
                }

                FillMissingHeadingValues(positionInfo);
            }

            return positionInfo;
        }

        public static PositionMetadataInfo GetPositionData(DC3.GpsInfo gpsInfo, DateTime eventVideoUtcStart, DateTime eventVideoUtcEnd)
        {
            PositionMetadataInfo positionInfo = null;

            if (gpsInfo != null && gpsInfo.Speed != null && gpsInfo.Heading != null && gpsInfo.Position != null)
            {
                // verify we have the same number of points in all collections, speed, heading, and position
                var speedCount = gpsInfo.Speed.Length;
                var headingCount = gpsInfo.Heading.Length;
                var positionCount = gpsInfo.Position.Length;
                if (speedCount != headingCount || headingCount != positionCount)
                    throw new Exception(string.Format("DC3 XML processing detected different array counts, speed={0}, heading={1}, position={2}", speedCount, headingCount, positionCount));

                // find the closest GPS timestamps for the video start/end
                var utcGpsTimes = gpsInfo.Position.Select(p => p.UtcTimestamp);
                var firstGpsPoint = FindClosestGpsEntry(utcGpsTimes, eventVideoUtcStart);
                var lastGpsPoint = FindClosestGpsEntry(utcGpsTimes, eventVideoUtcEnd);

                if (firstGpsPoint < 0 || lastGpsPoint < 0 || firstGpsPoint > lastGpsPoint)
                {
                    _logger.Warn(string.Format("Unable to identify which GPS entries to process, firstGpsPoint={0}, lastGpsPoint={1}, ignoring", firstGpsPoint, lastGpsPoint));
                    return positionInfo;
                }

                // for most events we should have close to 60-70 GPS readings; however, occasionally we can see upwards to 124 readings
                positionInfo = new PositionMetadataInfo(lastGpsPoint - firstGpsPoint + 1);

                // fill out our position coordinates
                var gpsArrayOffset = firstGpsPoint;
                for (int i = 0; i < positionInfo.DataPoints; i++)
                {
                    var currPosition = gpsInfo.Position[gpsArrayOffset];

                    positionInfo.Latitude[i] = currPosition.Latitude;
                    positionInfo.Longitude[i] = currPosition.Longitude;

                    var currSpeed = gpsInfo.Speed[gpsArrayOffset];
                    positionInfo.SpeedKph[i] = SpeedInKph(currSpeed.Unit, currSpeed.Data);
                    positionInfo.SpeedMph[i] = SpeedInMph(currSpeed.Unit, currSpeed.Data);

                    positionInfo.Heading[i] = gpsInfo.Heading[gpsArrayOffset].Data;
                    positionInfo.TimeStamps[i] = gpsInfo.Time[gpsArrayOffset].UtcTimestamp;
                    gpsArrayOffset++;
                }

                FillMissingHeadingValues(positionInfo);
            }

            return positionInfo;
        }

        /// <summary>
        /// Will iterate the set of times that are passed in, comparing each one to the match time (minus the applied offset).  The time that is closest to matchTime, is the 
        /// zero based offset that is returned from the function.
        /// </summary>
        /// <param name="dateTimeSet"></param>
        /// <param name="matchTime"></param>
        /// <param name="hourOffsetBias">Force a time difference evaluation, allowing us to identify the closest GPS time in the event of a time zone glitch</param>
        /// <returns></returns>
        private static int FindClosestGpsEntry(IEnumerable<DateTime> dateTimeSet, DateTime matchTime, double hourOffsetBias = 0)
        {
            var closestDateTimeOffset = -1;
            var diff = TimeSpan.MaxValue;

            int i = 0;
            foreach (var dateTime in dateTimeSet)
            {
                var newDiff = matchTime.AddHours(-hourOffsetBias) - dateTime;
                if (newDiff < TimeSpan.Zero)
                    newDiff = -newDiff;
                if (newDiff < diff)
                {
                    diff = newDiff;
                    closestDateTimeOffset = i;
                }

                i++;
            }

            return closestDateTimeOffset;
        }

        /// <summary>
        /// <para>If the camera was stationary and not moving, the Heading value will be zero</para>
        /// <para>False is zero which translates to north, so we need to check for those events and derive the proper value.  A viewer of the driver should be able to translate to true north</para>
        /// </summary>
        /// <param name="positionInfo"></param>
        private static void FillMissingHeadingValues(PositionMetadataInfo positionInfo)
        {
            var headingFilled = -1.0;
            for (var i = 0; i < positionInfo.DataPoints; i++)
            {
                positionInfo.HeadingValid[i] = true;

                // if we have speed, we can grab the heading as it is valid based on how we derive it via GPS readings
                if (positionInfo.SpeedKph[i] != 0 || positionInfo.Heading[i] != 0)
                {
                    headingFilled = positionInfo.Heading[i];
                }
                else if (headingFilled < 0)
                {
                    // mark the value as unknown, nothing else we can do
                    positionInfo.HeadingValid[i] = false;
                    continue;
                }
                else
                {
                    // fill in the heading as long as we can replicate a prior value
                    positionInfo.Heading[i] = headingFilled;
                }
            }
        }

        /// <summary>
        /// Convert the provided speed into mphs, using the provided unit of measure.
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="speed"></param>
        /// <returns></returns>
        private static double SpeedInMph(string unit, double speed)
        {
            if (unit.Equals("kph", StringComparison.OrdinalIgnoreCase))
            {
                return speed / (double)KphToMphConversionDivisor;
            }
            else if (unit.Equals("knots", StringComparison.OrdinalIgnoreCase))
            {
                return speed * (double)KnotsToMphConversionMultiplier;
            }
            else if (unit.Equals("mph", StringComparison.OrdinalIgnoreCase))
            {
                return speed;
            }

            throw new Exception(string.Format("Unable to convert speed to MPH, unknown unit value of {0}", unit));
        }

        /// <summary>
        /// Convert the provided speed into kphs, using the provided unit of measure.
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="speed"></param>
        /// <returns></returns>
        private static double SpeedInKph(string unit, double speed)
        {
            if (unit.Equals("kph", StringComparison.OrdinalIgnoreCase))
            {
                return speed;
            }
            else if (unit.Equals("mph", StringComparison.OrdinalIgnoreCase))
            {
                return speed * KphToMphConversionDivisor;
            }
            else if (unit.Equals("knots", StringComparison.OrdinalIgnoreCase))
            {
                return speed * KnotsToKphConversionMultiplier;
            }

            throw new Exception(string.Format("Unable to convert speed to KPH, unknown unit value of {0}", unit));
        }
    }
}
