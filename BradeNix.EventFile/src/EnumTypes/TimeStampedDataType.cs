/*
 * Internal, so it cannot appear in public members; its values run from 0 to 3.
 */
namespace BradeNix.EventFile.EnumTypes
{
    // Different types of time stamped data inside of a clip
    internal enum TimeStampedDataType
    {
        Tforces = 0x00,
        AudioData = 0x01,
        FrontView = 0x02,
        RearView = 0x03
    }
}
