/*
 * Holds a latitude and longitude as GeoAngle values, built either from decimal degrees or by
 * parsing degree-minute text. It formats each one as degrees, minutes, seconds and milliseconds
 * with a hemisphere letter. Every constructor ends in GeoAngle.FromDouble, which wraps the angle
 * into the range -180 to 180. It then splits the absolute value into parts and keeps the signed
 * decimal value for DecimalDegrees. Equality compares both angles field by field, and the == and
 * != operators route through it.
 */
using System;
using System.Xml.Serialization;

namespace BradeNix.EventFile.Domain
{
    [Serializable]
    public class CoordinateStructure
    {
        private readonly GeoAngle _latitude;
        private readonly GeoAngle _longitude;

        public CoordinateStructure(double latitude, double longitude)
        {
            _longitude = GeoAngle.FromDouble(longitude);
            _latitude = GeoAngle.FromDouble(latitude);
        }

        /// <summary>
        /// Parses text made of degree digits, two minute digits, a dot and a fractional part, plus
        /// separate hemisphere letters. Both numeric strings must contain a dot, or Substring
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public CoordinateStructure(string lat, string nsIndic, string longit, string ewIndic)
        {
            string latgeographyDegree, latgeographyMiniute;
            string longtgeographyDegree, longtgeographyMiniute;

            // Five or more digits before the dot mean three degree digits, otherwise two:
            // "12345.6789" splits into 123 and 45, and "4530.1234" into 45 and 30.
            if (lat.Substring(0, lat.IndexOf(".", StringComparison.Ordinal)).Length >= 5)
            {
                latgeographyDegree = lat.Substring(0, 3);
                latgeographyMiniute = lat.Substring(3, 2);
            }
            else
            {
                latgeographyDegree = lat.Substring(0, 2);
                latgeographyMiniute = lat.Substring(2, 2);
            }

            if (longit.Substring(0, longit.IndexOf(".", StringComparison.Ordinal)).Length >= 5)
            {
                longtgeographyDegree = longit.Substring(0, 3);
                longtgeographyMiniute = longit.Substring(3, 2);
            }
            else
            {
                longtgeographyDegree = longit.Substring(0, 2);
                longtgeographyMiniute = longit.Substring(2, 2);
            }

            // Everything after the dot is taken as text, read as a whole integer below and scaled
            // by its digit count, so "5" and "50000" are both half a minute.
            var latminiute = lat.Substring(lat.IndexOf(".", StringComparison.Ordinal) + 1,
                lat.Length - lat.IndexOf(".", StringComparison.Ordinal) - 1);

            var longminiute = longit.Substring(longit.IndexOf(".", StringComparison.Ordinal) + 1,
                longit.Length - longit.IndexOf(".", StringComparison.Ordinal) - 1);

            var latMinute = 0.006*Convert.ToInt32(latminiute)*Math.Pow(10, 4 - latminiute.Length);
            var longMinute = 0.006*Convert.ToInt32(longminiute)*Math.Pow(10, 4 - longminiute.Length);

            string latn = nsIndic;
            string longe = ewIndic;

            // Worked example: "4530.5000" gives 45 degrees, "30" minutes and fraction 5000, so
            // latMinute is 30. Then (30/60 + 30)/60 + 45 = 45.508333.
            var latTransDegree =
                (latMinute/60 + Convert.ToDouble(latgeographyMiniute))/60 + Convert.ToDouble(latgeographyDegree);

            // Any indicator other than "N", in any case, makes the latitude negative. Likewise,
            // anything other than "E" negates the longitude.
            latTransDegree = latn.ToUpper() == "N" ? latTransDegree : -latTransDegree;

            var longtTransDegree =
                (longMinute/60 + Convert.ToDouble(longtgeographyMiniute))/60 + Convert.ToDouble(longtgeographyDegree);
            longtTransDegree = longe.ToUpper() == "E" ? longtTransDegree : -longtTransDegree;

            _longitude = GeoAngle.FromDouble(longtTransDegree);
            _latitude = GeoAngle.FromDouble(latTransDegree);
        }

        /// <summary>
        /// Splits each argument at its first comma into a value and a hemisphere letter. For
        /// example, "00730.0000,W" gives 7 degrees, 30 minutes and then -7.5. A string without a
        /// comma makes Substring throw.
        /// </summary>
        public CoordinateStructure(string latitudeValue, string longtitudeValue)
            : this(
                latitudeValue.Substring(0, latitudeValue.IndexOf(",", StringComparison.Ordinal)),
                latitudeValue.Substring(latitudeValue.IndexOf(",", StringComparison.Ordinal) + 1,
                    latitudeValue.Length - (latitudeValue.IndexOf(",", StringComparison.Ordinal) + 1)),
                longtitudeValue.Substring(0, longtitudeValue.IndexOf(",", StringComparison.Ordinal)),
                longtitudeValue.Substring(longtitudeValue.IndexOf(",", StringComparison.Ordinal) + 1,
                    longtitudeValue.Length - (longtitudeValue.IndexOf(",", StringComparison.Ordinal) + 1)))
        {
        }

        public enum CoordinateType
        {
            Degrees = 0,
            Decimal = 1
        }

        public double LatitudeDecimalDegrees()
        {
            return _latitude.DecimalDegrees;
        }

        public string LatitudeDegrees()
        {
            // Prints absolute degrees with S for negative values, so -33.5 shows as 33° 30'
            // 00.000" S.
            return _latitude.ToString("NS");
        }

        public double LongitudeDecimalDegrees()
        {
            return _longitude.DecimalDegrees;
        }

        public string LongitudeDegrees()
        {
            // Same layout with W for negative and E otherwise.
            return _longitude.ToString("WE");
        }

        public override string ToString()
        {
            // Joins the two hemisphere forms as "latitude, longitude".
            return string.Format("{0}, {1}", LatitudeDegrees(), LongitudeDegrees());
        }

        public static bool operator ==(CoordinateStructure left, CoordinateStructure right)
        {
            // Object.Equals handles nulls first, so two null coordinates are equal and a null
            // never equals a non-null one.
            return Equals(left, right);
        }

        public static bool operator !=(CoordinateStructure left, CoordinateStructure right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((CoordinateStructure) obj);
        }

        public override int GetHashCode()
        {
            // Mixes the two angle hashes with the multiply-by-397 pattern. Equal angles hash
            // equally, so this stays consistent with Equals.
            return ((_latitude != null ? _latitude.GetHashCode() : 0)*397) ^
                   (_longitude != null ? _longitude.GetHashCode() : 0);
        }

        protected bool Equals(CoordinateStructure other)
        {
            // Equal only when every field of both angles matches, including the exact
            // DecimalDegrees double.
            return Equals(_latitude, other._latitude) && Equals(_longitude, other._longitude);
        }

        [Serializable]
        private class GeoAngle
        {
            public double DecimalDegrees { get; private set; }

            private int Degrees { get; set; }

            private bool IsNegative { get; set; }

            private int Milliseconds { get; set; }

            private int Minutes { get; set; }

            private int Seconds { get; set; }

            /// <summary>
            /// Wraps by whole turns, so 190 becomes -170 and -540 becomes -180. The sign is kept
            /// separately and the rest works on the absolute value.
            /// </summary>
            public static GeoAngle FromDouble(double angleInDegrees)
            {
                while (angleInDegrees < -180)
                {
                    angleInDegrees += 360;
                }
                while (angleInDegrees > 180)
                {
                    angleInDegrees -= 360;
                }
                var result = new GeoAngle
                {
                    DecimalDegrees = angleInDegrees,
                    IsNegative = angleInDegrees < 0.0
                };
                angleInDegrees = Math.Abs(angleInDegrees);
                result.Degrees = (int) Math.Floor(angleInDegrees);
                var fraction = angleInDegrees - result.Degrees;
                // Whole seconds in the fraction of a degree, from which Seconds and Minutes come.
                // For example, 10.125 gives 450 seconds, which is 7 minutes 30 seconds. The
                // leftover part of a second is truncated to milliseconds.
                var seconds = (int) Math.Floor(3600*fraction);
                result.Seconds = seconds%60;
                result.Minutes = (int) Math.Floor(seconds/60.0);
                fraction = fraction*3600 - seconds;
                result.Milliseconds = (int) (1000.0*fraction);
                return result;
            }

            public override string ToString()
            {
                // Shows signed degrees without milliseconds or a hemisphere letter; the format
                // overload below is the one CoordinateStructure uses.
                var degrees = IsNegative ? -Degrees : Degrees;
                return string.Format("{0}° {1:00}' {2:00}\"", degrees, Minutes, Seconds);
            }

            public string ToString(string format)
            {
                switch (format)
                {
                    case "NS":
                        return string.Format("{0}° {1:00}' {2:00}.{3:000}\" {4}", Degrees, Minutes, Seconds, Milliseconds,
                            IsNegative ? 'S' : 'N');
                    case "WE":
                        return string.Format("{0}° {1:00}' {2:00}.{3:000}\" {4}", Degrees, Minutes, Seconds, Milliseconds,
                            IsNegative ? 'W' : 'E');
                    default:
                        // Only "NS" and "WE" are accepted.
                        throw new ArgumentOutOfRangeException("format");
                }
            }

            protected bool Equals(GeoAngle other)
            {
                // DecimalDegrees is compared exactly; all the other fields are derived from it in
                // FromDouble.
                return DecimalDegrees.Equals(other.DecimalDegrees) && Degrees == other.Degrees &&
                       IsNegative.Equals(other.IsNegative) && Milliseconds == other.Milliseconds &&
                       Minutes == other.Minutes && Seconds == other.Seconds;
            }

            public static bool operator ==(GeoAngle left, GeoAngle right)
            {
                return Equals(left, right);
            }

            public static bool operator !=(GeoAngle left, GeoAngle right)
            {
                return !Equals(left, right);
            }

            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != typeof(GeoAngle)) return false;
                return Equals((GeoAngle) obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    var hashCode = DecimalDegrees.GetHashCode();
                    hashCode = (hashCode*397) ^ Degrees;
                    hashCode = (hashCode*397) ^ IsNegative.GetHashCode();
                    hashCode = (hashCode*397) ^ Milliseconds;
                    hashCode = (hashCode*397) ^ Minutes;
                    hashCode = (hashCode*397) ^ Seconds;
                    return hashCode;
                }
            }
        }
    }
}
