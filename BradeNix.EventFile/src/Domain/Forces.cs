/*
 * Three decimal force components with value equality. Two Forces are equal when they have the same
 * runtime type and X, Y and Z all match, and the == and != operators route through that check, so
 * two nulls compare equal.
 */
namespace BradeNix.EventFile.Domain
{
    public class Forces
    {
        public decimal X { get; set; }

        public decimal Y { get; set; }

        public decimal Z { get; set; }

        protected bool Equals(Forces other)
        {
            // Decimal == compares by numeric value, so 1.0m equals 1.00m.
            return X == other.X && Y == other.Y && Z == other.Z;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Forces) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The components have public setters, so setting any of them changes the hash of
                // an existing instance.
                var hashCode = X.GetHashCode();
                hashCode = (hashCode*397) ^ Y.GetHashCode();
                hashCode = (hashCode*397) ^ Z.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(Forces left, Forces right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Forces left, Forces right)
        {
            return !Equals(left, right);
        }
    }
}
