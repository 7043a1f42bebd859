/*
 * Kinds of GDAT form content, numbered 0 to 5 in declared order.
 */
namespace BradeNix.EventFile.EnumTypes
{
    public enum GdatFormType
    {
        Gps0200, // GPS
        SmoothDriving,
        FacialFeatureRecognition,
        Erl0001,
        CloudPublicKey,
        SdCardKey
    }
}
