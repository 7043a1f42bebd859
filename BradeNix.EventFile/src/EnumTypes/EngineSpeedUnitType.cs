/*
 * Has a single member, zero, so TelematicVnetEngineSpeed.Unit defaults to it.
 */
namespace BradeNix.EventFile.EnumTypes
{
    public enum EngineSpeedUnitType
    {
        RevolutionsPerMinute = 0 // as of right now, we only assume this unit is an RPM for speed unit.
    }
}
