/*
 * Holds one DC3 position sample from a POSITION element. It turns latitude and longitude text,
 * given as degrees and minutes followed by a comma and a hemisphere letter, into signed decimal
 * degrees. Both coordinate getters share the private converter and recompute from the raw
 * attribute text on every read.
 */
namespace Velrelor.DCE.Player.XML.GPS.DC3
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// PositionInfo metadata
    /// </summary>
    public class PositionInfo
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
            // The utcts value holds epoch seconds and is reconverted on every read, giving
            // MinValue if it is not numeric.
            get { return XmlUtils.EpochToUtc(this.UtcTimestampString); }
        }

        /// <summary>
        /// Unit of Measured Position
        /// </summary>
        [XmlAttribute("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// Source of position data
        /// </summary>
        [XmlAttribute("src")]
        public string Src { get; set; }

        /// <summary>
        /// Latitude
        /// </summary>
        [XmlAttribute("latitude")]
        public string LatitudeNema0183 { get; set; }

        /// <summary>
        /// Converts format of Nema0183 adding the decimal
        /// </summary>
        [XmlIgnore]
        public double Latitude
        {
            get
            {
                // Latitude and Longitude follow the same parsing rules because both go through one
                // converter.
                return Nema0183ToDecimal(this.LatitudeNema0183);
            }
        }

        /// <summary>
        /// Longitude - NEMA format
        /// </summary>
        [XmlAttribute("longtitude")]
        public string LongtitudeNema0183 { get; set; }

        /// <summary>
        /// Converts format of Longitude Nema0183 adding the decimal
        /// </summary>
        [XmlIgnore]
        public double Longitude
        {
            get
            {
                return Nema0183ToDecimal(this.LongtitudeNema0183);
            }
        }

        /// <summary>
        /// Converts the NEMA format to double format.
        /// </summary>
        /// <param name="nemaFormat">
        /// The NEMA format.
        /// </param>
        /// <returns>
        /// The double and decimal format of the NEMA format.
        /// </returns>
        private static double Nema0183ToDecimal(string nemaFormat)
        {
            double returnValue = 0;

            int degrees = -1;
            double minutes = -1;
            char direction = ' ';

            int decimalIndex = nemaFormat?.IndexOf('.') ?? -1;
            int commaIndex = nemaFormat?.IndexOf(',') ?? -1;

            // Requires the dot at index 4 or later, leaving at least two degree digits before the
            // two whole-minute digits, and a comma after the dot. Anything else, including text
            // with no comma or no text at all, leaves degrees at -1 and the result at 0.
            if (decimalIndex >= 4 && commaIndex > decimalIndex)
            {
                // Get the degrees - everything before the two whole-minute digits
                degrees = int.Parse(nemaFormat.Substring(0, decimalIndex - 2));

                // Get the decimal minutes - at least two digits, may have more plus decimal
                minutes = double.Parse(nemaFormat.Substring(decimalIndex - 2, commaIndex - decimalIndex + 2), System.Globalization.CultureInfo.InvariantCulture);

                // Get the direction def: [N or S] [E or W]
                direction = char.Parse(nemaFormat.Substring(commaIndex + 1, 1));
            }

            // Both guards are set only by the parse above, so a failed format check skips the math
            // and returns 0.
            if (degrees >= 0 && minutes >= 0)
            {
                int positive = 1;

                // South and west, in either case, make the value negative; N, E or any other
                // letter keeps it positive.
                if (direction == 'W' || direction == 'S' || direction == 'w' || direction == 's')
                {
                    positive = -1;
                }

                double decimalMinutes = minutes / 60;

                // For 4807.038,N: degrees 48, minutes 07.038, 7.038/60 = 0.1173, result 48.1173.
                // For 01131.000,W: degrees 11, minutes 31.000, result 11.516667 after rounding to
                // six places, then -11.516667.
                returnValue = (positive * Math.Round(degrees + decimalMinutes, 6));
            }

            return returnValue;
        }
    }
}
