/*
 * Holds a vehicle-bus speed stored in kilometres per hour with a unit tag. It converts input with
 * the same factors as TelematicSpeed.SetSpeed and compares instances by stored speed.
 */
using System;
using BradeNix.Utilities;

namespace BradeNix.EventFile.Domain
{
    /// <summary>
    /// Vehicle net speed structure
    /// </summary>
    [Serializable]
    public class TelematicVnetSpeed
    {
        public SpeedUnitType Type; // speed unit type
        public double SpeedKph;

        /// <summary>
        /// A new instance reads as 0 km/h with the KilometersPerHour tag.
        /// </summary>
        public TelematicVnetSpeed()
        {
            Type = SpeedUnitType.KilometersPerHour; // default
            SpeedKph = 0;
        }

        /// <summary>
        /// Leaves Type as it was and ignores units outside the switch. For example,
        /// SetSpeed(FeetPerSecond, 100) stores 109.728.
        /// </summary>
        public void SetSpeed(SpeedUnitType speedUnitTypeType, double speed)
        {
            switch (speedUnitTypeType)
            {
                case SpeedUnitType.MilePerHour:
                    SpeedKph = speed*1.60934;
                    return;

                case SpeedUnitType.MetersPerSecond:
                    SpeedKph = speed*3.6;
                    return;

                case SpeedUnitType.Knots:
                    SpeedKph = speed*1.852;
                    return;

                case SpeedUnitType.KilometersPerHour:
                    SpeedKph = speed;
                    return;

                case SpeedUnitType.FeetPerSecond:
                    SpeedKph = speed*1.09728;
                    return;

            } // switch 
        }

        protected bool Equals(TelematicVnetSpeed other)
        {
            // Only SpeedKph decides equality, so two instances with different Type tags but the
            // same stored speed are equal.
            return SpeedKph.Equals(other.SpeedKph);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((TelematicVnetSpeed) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the speed hash, as only SpeedKph decides equality; the Type tag is left out.
                return SpeedKph.GetHashCode();
            }
        }

        public static bool operator ==(TelematicVnetSpeed left, TelematicVnetSpeed right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TelematicVnetSpeed left, TelematicVnetSpeed right)
        {
            return !Equals(left, right);
        }
    }
}
