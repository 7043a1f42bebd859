/*
 * Event kinds returned by GetEventType. The explicit values skip numbers such as 0x08 to 0x0A, so
 * casting a skipped number yields a value with no name.
 */
namespace BradeNix.EventFile.EnumTypes
{
    public enum EventType
    {
        None = 0x00,
        Manual = 0x01,
        Erratic = 0x02,
        Crash = 0x03,
        External = 0x04,
        DoorOpen = 0x05,
        DoorClose = 0x06,
        Fail = 0x07,
        SmartTrigger = 0x0B,
        Speed = 0xC,
        LaneDepartureWarning = 0x0F,
        ForwardCollisionWarning = 0x10,
        HeadwayWarning = 0x12,
        InLaneFitness = 0x13,
        PostedSpeed = 0x16,
        RollingStop = 0x1A,
        RollStability = 0x1B
    }
}
