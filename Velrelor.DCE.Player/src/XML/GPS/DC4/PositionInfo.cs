/*
 * Holds one DC4 position: latitude, longitude and heading arrive as plain doubles in child
 * elements with no conversion, while Source and Unit come from attributes.
 */
namespace Velrelor.DCE.Player.XML.GPS.DC4
{
    using System.Xml.Serialization;

    /// <summary>
    /// Used to sotre latitude, longitude, and Heading.  
    /// </summary>
    [XmlRoot("Position")]
    public class PositionInfo
    {
        [XmlAttribute("Source")]
        public string Source { get; set; }

        [XmlAttribute("Unit")]
        public string Unit { get; set; }

        [XmlElement("Latitude")]
        public double Latitude { get; set; }

        [XmlElement("Longitude")]
        public double Longitude { get; set; }

        [XmlElement("Heading")]
        public double Heading { get; set; }
    }
}
