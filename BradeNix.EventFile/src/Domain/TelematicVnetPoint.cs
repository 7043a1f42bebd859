/*
 * Groups vehicle-bus speed, engine speed, and brake and throttle positions for one timestamp, and
 * compares instances by value. Brake and throttle are nullable, so a missing reading is null
 * rather than zero.
 */
using System;

namespace BradeNix.EventFile.Domain
{
    [Serializable]
    public class TelematicVnetPoint : Point
    {
        public TelematicVnetSpeed VnetSpeed { get; set; }
        public TelematicVnetEngineSpeed VnetEngineSpeed { get; set; }
        public double? VnetBrakePositionPercentage { get; set; } // decimal percentage value between 0.0 and 1.0
        public double? VnetThrottlePositionPercentage { get; set; } // decimal percentage value between 0.0 and 1.0

        protected bool Equals(TelematicVnetPoint other)
        {
            // Nested values go through static object.Equals, so two null VnetSpeed values are
            // equal. Nullable Equals likewise treats two nulls as equal and a null as different
            // from 0.0.
            return Equals(VnetEngineSpeed, other.VnetEngineSpeed) && Equals(VnetSpeed, other.VnetSpeed) &&
                   SystemUtcTimestamp.Equals(other.SystemUtcTimestamp) &&
                   VnetBrakePositionPercentage.Equals(other.VnetBrakePositionPercentage) &&
                   VnetThrottlePositionPercentage.Equals(other.VnetThrottlePositionPercentage);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((TelematicVnetPoint) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (VnetEngineSpeed != null ? VnetEngineSpeed.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (VnetSpeed != null ? VnetSpeed.GetHashCode() : 0);
                // A null percentage adds 0 to the hash, and a reading of 0.0 also hashes to 0.
                // Equals still tells the two apart, so only the hash coincides.
                hashCode = (hashCode*397) ^ (VnetBrakePositionPercentage.HasValue
                    ? VnetBrakePositionPercentage.GetHashCode()
                    : 0);
                hashCode = (hashCode*397) ^ (VnetThrottlePositionPercentage.HasValue
                    ? VnetThrottlePositionPercentage.GetHashCode()
                    : 0);
                // SystemUtcTimestamp comes from the base Point and is also compared in Equals,
                // which keeps the hash and equality over the same fields.
                hashCode = (hashCode*397) ^ SystemUtcTimestamp.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(TelematicVnetPoint left, TelematicVnetPoint right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TelematicVnetPoint left, TelematicVnetPoint right)
        {
            return !Equals(left, right);
        }
    }
}
