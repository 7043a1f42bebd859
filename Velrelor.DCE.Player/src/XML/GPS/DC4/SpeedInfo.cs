/*
 * Holds one DC4 speed reading: the number is the element's own text, parsed as a double, with
 * source and unit as attributes.
 */
namespace Velrelor.DCE.Player.XML.GPS.DC4
{
    using System.Xml.Serialization;

    /// <summary>
    /// Used to store the speed and unit that it was captured in..
    /// </summary>
    public class SpeedInfo
    {
        [XmlAttribute("Source")]
        public string Source { get; set; }

        [XmlAttribute("Unit")]
        public string Unit { get; set; }

        [XmlText]
        public double Value { get; set; }
    }
}
