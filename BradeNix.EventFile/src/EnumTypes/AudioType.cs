/*
 * Audio sample formats; zero is Invalid, the default for an unset value.
 */
namespace BradeNix.EventFile.EnumTypes
{
    public enum AudioType
    {
        Invalid = 0x00,
        LinearPCM8 = 0x01,
        MuLaw8 = 0x02,
        LinearPCM16 = 0x03,
    }
}
