/*
 * Holds one DC3 heading sample read from attributes of a HEADING element, keeping the raw text and
 * deriving typed values on each read.
 */
namespace Velrelor.DCE.Player.XML.GPS.DC3
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// HeadingInfo metadata
    /// </summary>
    public class HeadingInfo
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
            // The utcts text is epoch seconds, reparsed on every read, giving DateTime.MinValue if
            // it is not a number.
            get { return XmlUtils.EpochToUtc(this.UtcTimestampString); }
        }

        /// <summary>
        /// Unit of Heading Data
        /// </summary>
        [XmlAttribute("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// Heading in degrees (0 to 359)
        /// </summary>
        [XmlAttribute("data")]
        public string DataString { get; set; }

        /// <summary>
        /// Heading Data
        /// </summary>
        [XmlIgnore]
        public double Data
        {
            get
            {
                // A missing or empty data attribute reads as a heading of 0 instead of failing.
                if (string.IsNullOrEmpty(this.DataString))
                {
                    return 0;
                }

                // Any other text goes to double.Parse with a dot before the fraction, so text that
                // is not a number throws FormatException on each read.
                return double.Parse(this.DataString, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Source of Heading Data
        /// </summary>
        [XmlAttribute("src")]
        public string Src { get; set; }
    }
}
