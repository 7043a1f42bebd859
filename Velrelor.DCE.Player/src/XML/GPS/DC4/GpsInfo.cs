/*
 * Maps a DC4 telematics file with root DC_TELEMATICS onto objects. The root holds a version
 * attribute and one Points element, which holds repeated Point elements. Each Point has optional
 * time stamp, speed and position children, and each child is null when its element is absent.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Velrelor.DCE.Player.XML.GPS.DC4;

namespace Velrelor.DCE.Player.XML.GPS.DC4
{
    /// <summary>
    /// Used to read in DC4 GPS files which should conatin a list of GPS poitns that include 
    /// time, speed, and position.
    /// </summary>
    [XmlRoot("DC_TELEMATICS")]
    public class GpsInfo
    {
        [XmlAttribute("Version")] public string Version { get; set; }
        [XmlElement("Points")] public GpsPoints Points { get; set; }
    }

    /// <summary>
    /// Contains a list of GPS user points. 
    /// </summary>
    public class GpsPoints
    {
        /// <summary>
        /// Constructor - starts off with empty point list
        /// </summary>
        public GpsPoints()
        {
            // Starting with an empty list means a Points element with no Point children yields
            // zero items rather than null.
            Points = new List<PointInfo>();
        }
        [XmlElement("Point")] public List<PointInfo> Points { get; set; }
    }

    /// <summary>
    /// One GPS user point which can contain time, speed, and position
    /// </summary>
    public class PointInfo
    {
        public TimeStampInfo TimeStamp { get; set; }
        public SpeedInfo Speed { get; set; }
        public PositionInfo Position { get; set; }
    }
}
