/*
 * Maps the DC_TELEMATICS points of a TELE form to Domain telematic points. A Point's Speed becomes
 * its Speed (in the Unit given, KPH or MPH) with the Source as device source; speed from the
 * device's own GPS (Source 5, Internal) is also its GpsSpeed. Position gives the coordinates and
 * the heading in degrees. A VnetDataPoint gives the vehicle network speed (km/h), engine speed
 * (rpm) and the brake and throttle positions (percent).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BradeNix.EventFile.Domain;
using BradeNix.EventFile.EnumTypes;
using BradeNix.Utilities;

namespace BradeNix.EventFile.InternalForms.TELE
{
    internal class TeleFormPayload : ITeleFormPayload
    {
        public TeleFormPayload(DC_TELEMATICS telematics)
        {
            TelematicPoints = (telematics.Points ?? new DC_TELEMATICSPoint[0]).Select(ToTelematicPoint).ToList();
            TelematicVnetPoints = (telematics.VnetDataPoints ?? new DC_TELEMATICSVnetDataPoint[0]).Select(ToTelematicVnetPoint).ToList();
            IsValid = true;
        }

        public bool IsValid { get; private set; }

        public List<TelematicPoint> TelematicPoints { get; private set; }

        public List<TelematicVnetPoint> TelematicVnetPoints { get; private set; }

        private static TelematicPoint ToTelematicPoint(DC_TELEMATICSPoint point)
        {
            var telematicPoint = new TelematicPoint();
            if (point.TimeStamp != null)
            {
                telematicPoint.SystemUtcTimestamp = Utc(point.TimeStamp.SystemUTC);
                if (point.TimeStamp.GPSUTC != null)
                {
                    telematicPoint.GpsUtcTimestamp = Utc(point.TimeStamp.GPSUTC.Value);
                    telematicPoint.AverageTimestampOffset = point.TimeStamp.GPSUTC.AverageOffset;
                }
            }

            var source = DeviceSourceType.None;
            if (point.Speed != null)
            {
                source = (DeviceSourceType) point.Speed.Source;
                var unit = point.Speed.Unit == "MPH" ? SpeedUnitType.MilePerHour : SpeedUnitType.KilometersPerHour;
                telematicPoint.Speed = new TelematicSpeed { DeviceSourceType = source, Type = unit };
                telematicPoint.Speed.SetSpeed(unit, (double) point.Speed.Value);
                if (source == DeviceSourceType.Internal)
                {
                    telematicPoint.GpsSpeed = new TelematicGpsSpeed { Type = unit };
                    telematicPoint.GpsSpeed.SetSpeed(unit, (double) point.Speed.Value);
                }
            }

            if (point.Position != null)
            {
                telematicPoint.Position = new TelematicPosition
                {
                    Coordinates = new CoordinateStructure((double) point.Position.Latitude, (double) point.Position.Longitude),
                    Heading = (double) point.Position.Heading,
                    DeviceSourceType = source,
                    Type = DirectionUnitsType.Degrees
                };
            }
            return telematicPoint;
        }

        private static TelematicVnetPoint ToTelematicVnetPoint(DC_TELEMATICSVnetDataPoint point)
        {
            var vnetPoint = new TelematicVnetPoint();
            if (point.TimeStamp != null)
            {
                vnetPoint.SystemUtcTimestamp = Utc(point.TimeStamp.SystemUTC);
            }
            if (point.Speed != null)
            {
                vnetPoint.VnetSpeed = new TelematicVnetSpeed();
                vnetPoint.VnetSpeed.SetSpeed(SpeedUnitType.KilometersPerHour, (double) point.Speed.Value);
            }
            if (point.EngineSpeed != null)
            {
                vnetPoint.VnetEngineSpeed = new TelematicVnetEngineSpeed { Rpm = (double) point.EngineSpeed.Value };
            }
            if (point.BrakePositionPct != null)
            {
                vnetPoint.VnetBrakePositionPercentage = (double) point.BrakePositionPct.Value;
            }
            if (point.ThrottlePositionPct != null)
            {
                vnetPoint.VnetThrottlePositionPercentage = (double) point.ThrottlePositionPct.Value;
            }
            return vnetPoint;
        }

        /// <summary>
        /// XmlSerializer reads a time that ends in Z as local time: turn it back to UTC.
        /// </summary>
        private static DateTime Utc(DateTime time)
        {
            return time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : time;
        }
    }
}
