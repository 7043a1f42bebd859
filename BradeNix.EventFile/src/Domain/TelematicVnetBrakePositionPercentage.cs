/*
 * Holds one brake position value as a public double with no range check.
 */
namespace BradeNix.EventFile.Domain
{
    /// <summary>
    /// Vide net braking position percentage structure
    /// </summary>
    public class TelematicVnetBrakePositionPercentage
    {
        public double BrakePositionPercentage;
    }
}
