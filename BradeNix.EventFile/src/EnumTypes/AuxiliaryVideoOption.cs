/*
 * Selects one of four auxiliary video streams for IsAuxiliaryVideoEnabled, numbered from zero.
 */
namespace BradeNix.EventFile.EnumTypes
{
    public enum AuxiliaryVideoOption
    {
        AuxiliaryVideo1 = 0,
        AuxiliaryVideo2 = 1,
        AuxiliaryVideo3 = 2,
        AuxiliaryVideo4 = 3
    }
}
