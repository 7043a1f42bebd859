/*
 * The heading unit tag stored in TelematicPosition.Type; Degrees, zero, is the default.
 */
namespace BradeNix.EventFile.EnumTypes
{
    /// <summary>
    /// Direction unit type enumerators
    /// </summary>
    public enum DirectionUnitsType
    {
        Degrees,
        NorthSouthEastWest
    }
}
