/*
 * Bundles a position, GPS speed, speed, timestamps and map segment into one telematics sample that
 * compares by value. Equality and the hash are built from the same fields, so points can serve as
 * dictionary keys or be found in lists by content.
 */
using System;

namespace BradeNix.EventFile.Domain
{
    /// <summary>
    /// Group of telemtrics points organized in TelematicPoint structure
    /// </summary>
    [Serializable]
    public class TelematicPoint : Point
    {
        public TelematicPosition Position;
        public TelematicGpsSpeed GpsSpeed;
        public TelematicSpeed Speed;
        public decimal AverageTimestampOffset;
        public DateTime GpsUtcTimestamp;
        public string MapSegment;
        
        /// <summary>
        /// GpsSpeed is left out here and in GetHashCode, so two points that differ only in GPS
        /// speed are equal. SystemUtcTimestamp comes from the base Point.
        /// </summary>
        protected bool Equals(TelematicPoint other)
        {
            return Equals(Position, other.Position) && Equals(Speed, other.Speed) && SystemUtcTimestamp.Equals(other.SystemUtcTimestamp) && AverageTimestampOffset == other.AverageTimestampOffset && GpsUtcTimestamp.Equals(other.GpsUtcTimestamp) && string.Equals(MapSegment, other.MapSegment);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requiring the exact runtime type keeps a subclass instance from equalling a base
            // instance with the same fields.
            if (obj.GetType() != GetType()) return false;
            return Equals((TelematicPoint) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Position != null ? Position.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Speed != null ? Speed.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ SystemUtcTimestamp.GetHashCode();
                hashCode = (hashCode*397) ^ AverageTimestampOffset.GetHashCode();
                hashCode = (hashCode*397) ^ GpsUtcTimestamp.GetHashCode();
                hashCode = (hashCode*397) ^ (MapSegment != null ? MapSegment.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Static object.Equals returns true for two nulls and false when only one side is null,
        /// before it calls the virtual Equals. Because of this, the operator never recurses into
        /// itself.
        /// </summary>
        public static bool operator ==(TelematicPoint left, TelematicPoint right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TelematicPoint left, TelematicPoint right)
        {
            return !Equals(left, right);
        }
    }
}
