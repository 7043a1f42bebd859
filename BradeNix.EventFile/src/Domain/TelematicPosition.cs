/*
 * Holds coordinates, heading, heading unit and source for one position. It compares by value over
 * all four fields, with a hash built from the same fields.
 */
using System;
using BradeNix.EventFile.EnumTypes;

namespace BradeNix.EventFile.Domain
{
    /// <summary>
    /// Position type structure in telematics structures
    /// </summary>
    [Serializable]
    public class TelematicPosition
    {
        public CoordinateStructure Coordinates;
        public DeviceSourceType DeviceSourceType;
        public double Heading;
        public DirectionUnitsType Type;

        public static bool operator ==(TelematicPosition left, TelematicPosition right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TelematicPosition left, TelematicPosition right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((TelematicPosition) obj);
        }

        public override int GetHashCode()
        {
            // Each step multiplies the running value and XORs in the next field. The block is
            // unchecked, so an overflowing multiply wraps instead of throwing.
            unchecked
            {
                var hashCode = (Coordinates != null ? Coordinates.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (int) DeviceSourceType;
                hashCode = (hashCode*397) ^ Heading.GetHashCode();
                hashCode = (hashCode*397) ^ (int) Type;
                return hashCode;
            }
        }

        protected bool Equals(TelematicPosition other)
        {
            // Value equality here depends on how Coordinates implements its own Equals. Heading
            // uses double.Equals, so two NaN headings count as equal, which == would not do.
            return Equals(Coordinates, other.Coordinates) && DeviceSourceType == other.DeviceSourceType && Heading.Equals(other.Heading) && Type == other.Type;
        }
    }
}
