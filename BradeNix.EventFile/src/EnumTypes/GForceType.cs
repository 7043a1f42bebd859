/*
 * Classification returned through GetGForceInfo's forwardType and lateralType; Normal is zero.
 */
namespace BradeNix.EventFile.EnumTypes
{
    public enum GForceType
    {
        Normal,
        Erratic,
        Crash
    }
}
