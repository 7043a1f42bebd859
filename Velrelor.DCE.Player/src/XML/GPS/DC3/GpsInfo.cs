using System.Xml.Serialization;
using Velrelor.DCE.Player.XML.GPS.DC3;

namespace Velrelor.DCE.Player.XML.GPS.DC3
{
    /// <summary>
    /// GpsInfo metadata class
    /// </summary>
    [XmlRoot("DC_TELEMATICS")]
    public class GpsInfo
    {
        /// <summary>
        /// Time Info metadata
        /// </summary>
        [XmlElement("TIME")]
        public TimeInfo[] Time { get; set; }

        /// <summary>
        /// Speed Info metadata
        /// </summary>
        [XmlElement("SPEED")]
        public SpeedInfo[] Speed { get; set; }

        /// <summary>
        /// Heading metadata
        /// </summary>
        [XmlElement("HEADING")]
        public HeadingInfo[] Heading { get; set; }

        /// <summary>
        /// Position Info metadata
        /// </summary>
        [XmlElement("POSITION")]
        public PositionInfo[] Position { get; set; }

        /// <summary>
        /// Segment Info metadata
        /// </summary>
        [XmlElement("SEGMENT")]
        public SegmentInfo[] Segment { get; set; }
    }
}
