/*
 * Post-processing states with explicit small values, None being zero.
 */
namespace BradeNix.EventFile.EnumTypes
{
    public enum PostProcessType
    {
        None = 0x00,
        Keep = 0x01,
        Delete = 0x02,
        Missing = 0x03
    }
}
