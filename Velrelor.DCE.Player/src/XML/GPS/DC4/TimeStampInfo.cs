/*
 * Keeps the SystemUTC and GPSUTC element text as read and converts it to UTC on every get through
 * XmlUtils.StringToUtc. An absent or unreadable value reads back as DateTime.MinValue.
 */
namespace Velrelor.DCE.Player.XML.GPS.DC4 {
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Used to store a system time and a GPS time
    /// </summary>
    [XmlRoot("TimeStamp")]
    public class TimeStampInfo {
        [XmlElement("SystemUTC")]
        public string SystemTimeUtcString { get; set; }

        [XmlIgnore]
        public DateTime SystemTimeUtc {
            get { return XmlUtils.StringToUtc(SystemTimeUtcString); }
        }

        [XmlElement("GPSUTC")]
        public string GpsTimeUtcString { get; set; }

        [XmlIgnore]
        public DateTime GpsTimeUtc {
            get { return XmlUtils.StringToUtc(GpsTimeUtcString); }
        }
    }
}
