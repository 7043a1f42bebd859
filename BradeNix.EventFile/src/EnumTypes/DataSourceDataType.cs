/*
 * Selector for GetTelemetrics and HasTelemetricsTypes, numbered 0 to 3 in declared order.
 */
namespace BradeNix.EventFile.EnumTypes
{
    /// <summary>
    ///  enumerated primary data telemetric's data types
    /// </summary>
    public enum DataSourceDataType
    {
        Speed, 
        GpsSpeed,
        Position,
        Direction, // Course
    }
}
