/*
 * The telematics XML of a TELE form (root DC_TELEMATICS) as XmlSerializer classes: Points/Point
 * with TimeStamp (SystemUTC, GPSUTC), Speed (Source, Unit, value) and Position (Latitude,
 * Longitude, Heading), and VnetDataPoints/VnetDataPoint with TimeStamp and the vehicle network
 * values. The transforms write a TELE form with them; TeleFormPayload reads it back.
 */
using System;
using System.Xml.Serialization;

namespace BradeNix.EventFile.InternalForms.TELE
{
    [XmlRoot("DC_TELEMATICS")]
    public class DC_TELEMATICS
    {
        [XmlArrayItem("Point")]
        public DC_TELEMATICSPoint[] Points;

        [XmlArrayItem("VnetDataPoint")]
        public DC_TELEMATICSVnetDataPoint[] VnetDataPoints;
    }

    public class DC_TELEMATICSPoint
    {
        public DC_TELEMATICSPointTimeStamp TimeStamp;
        public DC_TELEMATICSPointSpeed Speed;
        public DC_TELEMATICSPointPosition Position;
    }

    public class DC_TELEMATICSPointTimeStamp
    {
        public DateTime SystemUTC;
        public DC_TELEMATICSPointTimeStampGPSUTC GPSUTC;
    }

    public class DC_TELEMATICSPointTimeStampGPSUTC
    {
        [XmlAttribute]
        public decimal AverageOffset;

        [XmlText]
        public DateTime Value;
    }

    public class DC_TELEMATICSPointSpeed
    {
        [XmlAttribute]
        public byte Source;

        [XmlAttribute]
        public string Unit;

        [XmlText]
        public decimal Value;
    }

    public class DC_TELEMATICSPointPosition
    {
        public decimal Latitude;
        public decimal Longitude;
        public decimal Heading;
    }

    public class DC_TELEMATICSVnetDataPoint
    {
        public DC_TELEMATICSVnetDataPointTimeStamp TimeStamp;
        public DC_TELEMATICSVnetDataPointSpeed Speed;
        public DC_TELEMATICSVnetDataPointEngineSpeed EngineSpeed;
        public DC_TELEMATICSVnetDataPointBrakePositionPct BrakePositionPct;
        public DC_TELEMATICSVnetDataPointThrottlePositionPct ThrottlePositionPct;
    }

    public class DC_TELEMATICSVnetDataPointTimeStamp
    {
        public DateTime SystemUTC;
    }

    public class DC_TELEMATICSVnetDataPointSpeed
    {
        [XmlText]
        public decimal Value;
    }

    public class DC_TELEMATICSVnetDataPointEngineSpeed
    {
        [XmlText]
        public decimal Value;
    }

    public class DC_TELEMATICSVnetDataPointBrakePositionPct
    {
        [XmlText]
        public decimal Value;
    }

    public class DC_TELEMATICSVnetDataPointThrottlePositionPct
    {
        [XmlText]
        public decimal Value;
    }
}
