/*
 * Stores one vehicle speed privately in kilometres per hour, together with its source and a unit
 * tag. SetSpeed converts on the way in and GetSpeed converts on the way out. The class serialises
 * itself by hand, writing the two enums as their names and the speed as a double, and the matching
 * protected constructor restores them. Equality and the hash cover source, unit tag and stored
 * speed.
 */
using System;
using System.Runtime.Serialization;
using BradeNix.Utilities;

namespace BradeNix.EventFile.Domain
{
    /// <summary>
    /// TelematicSpeed structure which holds source speed data type information and speed value
    /// </summary>
    [Serializable]
    public class TelematicSpeed : ISerializable
    {
        public DeviceSourceType DeviceSourceType; 
        public SpeedUnitType Type; 
        /// <summary>
        /// Written only by SetSpeed, the default constructor and the serialisation constructor;
        /// callers can read it only through GetSpeed.
        /// </summary>
        private double _speedKph;

        /// <summary>
        /// Multiplies by roughly the reciprocal of the matching SetSpeed factor, so values
        /// round-trip. For example, SetSpeed(MilePerHour, 60) stores 96.5604, and GetSpeed(MilePerHour)
        /// then gives about 60. Unknown units fall to the default branch and return kilometres per
        /// hour unchanged.
        /// </summary>
        public double GetSpeed(SpeedUnitType convertToType)
        {
            switch (convertToType)
            {
                case SpeedUnitType.MilePerHour:
                    return _speedKph*0.621371;

                case SpeedUnitType.MetersPerSecond:
                    return _speedKph*0.277778;

                case SpeedUnitType.Knots:
                    return _speedKph*0.539957;

                case SpeedUnitType.KilometersPerHour:
                    return _speedKph;

                case SpeedUnitType.FeetPerSecond:
                    return _speedKph*0.911344;

                default:
                    return _speedKph;
            }
        }

        /// <summary>
        /// Type is not changed here, and a unit not in the switch leaves _speedKph as it was. For
        /// example, SetSpeed(MetersPerSecond, 10) stores 36.
        /// </summary>
        public void SetSpeed(SpeedUnitType speedUnitTypeType, double speed)
        {
            switch (speedUnitTypeType)
            {
                case SpeedUnitType.MilePerHour:
                    _speedKph = speed*1.60934;
                    return;

                case SpeedUnitType.MetersPerSecond:
                    _speedKph = speed*3.6;
                    return;

                case SpeedUnitType.Knots:
                    _speedKph = speed*1.852;
                    return;

                case SpeedUnitType.KilometersPerHour:
                    _speedKph = speed;
                    return;

                case SpeedUnitType.FeetPerSecond:
                    _speedKph = speed*1.09728;
                    return;
            } // switch 
        }

        public TelematicSpeed()
        {
            DeviceSourceType = DeviceSourceType.None;
            Type = SpeedUnitType.KilometersPerHour; // default
            _speedKph = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TelematicSpeed"/> class. 
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data.</param>
        /// <param name="context">info The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected TelematicSpeed(SerializationInfo info, StreamingContext context)
        {
            // The keys and names must match those written by GetObjectData. Enum.Parse throws on a
            // name with no member, and throws on null if an unnamed enum value was written.
            DeviceSourceType = (DeviceSourceType) Enum.Parse(typeof (DeviceSourceType), info.GetString("DeviceSourceType"));
            Type = (SpeedUnitType) Enum.Parse(typeof (SpeedUnitType), info.GetString("SpeedUnitType"));
            _speedKph = info.GetDouble("SpeedKph");
        }

        /// <summary>
        /// This method is called by the serializer to get the graph of object data.
        /// <param name="info">(Out) The object data to be serialized.</param>
        /// <param name="context">(Out) Information about the source or destination.</param>
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Enum.GetName yields null for a value with no named member, and the serialisation
            // constructor cannot parse that back.
            info.AddValue("DeviceSourceType", Enum.GetName(typeof(DeviceSourceType), DeviceSourceType), typeof(string));  
            info.AddValue("SpeedUnitType", Enum.GetName(typeof(SpeedUnitType), Type), typeof(string));  
            info.AddValue("SpeedKph", _speedKph, typeof(double));
        }

        protected bool Equals(TelematicSpeed other)
        { 
            // The speed comparison is exact, so 96.5604 and 96.56040001 are not equal.
            return DeviceSourceType == other.DeviceSourceType && Type == other.Type && _speedKph.Equals(other._speedKph);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((TelematicSpeed) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts from the source number, then mixes in the unit tag and the speed hash;
                // unchecked, so overflow wraps.
                var hashCode = (int) DeviceSourceType;
                hashCode = (hashCode*397) ^ (int) Type;
                hashCode = (hashCode*397) ^ _speedKph.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(TelematicSpeed left, TelematicSpeed right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TelematicSpeed left, TelematicSpeed right)
        {
            return !Equals(left, right);
        }
    }
}
