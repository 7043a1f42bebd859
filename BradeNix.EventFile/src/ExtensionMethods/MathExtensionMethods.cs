/*
 * Small numeric helpers: single-precision sine and cosine computed in double and narrowed to
 * float, degree-to-radian conversion for double and float, and rounding up to an int.
 */
using System;

namespace BradeNix.EventFile.ExtensionMethods
{
    public static class MathExtensionMethods
    {
        private const double HalfCircleDegrees = 180;
        private const float HalfCircleDegreesF = 180f;
        private const float PiF = (float) Math.PI;

        public static float CosF(this float value)
        {
            return Convert.ToSingle(Math.Cos(value));
        }

        public static int RoundUp(this double value)
        {
            // Rounds toward positive infinity, so 2.1 gives 3 and -2.9 gives -2.
            return (int) Math.Ceiling(value);
        }

        public static double DegreesToRadians(this double angle)
        {
            // Multiplies by π/180, so 90 gives about 1.5708.
            const double piradians = Math.PI/HalfCircleDegrees;
            return piradians*angle;
        }

        public static float DegreesToRadiansF(this float angle)
        {
            const float piradians = PiF/HalfCircleDegreesF;
            return Convert.ToSingle(piradians*angle);
        }

        public static float SinF(this float value)
        {
            return Convert.ToSingle(Math.Sin(value));
        }
    }
}
