/*
 * Holds one GPS speed, always stored in kilometres per hour; SetSpeed converts an input given in
 * another unit by a fixed factor. Unlike TelematicSpeed, it exposes the stored value as a public
 * field and does not override equality.
 */
using System;
using BradeNix.Utilities;

namespace BradeNix.EventFile.Domain
{
    /// <summary>
    /// GPS speed structure in telematics structures
    /// </summary>
    [Serializable]
    public class TelematicGpsSpeed
    {
        public SpeedUnitType Type;
        public double SpeedKph;

        public TelematicGpsSpeed()
        {
            Type = SpeedUnitType.KilometersPerHour; // default
            SpeedKph = 0;
        }

        /// <summary>
        /// Type is not touched here, so it keeps its own value. A unit missing from the switch
        /// leaves SpeedKph unchanged. For example, SetSpeed(Knots, 10) stores 18.52.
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
    }
}
