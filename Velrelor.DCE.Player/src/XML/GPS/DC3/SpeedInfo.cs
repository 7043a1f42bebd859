/*
 * Holds one DC3 speed sample from attributes of a SPEED element. Unlike heading, the data
 * attribute is typed double, so the serializer parses it while reading the file. A missing
 * attribute leaves 0, and a non-numeric value fails the whole deserialization rather than one
 * getter.
 */
namespace Velrelor.DCE.Player.XML.GPS.DC3
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Speed Info serialization class
    /// </summary>
    public class SpeedInfo
    {
        /// <summary>
        /// UTC Timestamp (Raw value from GPS file.  Not for user consumption)
        /// </summary>
        [XmlAttribute("utcts")]
        public string UtcTimestampString { get; set; }

        /// <summary>
        /// UTC Timestamp
        /// </summary>
        [XmlIgnore]
        public DateTime UtcTimestamp
        {
            // The utcts value is epoch seconds, reparsed on each read, with DateTime.MinValue for
            // unreadable text.
            get { return XmlUtils.EpochToUtc(this.UtcTimestampString); }
        }

        /// <summary>
        /// Unit
        /// </summary>
        [XmlAttribute("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// Speed data
        /// </summary>
        [XmlAttribute("data")]
        public double Data { get; set; }

        /// <summary>
        /// Source
        /// </summary>
        [XmlAttribute("src")]
        public string Src { get; set; }
    }
}
