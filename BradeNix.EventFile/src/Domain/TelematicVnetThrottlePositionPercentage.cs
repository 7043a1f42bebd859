/*
 * Holds one throttle position value as a public double with no range check.
 */
namespace BradeNix.EventFile.Domain
{
    public class TelematicVnetThrottlePositionPercentage
    {
        public double ThrottlePositionPercentage;
    }
}
