/*
 * Selector for GetVnetTelemetrics, with fixed non-sequential numbers; zero has no member.
 */
namespace BradeNix.EventFile.EnumTypes
{
    public enum VnetDataSourceDataType
    {
        VnetSpeed = 84, 
        VnetEngineSpeed = 190,
        VnetThrottle = 51,
        VnetBrakingPosition = 521
    }
}
