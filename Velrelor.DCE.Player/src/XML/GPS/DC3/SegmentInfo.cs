/*
 * Holds one DC3 segment marker from a SEGMENT element. The seg text is kept unparsed, and the
 * utcts epoch-seconds text is converted to UTC on each read, giving DateTime.MinValue when it is
 * not a number.
 */
namespace Velrelor.DCE.Player.XML.GPS.DC3
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// SegmentInfo serialization class
    /// </summary>
    public class SegmentInfo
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
            get { return XmlUtils.EpochToUtc(this.UtcTimestampString); }
        }

        /// <summary>
        /// Segment
        /// </summary>
        [XmlAttribute("seg")]
        public string Segment { get; set; }
    }
}
