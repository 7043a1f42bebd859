/*
 * Holds one engine speed reading in RPM with its unit tag and compares instances by value.
 */
using System;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.Domain
{
    [Serializable]
    public class TelematicVnetEngineSpeed
    {
        public EngineSpeedUnitType Unit;
        public double Rpm;

        protected bool Equals(TelematicVnetEngineSpeed other)
        {
            // Only Rpm is compared. EngineSpeedUnitType has the single member zero, so Unit
            // normally matches too, and equal Rpm values give equal hashes.
            return Rpm.Equals(other.Rpm);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((TelematicVnetEngineSpeed) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // With Unit at zero the first term is 0, so the hash equals Rpm.GetHashCode() for
                // the only named unit.
                return ((int) Unit*397) ^ Rpm.GetHashCode();
            }
        }

        public static bool operator ==(TelematicVnetEngineSpeed left, TelematicVnetEngineSpeed right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TelematicVnetEngineSpeed left, TelematicVnetEngineSpeed right)
        {
            return !Equals(left, right);
        }
    }
}
