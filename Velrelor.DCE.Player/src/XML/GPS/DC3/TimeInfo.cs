/*
 * Holds one DC3 TIME element, which pairs a GPS clock stamp with a UTC stamp. Both are
 * epoch-seconds text converted on each read, while offset_avg stays raw text and is never parsed
 * here.
 */
namespace Velrelor.DCE.Player.XML.GPS.DC3
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// TimeInfo metadata class
    /// </summary>
    public class TimeInfo
    {
        /// <summary>
        /// OffsetAverage
        /// </summary>
        [XmlAttribute("offset_avg")]
        public string OffsetAverage { get; set; }

        /// <summary>
        /// GPS Timestamp (Raw value from GPS file.  Not for user consumption)
        /// </summary>
        [XmlAttribute("gpsts")]
        public string GpsTimestampString { get; set; }

        /// <summary>
        /// GPS Timestamp
        /// </summary>
        [XmlIgnore]
        public DateTime GpsTimestamp
        {
            // The gpsts value goes through the same epoch conversion as utcts, so both come back
            // marked UTC and can be compared directly. MinValue marks unreadable text in either.
            get { return XmlUtils.EpochToUtc(this.GpsTimestampString); }
        }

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
    }
}
